/*
 * Drives a character automatically by pressing the same on-screen buttons a human would, through
 * ButtonController.Instance, whenever isAIPlayer is set and the game is in the playing state. Each
 * frame, Update reads which way the character faces, and from idle or run it calls
 * AI_Player_Attack. That runs toward the side with more enemies and schedules
 * AI_Player_Attack_Delay after a random wait, which draws a skill from a weighted list and passes
 * it to AI_Player_Attack_2 to face a target and press the button. The flags isDelaySkill and
 * isUsingSkill are shared across these Invoke callbacks so that a new attack is never scheduled
 * while one is pending or repeating. All enemy distances and sides are measured on the x axis
 * only.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using static MMPlayer_Animation;

public class AI_Player_1001 : MonoBehaviour, IAI_PlayerController
{
    /// <summary>
    /// Recomputed every frame in Update from the sign of localScale.x; a scale of exactly zero
    /// counts as facing left.
    /// </summary>
    bool isPlayer_FaceRight = true;
    public bool isAIPlayer;
    IPlayerController playerController;
    Control_1001 kungfuPlayer;
    /// <summary>
    /// True while a Q, W or E press is being repeated; cleared by AI_Player_Attack_2,
    /// ResetIsUsingSkill or SetAI_PLayerController(false).
    /// </summary>
    bool isUsingSkill = false;
    SkillType skillUsing;
    /// <summary>
    /// True from the moment an Invoke is scheduled until the scheduled method runs; while set,
    /// AI_Player_Attack does nothing.
    /// </summary>
    bool isDelaySkill = false;
    /// <summary>
    /// Forces the first chosen skill to be A; AI_Attack_A clears it and Start sets it again.
    /// </summary>
    bool isFirstAttack_A = true;

    /// <summary>
    /// Absolute x distances; for R, W and E an enemy qualifies only when strictly between the
    /// minimum and this maximum, while Q has no minimum and uses only distance &lt; 2.8.
    /// </summary>
    float rangeAttack_R = 3.0f;
    float rangeAttack_W = 3.0f;
    float rangeAttack_E = 3.0f;
    float rangeAttack_Q = 2.8f;
    float minRangeAttack_R = 0.0f;
    float minRangeAttack_W = 0f;
    float minRangeAttack_E = 0f;



    void Awake()
    {
        // playerController is used only by SetAI_PLayerController, to put the character into its
        // waiting state when the AI is switched off.
        playerController = (IPlayerController)gameObject.GetComponent(typeof(IPlayerController));
        // Update reads the animator state and scale from this component every frame, so it must
        // sit on the same GameObject.
        kungfuPlayer = GetComponent<Control_1001>();

    }

    // Use this for initialization
    void Start()
    {
        isFirstAttack_A = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (kungfuPlayer.gameObject.transform.localScale.x > 0)
        {
            isPlayer_FaceRight = true;
        }
        else
        {
            isPlayer_FaceRight = false;

        }
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING && isAIPlayer)
        {
            // reset state for skill
            if (kungfuPlayer.animtorState == Player_Animator.ANIMATOR_FAIL)
            {
                ResetIsUsingSkill();
            }

            // Config.online lets the AI attack even when enemysTranform has no children; offline
            // with no enemies it only presses run right from idle.
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                // New attacks start only from idle or run, so a skill animation in progress is not
                // interrupted by another choice.
                if (kungfuPlayer.animtorState == Player_Animator.ANIMATOR_IDLE||
                    kungfuPlayer.animtorState == Player_Animator.ANIMATOR_RUN)
                {
                    AI_Player_Attack();
                }
            }
            else
            {
                if(kungfuPlayer.animtorState == Player_Animator.ANIMATOR_IDLE)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            
        }
    }



    public void AI_Player_Attack()
    {
        if (!isDelaySkill && !isUsingSkill)
        {
            isDelaySkill = true;
            // Random.Range(-0.5, 1) clamped at 0 gives zero delay for about a third of draws (0.5
            // of the 1.5 span); for example -0.3 becomes 0 s and 0.6 stays 0.6 s.
            float tempTime = UnityEngine.Random.Range(-0.5f, 1f);
            if (tempTime < 0)
            {
                tempTime = 0;
            }
            Invoke("AI_Player_Attack_Delay", tempTime);
            // Run is pressed at once, before the skill is chosen, so the character closes in on
            // enemies during the random wait.
            AI_Player_Run();
        }
    }

    public void AI_Player_Attack_Delay()
    {
        //Get List Skill Avaible
        List<SkillType> listSkillAvaiable = new List<SkillType>();
        // R is added five times to weight it. If all four checks pass the list is R×5, Q, W, E,
        // A×2, F = 11 entries, giving R 5/11, A 2/11 and the rest 1/11 each; if none pass, A is
        // picked 2/3 of the time and F 1/3.
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_R) && CheckUseSkill_R_Avaiable())
        {
            listSkillAvaiable.Add(SkillType.SKILL_R);
            listSkillAvaiable.Add(SkillType.SKILL_R);
            listSkillAvaiable.Add(SkillType.SKILL_R);
            listSkillAvaiable.Add(SkillType.SKILL_R);
            listSkillAvaiable.Add(SkillType.SKILL_R);
        }
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q) && CheckUseSkill_Q_Avaiable())
        {
            listSkillAvaiable.Add(SkillType.SKILL_Q);
        }
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W) && CheckUseSkill_W_Avaiable())
        {
            listSkillAvaiable.Add(SkillType.SKILL_W);
        }
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E) && CheckUseSkill_E_Avaiable())
        {
            listSkillAvaiable.Add(SkillType.SKILL_E);
        }
        listSkillAvaiable.Add(SkillType.SKILL_A);
        listSkillAvaiable.Add(SkillType.SKILL_A);
        listSkillAvaiable.Add(SkillType.SKILL_F);
        // The integer Range excludes its maximum, so index runs 0 to Count-1, and the list is
        // never empty because A and F are always added.
        int index = UnityEngine.Random.Range(0, listSkillAvaiable.Count);
        skillUsing = listSkillAvaiable[index];
        // The random draw still happens, but the first attack is always A regardless of the list.
        if (isFirstAttack_A)
        {
            skillUsing = SkillType.SKILL_A;
        }
        AI_Player_Attack_2();
    }

    public void AI_Player_Run()
    {
        // True when enemies on the right are at least as many as those on the left; ties and no
        // enemies both mean run right.
        if (CheckRunDirectionPlayer())
        {
            ButtonController.Instance.TouchFirstRunRight();
        }
        else
        {
            ButtonController.Instance.TouchFirstRunLeft();
        }
    }

    public void ResetIsUsingSkill()
    {
        this.isUsingSkill = false;
    }

    public void AI_Player_Attack_2()
    {
        // Cleared first so Update can schedule a new attack after this returns, unless the repeat
        // block below sets it again.
        isDelaySkill = false;
        // R, F and A are one-shot: isUsingSkill is left false, so the next idle or run frame in
        // Update starts a fresh choice.
        if (skillUsing == SkillType.SKILL_R)
        {
            isUsingSkill = false;
            AI_Attack_R();
        }
        else if (skillUsing == SkillType.SKILL_Q)
        {
            // For Q, W and E, isUsingSkill reflects whether the button reports active at this
            // moment, checked before the touch below.
            if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q))
            {
                isUsingSkill = true;
            }
            else
            {
                isUsingSkill = false;
            }
            AI_Attack_Q();
        }
        else if (skillUsing == SkillType.SKILL_W)
        {
            if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W))
            {
                isUsingSkill = true;
            }
            else
            {
                isUsingSkill = false;
            }
            AI_Attack_W();
        }
        else if (skillUsing == SkillType.SKILL_E)
        {
            if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E))
            {
                isUsingSkill = true;
            }
            else
            {
                isUsingSkill = false;
            }
            AI_Attack_E();
        }
        else if (skillUsing == SkillType.SKILL_F)
        {
            isUsingSkill = false;
            AI_Attack_F();
        }
        else if (skillUsing == SkillType.SKILL_A)
        {
            isUsingSkill = false;
            AI_Attack_A();

        }
        // Q, W and E keep isUsingSkill true while their button reports active, so this method
        // calls itself again and touches the skill once more. The loop ends once checkSkillActive
        // turns false, ResetIsUsingSkill runs on ANIMATOR_FAIL or the AI is switched off.
        if (isUsingSkill == true)
        {
            isDelaySkill = true;
            // Range -0.5 to 0.8 clamped at 0 gives no delay for about 38% of draws (0.5 of the 1.3
            // span).
            float tempTime = UnityEngine.Random.Range(-0.5f, 0.8f);
            if (tempTime < 0)
            {
                tempTime = 0;
            }
            Invoke("AI_Player_Attack_2", tempTime);
            AI_Player_Run();
        }
    }

    public void AI_Attack_A()
    {
        // Cleared even when isAIPlayer is false, so the forced first A is spent by any call.
        isFirstAttack_A = false;
        if (isAIPlayer)
        {
            // Turns toward the nearest enemy by pressing the run button for that side only when
            // facing the other way; no press happens if already facing it.
            if (CheckDirectionPlayer())
            {
                if (!isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            else
            {
                if (isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunLeft();
                }
            }
            // Without enemies the press happens only online, matching the guard in Update.
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                ButtonController.Instance.Touch_A();
            }

        }
    }

    public void AI_Attack_R()
    {
        if (isAIPlayer)
        {
            // R faces the side holding more in-range enemies above 20% HP, not the nearest enemy
            // as A and F do.
            if (CheckDirectionPlayer_Skill_R())
            {
                if (!isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            else
            {
                if (isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunLeft();
                }
            }
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                Debug.LogError("AI_Attack_R");
                ButtonController.Instance.buttonSkill_R.TouchSkill();
            }
        }
    }

    public void AI_Attack_Q()
    {
        if (isAIPlayer)
        {
            // Q faces the side with more enemies within 2.8, counted without the HP filter used
            // when deciding availability.
            if (CheckDirectionPlayer_Skill_Q())
            {
                if (!isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            else
            {
                if (isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunLeft();
                }
            }
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                ButtonController.Instance.buttonSkill_Q.TouchSkill();
            }

        }
    }

    public void AI_Attack_W()
    {
        if (isAIPlayer)
        {
            // W chooses direction from in-range enemies of any HP, so it can turn toward enemies
            // that did not count when W was made available.
            if (CheckDirectionPlayer_Skill_W())
            {
                if (!isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            else
            {
                if (isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunLeft();
                }
            }
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                ButtonController.Instance.buttonSkill_W.TouchSkill();
            }

        }
    }

    public void AI_Attack_E()
    {
        if (isAIPlayer)
        {
            // E picks its facing the same way as W, using the E range and ignoring HP.
            if (CheckDirectionPlayer_Skill_E())
            {
                if (!isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            else
            {
                if (isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunLeft();
                }
            }
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                ButtonController.Instance.buttonSkill_E.TouchSkill();
            }

        }
    }

    public void AI_Attack_F()
    {
        if (isAIPlayer)
        {
            // F, like A, faces the nearest enemy rather than a counted side.
            if (CheckDirectionPlayer())
            {
                if (!isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
            else
            {
                if (isPlayer_FaceRight)
                {
                    ButtonController.Instance.TouchFirstRunLeft();
                }
            }
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                ButtonController.Instance.buttonSkill_F.TouchSkill();
            }

        }
    }

    /// <summary>
    /// Returns false only when the nearest enemy is strictly to the left; with no enemies, or none
    /// closer than 100, it returns true (right).
    /// </summary>
    public bool CheckDirectionPlayer()
    {
        if (GameScreen.Instance.enemysTranform.childCount > 0)
        {
            Transform enemy = GetEnemyNearestPlayer();
            if (enemy != null)
            {
                if (enemy.transform.position.x < gameObject.transform.position.x)
                {
                    return false;
                }
            }

        }
        return true;
    }

    public float DistanceToEnemy(Transform enemy)
    {
        // Only x is compared, so height differences between the character and an enemy are
        // ignored.
        return Mathf.Abs(gameObject.transform.position.x - enemy.transform.position.x);
    }

    public Transform GetEnemyNearestPlayer()
    {
        // Starting at 100 means enemies 100 or more away are never chosen; if all are that far,
        // the result is null.
        float minDistance = 100;
        Transform result = null;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            // Strict < keeps the earlier child when two enemies are equally distant.
            if (DistanceToEnemy(enemy) < minDistance)
            {
                minDistance = DistanceToEnemy(enemy);
                result = enemy;
            }
        }
        return result;
    }

    public bool CheckRunDirectionPlayer()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
        {
            foreach (Transform enemy in GameScreen.Instance.enemysTranform)
            {
                // An enemy at exactly the same x counts as being on the right.
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }

        }
        // Ties, including zero enemies on both sides, fall through to running right.
        if (enemyRight < enemyLeft)
        {
            return false;
        }
        //Run right
        return true;
    }

    //Skill R
    public bool CheckUseSkill_R_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            // Each enemy must carry an MMHPPlayer component, and only enemies whose curHP to MAXHP
            // ratio exceeds 0.2 and that lie within the R range are counted.
            MMHPPlayer hpPlayerController = enemy.gameObject.GetComponent<MMHPPlayer>();
            if (DistanceToEnemy(enemy) > minRangeAttack_R && DistanceToEnemy(enemy) < rangeAttack_R && hpPlayerController.curHP / hpPlayerController.MAXHP > 0.2f)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
                Debug.Log(enemy.transform);
            }
        }
        int enemyLargerSide = enemyRight;
        if (enemyRight < enemyLeft)
        {
            enemyLargerSide = enemyLeft;
        }
        // && binds tighter than ||, so this is: larger side ≥ 5, or (larger side ≥ childCount/2
        // with integer division, and ≥ 1). Example: 7 enemies with 3 qualifying on the left and 1
        // on the right gives 3 ≥ 3, true; 10 enemies with 4 on one side gives 4 < 5 twice, false.
        if (enemyLargerSide >= 5 || (enemyLargerSide >= (GameScreen.Instance.enemysTranform.childCount / 2)) && enemyLargerSide >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same filter as CheckUseSkill_R_Avaiable; returns false only when more qualifying enemies are
    /// on the left, so ties and none mean right.
    /// </summary>
    public bool CheckDirectionPlayer_Skill_R()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayerController = enemy.gameObject.GetComponent<MMHPPlayer>();
            if (DistanceToEnemy(enemy) > minRangeAttack_R && DistanceToEnemy(enemy) < rangeAttack_R && hpPlayerController.curHP / hpPlayerController.MAXHP > 0.2f)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        if (enemyRight < enemyLeft)
        {
            return false;
        }
        //Run right
        return true;
    }

    //Skill W
    public bool CheckUseSkill_W_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayerController = enemy.gameObject.GetComponent<MMHPPlayer>();
            if (DistanceToEnemy(enemy) > minRangeAttack_W && DistanceToEnemy(enemy) < rangeAttack_W && hpPlayerController.curHP / hpPlayerController.MAXHP > 0.2f)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        int enemyLargerSide = enemyRight;
        if (enemyRight < enemyLeft)
        {
            enemyLargerSide = enemyLeft;
        }
        // The larger side is at least 1 exactly when any enemy qualifies, so W is available with a
        // single enemy in range above 20% HP.
        if (enemyLargerSide >= 1)
        {
            return true;
        }
        return false;
    }


    public bool CheckDirectionPlayer_Skill_W()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            // Unlike the availability check, no HP filter is applied here, and no MMHPPlayer
            // component is needed.
            if (DistanceToEnemy(enemy) > minRangeAttack_W && DistanceToEnemy(enemy) < rangeAttack_W)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        if (enemyRight < enemyLeft)
        {
            return false;
        }
        //Run right
        return true;
    }

    //Skill E
    public bool CheckUseSkill_E_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayerController = enemy.gameObject.GetComponent<MMHPPlayer>();
            if (DistanceToEnemy(enemy) > minRangeAttack_E && DistanceToEnemy(enemy) < rangeAttack_E && hpPlayerController.curHP / hpPlayerController.MAXHP > 0.2f)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        int enemyLargerSide = enemyRight;
        if (enemyRight < enemyLeft)
        {
            enemyLargerSide = enemyLeft;
        }
        // E, like W, becomes available with one qualifying enemy on either side.
        if (enemyLargerSide >= 1)
        {
            return true;
        }
        return false;
    }


    public bool CheckDirectionPlayer_Skill_E()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            if (DistanceToEnemy(enemy) > minRangeAttack_E && DistanceToEnemy(enemy) < rangeAttack_E)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        if (enemyRight < enemyLeft)
        {
            return false;
        }
        //Run right
        return true;
    }

    //skill Q
    public bool CheckUseSkill_Q_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayerController = enemy.gameObject.GetComponent<MMHPPlayer>();
            // With no minimum distance, an enemy at the character's own x also counts for Q.
            if (DistanceToEnemy(enemy) < rangeAttack_Q &&
                hpPlayerController.curHP / hpPlayerController.MAXHP > 0.2f)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        int enemyLargerSide = enemyRight;
        if (enemyRight < enemyLeft)
        {
            enemyLargerSide = enemyLeft;
        }
        if (enemyLargerSide >= 1)
        {
            return true;
        }
        return false;
    }

    public bool CheckDirectionPlayer_Skill_Q()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            if (DistanceToEnemy(enemy) < rangeAttack_Q)
            {
                if (enemy.position.x < gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    enemyRight++;
                }
            }
        }
        // Ties and no enemies within range give true, meaning face right.
        if (enemyRight < enemyLeft)
        {
            return false;
        }
        //Run right
        return true;
    }

    public void SetAI_PLayerController(bool _isAI)
    {
        this.isAIPlayer = _isAI;
        // Handing control back to a human cancels the AI's pending presses and puts the controller
        // into its waiting state; turning AI on changes nothing else here.
        if (!this.isAIPlayer)
        {
            CancelInvoke();
            // Clearing both flags means that when AI is switched on again, the next idle or run
            // frame can schedule an attack immediately.
            isDelaySkill = false;
            isUsingSkill = false;
            this.playerController.setWaitting();
        }
    }
}

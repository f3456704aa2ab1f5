/*
 * Drives an automatic fighter by pressing the same on-screen buttons a player would, through the
 * ButtonController singleton. Each frame Update reads facing from the sign of localScale.x. While
 * the game is playing and the AI is on, Update starts an attack cycle when the fighter is idle or
 * running and there are enemies (or the game is online); with no enemies it only runs right.
 * AI_Player_Attack schedules a random delay and runs toward the busier side,
 * AI_Player_Attack_Delay then draws a weighted random skill, and AI_Player_Attack_2 turns the
 * fighter and presses that skill's button. The flags isDelaySkill and isUsingSkill stop a new
 * cycle from starting while one is pending or repeating; SetAI_PLayerController clears them and
 * cancels pending Invokes.
 */
using UnityEngine;
using System;

public class AI_Player_1023 : MonoBehaviour, IAI_PlayerController
{
    /// <summary>
    /// When false, Update does nothing and each AI_Attack_* method skips its presses; it is changed
    /// through SetAI_PLayerController.
    /// </summary>
    public bool isAIPlayer;
    /// <summary>
    /// Used only to put the fighter into its waiting state when the AI is switched off.
    /// </summary>
    IPlayerController playerController;
    /// <summary>
    /// Its animtorState decides when the AI may start an attack and when a repeating skill is
    /// reset.
    /// </summary>
    KungfuPlayer_1023 kungfuPlayer;
    /// <summary>
    /// True only while a Q or E press is set to repeat through AI_Player_Attack_2; cleared by a
    /// fail animation, by a one-shot skill or by switching the AI off.
    /// </summary>
    bool isUsingSkill;
    /// <summary>
    /// Drawn in AI_Player_Attack_Delay and kept unchanged across every repeat of
    /// AI_Player_Attack_2.
    /// </summary>
    SkillType skillUsing;

    /// <summary>
    /// True from the moment an Invoke is scheduled until AI_Player_Attack_2 runs, so Update's
    /// per-frame calls to AI_Player_Attack don't schedule a second one.
    /// </summary>
    bool isDelaySkill;

    /// <summary>
    /// Holds its default of true only until the first Update refreshes it.
    /// </summary>
    bool isPlayer_FaceRight = true;

    /// <summary>
    /// Forces the first drawn skill to be the basic A attack; cleared in AI_Attack_A and set again
    /// in Start.
    /// </summary>
    bool isFirstAttack_A = true;

    /// <summary>
    /// Distances are x-only (DistanceToEnemy) and the band test is strict on both ends, so for R an
    /// enemy exactly 1 or exactly 6 away does not count.
    /// </summary>
    float rangeAttack_R = 6;
    float minRangeAttack_R = 1;

    float rangeAttack_W = 7.5f;
    float minRangeAttack_W = 1;

    /// <summary>
    /// E ignores any enemy 2 or closer on x, even though it reaches farther than R and W.
    /// </summary>
    float rangeAttack_E = 8;
    float minRangeAttack_E = 2;

    /// <summary>
    /// Q has no minimum, so an enemy at the same x as the fighter still counts.
    /// </summary>
    float rangeAttack_Q = 2.8f;


    private void Awake()
    {
        // The non-generic GetComponent with typeof is used so the lookup can target an interface
        // type; the result is cast to IPlayerController.
        playerController = (IPlayerController)this.gameObject.GetComponent(typeof(IPlayerController));
        kungfuPlayer = gameObject.GetComponent<KungfuPlayer_1023>();
    }
    void Start()
    {
        isFirstAttack_A = true;
    }


    void Update()
    {
        // A positive x scale is read as facing right; zero or a negative scale counts as facing
        // left.
        if (gameObject.transform.localScale.x > 0)
        {
            // AI player is Right

            isPlayer_FaceRight = true;
        }
        else
        {
            // AI player is left

            isPlayer_FaceRight = false;
        }
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING && isAIPlayer)
        {
            // A fail animation ends any Q or E repeat, so a fresh cycle can begin once the fighter
            // is idle or running again.
            if (kungfuPlayer.animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_FAIL)
            {
                ResetIsUsingSkill();
            }
            // With Config.online set, the attack path runs even when enemysTranform has no
            // children.
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                // Attacks start only from idle or run; in any other animation state the AI waits
                // for a later frame.
                if (kungfuPlayer.animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || kungfuPlayer.animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN)
                {
                    AI_Player_Attack();
                }
            }
            else
            {
                // Offline with no enemies left, the fighter just runs right whenever it is idle.
                if (kungfuPlayer.animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE)
                {
                    ButtonController.Instance.TouchFirstRunRight();
                }
            }
        }
    }

    public void AI_Player_Attack()
    {
        // Update calls this every frame while idle or running; the two flags make it do nothing
        // until the previous cycle has finished.
        if (!isDelaySkill && !isUsingSkill)
        {
            isDelaySkill = true;
            // Negative draws are clamped to 0, so about one cycle in three (0.5 of the 1.5 range)
            // attacks with no wait and the rest wait up to 1 second.
            float timeDelay = UnityEngine.Random.Range(-0.5f, 1f);
            if (timeDelay < 0)
            {
                timeDelay = 0;
            }
            // The call is made by method name, so renaming AI_Player_Attack_Delay leaves this
            // Invoke with nothing to call; CancelInvoke in SetAI_PLayerController drops it.
            Invoke("AI_Player_Attack_Delay", timeDelay);
            // Run is pressed at once, so the fighter moves toward the enemies during the delay.
            AI_Player_Run();
        }
    }


    public void AI_Player_Attack_Delay()
    {
        // Builds a weighted pool in which a skill's repeats raise its odds of being drawn.
        System.Collections.Generic.List<SkillType> listSkillCanUse = new System.Collections.Generic.List<SkillType>();

        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_R))
        {
            if (CheckUseSkill_R_Avaiable())
            {
                // R goes in five times. With R, Q, W and E all usable the pool holds 5 R, Q, W, E,
                // 2 A and F, 11 entries, so R is drawn 5/11 of the time; with none usable the draw
                // is A 2/3 and F 1/3.
                listSkillCanUse.Add(SkillType.SKILL_R);
                listSkillCanUse.Add(SkillType.SKILL_R);
                listSkillCanUse.Add(SkillType.SKILL_R);
                listSkillCanUse.Add(SkillType.SKILL_R);
                listSkillCanUse.Add(SkillType.SKILL_R);
            }

        }
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q))
        {
            if (CheckUseSkill_Q_Avaiable())
            {
                listSkillCanUse.Add(SkillType.SKILL_Q);
            }
        }

        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W))
        {
            if (CheckUseSkill_W_Avaiable())
            {
                listSkillCanUse.Add(SkillType.SKILL_W);
            }
        }
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E))
        {
            if (CheckUseSkill_E_Avaiable())
            {
                listSkillCanUse.Add(SkillType.SKILL_E);
            }
        }
        // A and F are always added, so the pool is never empty and the draw below always has a
        // valid index.
        listSkillCanUse.Add(SkillType.SKILL_A);
        listSkillCanUse.Add(SkillType.SKILL_A);
        listSkillCanUse.Add(SkillType.SKILL_F);

        // The integer Range excludes its maximum, so index runs from 0 to Count - 1.
        int index = UnityEngine.Random.Range(0, listSkillCanUse.Count);
        skillUsing = listSkillCanUse[index];

        // Applied after the draw, so the random number is still consumed on the first attack.
        if (isFirstAttack_A)
        {
            skillUsing = SkillType.SKILL_A;
        }

        AI_Player_Attack_2();
    }

    public void AI_Player_Run()
    {
        // True means the right side holds at least as many enemies as the left.
        if (CheckRunDirectionPlayer())
        {
            ButtonController.Instance.TouchFirstRunRight();
        }
        else
        {
            ButtonController.Instance.TouchFirstRunLeft();
        }
    }

    /// <summary>
    /// Called from Update on a fail animation; it leaves isDelaySkill and skillUsing as they are.
    /// </summary>
    public void ResetIsUsingSkill()
    {
        isUsingSkill = false;
    }
    public void AI_Player_Attack_2()
    {
        // Cleared before pressing, so after a one-shot skill the next Update can start a new
        // cycle.
        isDelaySkill = false;
        if (skillUsing == SkillType.SKILL_R)
        {
            // R, W, F and A are one-shot: isUsingSkill is false, so no repeat is scheduled.
            isUsingSkill = false;
            AI_Attack_R();
        }
        else if (skillUsing == SkillType.SKILL_Q)
        {
            // Only Q and E repeat: isUsingSkill stays true while their button reports active, and
            // each repeat presses the same skill again.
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
            isUsingSkill = false;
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


        // The repeat keeps the same skillUsing. It ends when the button is no longer active, a
        // fail animation resets isUsingSkill or the AI is switched off.
        if (isUsingSkill)
        {
            // Set again so that, while the repeat is pending, Update's AI_Player_Attack cannot
            // start a parallel cycle.
            isDelaySkill = true;
            // Clamped at 0 as above: about 0.3 of the 1.1 range, roughly 27% of repeats, fire with
            // no wait and the rest wait up to 0.8 seconds.
            float timeDelay = UnityEngine.Random.Range(-0.3f, 0.8f);
            if (timeDelay < 0)
            {
                timeDelay = 0;
            }

            // Schedules this same method by name, so each repeat starts from a fresh Invoke rather
            // than a nested call.
            Invoke("AI_Player_Attack_2", timeDelay);
            AI_Player_Run();
        }
    }

    /// <summary>
    /// Turns toward the nearest enemy, then presses the A button.
    /// </summary>
    public void AI_Attack_A()
    {
        // Cleared even when isAIPlayer is false, so the forced first A is used up on the first
        // attempt.
        isFirstAttack_A = false;
        if (isAIPlayer)
        {
            // A run press in the target direction turns the fighter; it is sent only when the
            // facing differs from that direction.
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


            // With no enemies offline, the fighter may turn but no attack is pressed.
            if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
            {
                ButtonController.Instance.Touch_A();
            }
        }
    }



    /// <summary>
    /// Faces the side holding more enemies that pass R's range and health filter; ties, including
    /// none at all, face right.
    /// </summary>
    public void AI_Attack_R()
    {
        if (isAIPlayer)
        {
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

    /// <summary>
    /// Faces the side with more enemies within Q's range; health is not checked when picking the
    /// side.
    /// </summary>
    public void AI_Attack_Q()
    {
        if (isAIPlayer)
        {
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

    /// <summary>
    /// Faces the side with more enemies in W's band, counted without the health check used for W's
    /// availability.
    /// </summary>
    public void AI_Attack_W()
    {
        if (isAIPlayer)
        {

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

    /// <summary>
    /// Faces the side with more enemies in E's band, counted without the health check.
    /// </summary>
    public void AI_Attack_E()
    {
        if (isAIPlayer)
        {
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

    /// <summary>
    /// Like A, F turns toward the single nearest enemy rather than toward a counted side.
    /// </summary>
    public void AI_Attack_F()
    {
        if (isAIPlayer)
        {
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
    /// Returns false only when the nearest enemy lies strictly left on x; it returns true with no
    /// enemies offline, with no enemy found, or with the nearest enemy at the same x or to the
    /// right.
    /// </summary>
    public bool CheckDirectionPlayer()
    {
        if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
        {

            Transform enemyNearest = GetEnemyNearestPlayer();
            if (enemyNearest != null)
            {
                if (enemyNearest.transform.position.x < this.gameObject.transform.position.x)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Only x is compared; height and depth play no part in any range test here.
    /// </summary>
    public float DistanceToEnemy(Transform enemy)
    {
        return Mathf.Abs(this.gameObject.transform.position.x - enemy.transform.position.x);
    }

    public Transform GetEnemyNearestPlayer()
    {
        // Enemies 100 or more away on x are never picked, so the result is null if all are that
        // far; with equal distances the strict < keeps the first in child order.
        float minDistance = 100;
        Transform enemyNearest = null;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            if (DistanceToEnemy(enemy) < minDistance)
            {
                minDistance = DistanceToEnemy(enemy);
                enemyNearest = enemy;
            }
        }

        return enemyNearest;
    }

    /// <summary>
    /// Counts every enemy whatever its range or health; returns true (run right) on a tie and when
    /// there are none.
    /// </summary>
    public bool CheckRunDirectionPlayer()
    {
        int enemyLeft = 0;
        int enemyRight = 0;
        // Online with no children the loop counts nothing, so the result is true.
        if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
        {


            foreach (Transform enemy in GameScreen.Instance.enemysTranform)
            {
                // An enemy at exactly the same x counts as being on the right.
                if (enemy.position.x < this.gameObject.transform.position.x)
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

        return true;

    }

    /// <summary>
    /// Counts, per side, enemies in R's band with health above 20%, and approves R when the larger
    /// side has at least 5, or at least 1 and at least half the child count. With 7 children, 7 / 2
    /// is 3 in integer division, so 3 on one side passes and 2 fails; with 1 child, 0 is the
    /// threshold and one qualifying enemy suffices.
    /// </summary>
    public bool CheckUseSkill_R_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            // Every child is expected to carry MMHPPlayer, since hpPlayer is read without a null
            // check.
            MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();

            // The health ratio must be strictly above 0.2, so an enemy at exactly 20% is left out.
            if (DistanceToEnemy(enemy) > minRangeAttack_R && DistanceToEnemy(enemy) < rangeAttack_R && ((hpPlayer.curHP / hpPlayer.MAXHP) > 0.2f))
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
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
        // The half-count uses all children, including those out of range or low on health.
        if (enemyLargerSide >= 5 || (enemyLargerSide >= (GameScreen.Instance.enemysTranform.childCount / 2) && enemyLargerSide >= 1))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Uses the same filter as CheckUseSkill_R_Avaiable; true means face right and covers ties.
    /// </summary>
    public bool CheckDirectionPlayer_Skill_R()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();

            if (DistanceToEnemy(enemy) > minRangeAttack_R && DistanceToEnemy(enemy) < rangeAttack_R && ((hpPlayer.curHP / hpPlayer.MAXHP) > 0.2f))
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
                }
            }
        }

        if (enemyRight < enemyLeft)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Approves W when at least one enemy in W's band has health above 20% on either side; the
    /// larger-side test reduces to a total of at least 1.
    /// </summary>
    public bool CheckUseSkill_W_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();

            if (DistanceToEnemy(enemy) > minRangeAttack_W && DistanceToEnemy(enemy) < rangeAttack_W && ((hpPlayer.curHP / hpPlayer.MAXHP) > 0.2f))
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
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

    /// <summary>
    /// Counts every enemy in W's band, so a low-health enemy that did not make W usable can still
    /// decide the facing.
    /// </summary>
    public bool CheckDirectionPlayer_Skill_W()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            if (DistanceToEnemy(enemy) > minRangeAttack_W && DistanceToEnemy(enemy) < rangeAttack_W)
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
                }


            }
        }
        if (enemyRight < enemyLeft)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rule as W with E's band: at least one enemy between 2 and 8 on x with health above 20%.
    /// </summary>
    public bool CheckUseSkill_E_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();

            if (DistanceToEnemy(enemy) > minRangeAttack_E && DistanceToEnemy(enemy) < rangeAttack_E && ((hpPlayer.curHP / hpPlayer.MAXHP) > 0.2f))
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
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

    /// <summary>
    /// Counts enemies in E's band without the health check; ties face right.
    /// </summary>
    public bool CheckDirectionPlayer_Skill_E()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            if (DistanceToEnemy(enemy) > minRangeAttack_E && DistanceToEnemy(enemy) < rangeAttack_E)
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
                }

            }
        }
        if (enemyRight < enemyLeft)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Approves Q when any enemy closer than 2.8 on x has health above 20%.
    /// </summary>
    public bool CheckUseSkill_Q_Avaiable()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            MMHPPlayer hpPlayer = enemy.gameObject.GetComponent<MMHPPlayer>();

            if (DistanceToEnemy(enemy) < rangeAttack_Q && ((hpPlayer.curHP / hpPlayer.MAXHP) > 0.2f))
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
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
    /// <summary>
    /// Counts every enemy closer than 2.8 on x, whatever its health; ties face right.
    /// </summary>
    public bool CheckDirectionPlayer_Skill_Q()
    {
        int enemyLeft = 0;
        int enemyRight = 0;

        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            if (DistanceToEnemy(enemy) < rangeAttack_Q)
            {
                if (enemy.position.x < this.gameObject.transform.position.x)
                {
                    enemyLeft++;
                }
                else
                {
                    {
                        enemyRight++;
                    }
                }


            }
        }
        if (enemyRight < enemyLeft)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Switching to human control cancels the AI's pending presses and puts the controller into its
    /// waiting state.
    /// </summary>
    public void SetAI_PLayerController(bool _isAI)
    {
        // Turning the AI on starts nothing here; Update takes over from the next frame.
        isAIPlayer = _isAI;
        if (!isAIPlayer)
        {
            // With no arguments CancelInvoke stops every pending Invoke on this component, both a
            // pending first attack and a pending repeat.
            CancelInvoke();
            isDelaySkill = false;
            isUsingSkill = false;
            playerController.setWaitting();
        }
    }
}

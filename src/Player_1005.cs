/*
 * Drives a 2D fighter character from button calls (run, jump, A, Q, W, E, R, F) or, when isAuto is
 * set, from an AI routine, and turns each action into an integer state that is also sent to the
 * Animator. Update builds a velocity from run input, a decaying horizontal push and gravity, and
 * LateUpdate passes the frame's displacement to Controller2D, whose collision flags then drive the
 * landing logic. Q and W keep their own combo counters that step through fixed state ranges, and a
 * trigger handler ends air attacks and falls on contact with certain layers. TakeDamge applies
 * talent-reduced damage, spawns hit effects, ends the match at zero HP and picks a knock-back
 * state. A small SuperLight component at the end hands its speed to its Animator once at start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All behaviour turns on the private int state, which is written only through setState so the
/// Animator's "state" parameter always matches it; most public input methods first test state
/// ranges to decide whether they may act.
/// </summary>
public class Player_1005 : MonoBehaviour, ICanTakeDamage, IPlayerController, IAI_PlayerController
{
    #region Public params
    public bool isAuto = false;
    #endregion
    #region Private params
    protected Controller2D controller;
    public bool isRunning = false;
    /// <summary>
    /// Current action code. setJump sets 3 and 4, the normal attack chain uses 7 to 13, the air
    /// attack 14, the Q chain 18 to 22, the W chain 23 to 25, E 26, R 27, F 17, and TakeDamge sets
    /// 28 to 30.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Jumps used since the last landing; setJump allows a second jump while this is 1 and refuses
    /// once it passes 1, so at most two jumps are made per airborne phase.
    /// </summary>
    int countJump = 0;
    /// <summary>
    /// Cleared by setJump and set again on landing; setAttack_A uses it to choose between the air
    /// attack and the ground chain, and run input only switches to state 1 while it is true.
    /// </summary>
    bool isGroundContact = true;
    private Rigidbody2D targetRigid;
    private _2dxFX_Color obj_role;
    public MMInfoTalent mmInfoTalent;
    [HideInInspector]
    public MMHPPlayer mmHpPlayer;
    [HideInInspector]
    public MMInfoCharacter mmInfoCharacter;
    #endregion

    #region Player controller
    /// <summary>
    /// Multiplied by input.x in Update to give the horizontal velocity; the run methods reset it to
    /// speedRun.
    /// </summary>
    protected float moveSpeed;
    /// <summary>
    /// Reference velocity that Mathf.SmoothDamp keeps between frames while velocityAddForce.x
    /// decays to zero.
    /// </summary>
    float velocityXSmoothing;

    public float maxJumpHeight = 4;
    public float minJumpHeight = 1;
    public float timeToJumpApex = .4f;
    public int numberOfJumpMax = 2;
    protected int numberOfJumpLeft = 0;

    protected SkillType currentSkill = SkillType.IDLE;

    [HideInInspector]
    public float gravity;
    [HideInInspector]
    public float maxJumpVelocity;
    [HideInInspector]
    public float minJumpVelocity;

    /// <summary>
    /// Child objects shifted by the negative of moveBodyObject in every LateUpdate.
    /// </summary>
    public List<GameObject> listBodyObject = new List<GameObject>();
    [HideInInspector]
    protected Vector3 prevMoveBoyObject = Vector3.zero;
    /// <summary>
    /// Offset that LateUpdate applies in two ways: its change since the last frame moves the
    /// controller, and listBodyObject children are set to its negative, so when Controller2D moves
    /// the full amount the children's world position stays where it was.
    /// </summary>
    public Vector3 moveBodyObject = Vector3.zero;

    [HideInInspector]
    public float _doubleShootRate = 0;
    private Vector2 input = Vector2.zero;

    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Horizontal push from knock-back, the air attack or skill E, added on top of run velocity and
    /// smoothed back to zero in Update.
    /// </summary>
    Vector3 velocityAddForce = Vector3.zero;

    public float speedRun = 3;
    public float speedFlash = 6;
    /// <summary>
    /// Sets how fast the push decays: the smoothing time is the push divided by this value, so a
    /// push of 8 decays over about 0.8 s.
    /// </summary>
    float velocityXSpeed = 10;

    /// <summary>
    /// While state is 25, gravity only acts once this is true; check_w_combo clears it when the W
    /// chain reaches 24, and TakeDamge sets it.
    /// </summary>
    private bool isEnableGra = false;
    private bool isfall = false; 
    #endregion
    #region Player combo
    /// <summary>
    /// Last step of the normal attack chain; checkNormalCombo advances it by one and wraps 13 back
    /// to 7.
    /// </summary>
    private int _last_atk_state = 0;
    private bool isJump = false;
    private bool isJumpATK = false;
    /// <summary>
    /// Plain attacks since the last random jump to 11 to 13; getCurrentTruePercent multiplies it by
    /// _doubleShootRate.
    /// </summary>
    private int _count_atk_not_double = 0;
    /// <summary>
    /// Set by each skill method; the next ground A press then always goes to a random state 11 to
    /// 13 and clears it.
    /// </summary>
    private bool is_use_skill_before_shoot = false;
    #endregion
    #region Hp group

    public GameObject hpGroup;
    #endregion
    #region Touch Screen
    /// <summary>
    /// Direction of the last run input, -1 or 1, and 0 after release; checkCurrentState uses it
    /// both as input and as the facing scale.
    /// </summary>
    private int stateRun = 0;
    public bool isTouchPressA = false;
    /// <summary>
    /// A presses buffered while the attack chain (states 7 to 13) runs; checkNormalCombo continues
    /// the chain when more than one was counted.
    /// </summary>
    int countPressA = 0;
    public Vector3 moveT = Vector3.zero;
    #endregion
    /// <summary>
    /// Buffered Q presses and the current Q chain state; a current_state_q of 0 means no chain is
    /// running, and clear_q returns both to 0.
    /// </summary>
    int current_count_q = 0;
    int current_state_q = 0;

    /// <summary>
    /// Same pair for the W chain, which runs over states 23 to 25.
    /// </summary>
    int current_count_w = 0;
    int current_state_w = 0;

    public bool isGod = false;

    public GameObject skillRObj;
    public GameObject skillEObj;

    int _card = 0;
    #region AI
    /// <summary>
    /// Gates Q and W in CheckSkillInUse; cleared whenever a Q or W step starts and set again by
    /// canNextComBo.
    /// </summary>
    private bool is_skill_can_active = true;
    /// <summary>
    /// Probability that the AI opens with a plain attack (state 7) instead of trying a skill.
    /// </summary>
    public float rateNormalAtkAI = 0.8f;

    #endregion
    #region  Startup
    public GameObject Q_bullet;
    public void Awake()
    {


        controller = GetComponent<Controller2D>();
        obj_role = GetComponentInChildren<_2dxFX_Color>();
        obj_role.enabled = true;
        obj_role.enabled = false;
        mmInfoTalent = GetComponent<MMInfoTalent>();
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
        mmHpPlayer = GetComponent<MMHPPlayer>();
        // The level is the saved hero level when characterID matches Config.CURRENT_HERO, the
        // opponent's level when it matches opponentHero.baseId, and 1 otherwise; appending
        // string.Empty turns the ids into strings so they can be compared with characterID.
        if (mmInfoCharacter.characterID.Equals(Config.CURRENT_HERO + string.Empty))
        {
            mmInfoCharacter.SetLevel(Config.GetLevelHero());
            mmHpPlayer.SetLevel(Config.GetLevelHero());
        }
        else if ((Config.opponentHero != null) && (mmInfoCharacter.characterID.Equals(Config.opponentHero.baseId + string.Empty)))
        {
            mmInfoCharacter.SetLevel(Config.opponentHero.level);
            mmHpPlayer.SetLevel(Config.opponentHero.level);
        }
        else
        {
            mmInfoCharacter.SetLevel(1);
            mmHpPlayer.SetLevel(1);
        }

        targetRigid = GetComponent<Rigidbody2D>();
    }
    public void Start()
    {
        // Needs a TalentTree component on the same object; a talent value of 15 gives a rate of
        // 0.15.
        _doubleShootRate = GetComponent<TalentTree>().Get_Percent_Double_hit() / 100f;
        moveSpeed = speedRun;
        // With the defaults maxJumpHeight 4 and timeToJumpApex 0.4, gravity is -(2*4)/0.16 = -50,
        // maxJumpVelocity is 50*0.4 = 20 and minJumpVelocity is sqrt(2*50*1) = 10.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
        numberOfJumpLeft = numberOfJumpMax;

    }
    private void enableGravity()
    {
        isEnableGra = true;
    }
    #endregion
    #region Update Function
    /// <summary>
    /// Runs after every Update, so it moves the character with the velocity Update has just built.
    /// </summary>
    void LateUpdate()
    {
        Vector3 _moveBoy = Vector3.zero;
        // When the character faces left, the x change is negated because the offset is given in
        // facing-relative terms; moving right by 1 in the offset moves the root left by 1.
        if (gameObject.transform.localScale.x > 0)
        {
            _moveBoy = new Vector3(moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
        }
        else
        {
            _moveBoy = new Vector3(-moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
        }
        
        // First moves by the body offset alone, without run input, then by the velocity below.
        controller.Move(ref _moveBoy, false);

        for (int i = 0; i < listBodyObject.Count; i++)
        {
            listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, moveBodyObject.z);
        }
        prevMoveBoyObject = moveBodyObject;
        // Turns the velocity into this frame's displacement; Controller2D may shorten it on
        // collision through the ref argument.
        moveT = velocity * Time.deltaTime;
        controller.Move(ref moveT, input, false);

        // Vertical velocity is dropped on floor or ceiling contact so gravity does not pile up
        // while standing or while pressed against a ceiling.
        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }


    }
    /// <summary>
    /// Forgets the applied offset and snaps the body children back; moveBodyObject itself is left
    /// as it is, so a nonzero value is treated as a whole new change on the next LateUpdate.
    /// </summary>
    public void _resetMovingBoy()
    {
        prevMoveBoyObject = Vector3.zero;
        for (int i = 0; i < listBodyObject.Count; i++)
        {
            listBodyObject[i].transform.localPosition = Vector3.zero;
        }
    }
    public void Update()
    {
        if (velocityAddForce.x != 0)
        {
            // Smoothing time shrinks as the push shrinks, e.g. a push of 8 uses 0.8 s now and 0.4
            // s once it has decayed to 4.
            float smoothTime = Mathf.Abs(velocityAddForce.x / velocityXSpeed);
            velocityAddForce.x = Mathf.SmoothDamp(velocityAddForce.x, 0f, ref velocityXSmoothing, smoothTime);
        }
        // While running, any state of 5 or higher drops movement input, so the character stands
        // still during attacks and skills.
        if (isRunning && state >= 5)
        {
            input = Vector2.zero;
        }
        velocity.x = input.x * moveSpeed + velocityAddForce.x;


        // States 24, and 25 until isEnableGra is set, keep vertical speed at zero so the character
        // hangs in the air.
        if (state == 24 || (state == 25 && !isEnableGra))
        {
            velocity.y = 0;
        }
        else
        {
            velocity.y += gravity * Time.deltaTime;
        }

        // A landing is handled only when a jump or air attack was marked airborne and the state is
        // still 3 or 4; it sets state 5 and resets jump and contact flags.
        if (controller.collisions.below)
        {
            if (isJump || isJumpATK)
            {
                if (state == 3 || state == 4)
                {
                    GameScreen.Instance.SetShowFallDownEffect();
                    setState(5);
                    ButtonController.Instance.SetEnableSkill_Jumping();
                    countJump = 0;
                    input = Vector2.zero;
                    isJumpATK = false;
                    isGroundContact = true;
                    isJump = false;
                }
            }
        }
        else
        {
            // The airborne flags are set here, while in the air, so the grounded branch above can
            // tell a real landing from standing still.
            if (state == 14)
            {
                isJumpATK = true;
            }
            else if(state == 3 || state == 4)
            {
                isJump = true;
            }
            if(state == 24)
            {
                isfall = true;
            }
        }
        // Keeps the HP bar's scale, and so its facing, matching the character every frame.
        hpGroup.transform.localScale = gameObject.transform.localScale;
    }
    #endregion
    /// <summary>
    /// Returns to idle or running after an action: clears the body offset, re-enables Q and W, and
    /// in auto mode idles and hands control to AI.
    /// </summary>
    private void checkCurrentState()
    {
        _resetMovingBoy();
        canNextComBo();
        if (!isAuto)
        {
            if (isRunning)
            {
                int _direct_run = stateRun;
                input = new Vector2(_direct_run, 0);
                gameObject.transform.localScale = new Vector3(_direct_run, 1, 1);
                hpGroup.transform.localScale = new Vector3(_direct_run, 1, 1);
                moveSpeed = speedRun;
                setState(1);
            }
            else
            {
                setState(0);
            }
        }
        else
        {
            setState(0);
            AI();
        }
    }
    /// <summary>
    /// Refused during state 14 or higher and after two jumps; the first jump uses maxJumpVelocity
    /// (20 with defaults), the second the lower minJumpVelocity (10).
    /// </summary>
    public void setJump()
    {
        if (state >= 14)
        {
           
            return;
        }
        if (countJump > 1)
        {
            return;
        }
        if (countJump == 0)
        {
            setState(3);
            velocity.y = maxJumpVelocity;
        }
        else if (countJump == 1)
        {
            setState(4);
            velocity.y = minJumpVelocity;
        }
        countJump++;
        isGroundContact = false;
        GameScreen.Instance.SetShowJumpEffect();
        ButtonController.Instance.SetDisableSkill_Jumping();

    }

    /// <summary>
    /// Chance of the random 11 to 13 attack grows with each plain attack, e.g. a rate of 0.15 after
    /// 4 plain attacks gives 0.6, and after 7 gives 1.05, which is clamped to 1.
    /// </summary>
    float getCurrentTruePercent()
    {
        float theTruePercent = (_count_atk_not_double) * _doubleShootRate;
        if (theTruePercent > 1)
        {
            theTruePercent = 1;
        }
        return theTruePercent;
    }

    /// <summary>
    /// In the air this starts the dive attack; on the ground it either buffers a press during the
    /// chain or starts a new attack.
    /// </summary>
    public void setAttack_A()
    {
        if (state >= 14)
        {
            return;
        }
        if (!isGroundContact)
        {
            // isJumpATK is set in Update once state 14 has been airborne, so only one dive attack
            // starts per airborne phase.
            if (!isJumpATK)
            {
                setState(14);
                int _direct = (gameObject.transform.localScale.x > 0) ? 1 : -1;
                // The dive pushes 8 units forward and sets a fixed downward speed of 15.
                velocityAddForce.x = _direct * 8;
                velocity.y = -15f;
                _last_atk_state = state;
            }
        }
        else
        {
            // Presses during states 7 to 13 are only counted; checkNormalCombo decides later
            // whether the chain goes on.
            if (state >= 7 && state <= 13)
            {
                countPressA++;
            }
            else
            {

                if (is_use_skill_before_shoot)
                {
                    is_use_skill_before_shoot = false;
                    // Random.Range with int bounds excludes the upper bound, so this picks 11, 12
                    // or 13.
                    int atk_state_normal = Random.Range(11, 14);
                    
                    setState(atk_state_normal);
                }
                else
                {
                    // The float overload includes both ends, so a chance of 1 always succeeds.
                    float ranPercent = Random.Range(0, 1f);
                    if (ranPercent <= getCurrentTruePercent())
                    {
                        _count_atk_not_double = 0;
                        int atk_state_random = Random.Range(11, 14);
                        setState(atk_state_random);
                    }
                    else
                    {
                        _count_atk_not_double++;
                        setState(7);
                        _last_atk_state = state;
                    }
                }
            }
        }

    }
    /// <summary>
    /// The held flag lets checkNormalCombo continue the chain without counted presses and blocks
    /// run input until SetTouchRelease_A.
    /// </summary>
    public void SetTouchPressed_A()
    {
        isTouchPressA = true;
        setAttack_A();
    }
    /// <summary>
    /// Continues the chain when more than one press was buffered or A is held, otherwise clears the
    /// buffer and leaves the state unchanged; in auto mode AI decides instead.
    /// </summary>
    public void checkNormalCombo()
    {
        if (!isAuto)
        {
            if (countPressA > 1 || isTouchPressA)
            {
                countPressA = 0;
                float ranPercent = Random.Range(0, 1f);
                if (ranPercent <= getCurrentTruePercent())
                {
                    _count_atk_not_double = 0;
                    int _atk_state_ran = Random.Range(11, 14);
                    setState(_atk_state_ran);
                }
                else
                {
                    // The chain cycles, e.g. after step 13 the next plain attack is 7, after 9 it
                    // is 10.
                    if (_last_atk_state >= 13)
                    {
                        _last_atk_state = 7;
                    }
                    else
                    {
                        _last_atk_state++;
                    }
                    _count_atk_not_double++;
                    setState(_last_atk_state);
                }
            }
            else
            {
                countPressA = 0;
            }
        }
        else
        {
            AI();
        }
    }

    private void resetJump()
    {
        countJump = 0;
    }
    public void setGroundContact()
    {
        isGroundContact = true;
    }
    /// <summary>
    /// Facing flips at once unless in state 26; movement only changes outside states 5 to 27 and
    /// while A is not held, and the state becomes 1 only on the ground, so steering in the air
    /// keeps the jump state.
    /// </summary>
    public void setRunLeft()
    {
        stateRun = -1;
        if(state != 26)
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
            hpGroup.transform.localScale = new Vector3(-1, 1, 1);
        }
        
        if (state >= 5 && state <= 27)
        {
            return;
        }
        if (isTouchPressA)
        {
            return;
        }
        if (isGroundContact)
        {
            setState(1);
        }
        input = new Vector2(-1, 0);
        moveSpeed = speedRun;
    }
    /// <summary>
    /// Mirror of setRunLeft for the right direction.
    /// </summary>
    public void setRunRight()
    {
        stateRun = 1;
        if (state != 26)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            hpGroup.transform.localScale = new Vector3(1, 1, 1);
        }

        if (state >= 5 && state <= 27)
        {
            return;
        }
        if (isTouchPressA)
        {
            return;
        }
        if (isGroundContact)
        {
            setState(1);
        }
        input = new Vector2(1, 0);
        moveSpeed = speedRun;
    }
    public void setParameterRunning()
    {
        isRunning = true;
    }
    public void setResetRunning()
    {
        stateRun = 0;
        input = Vector2.zero;
        if (state == 1 && !isTouchPressA)
        {
            setState(2);
        }
        isRunning = false;
    }
    public void setWaitting()
    {

    }
    public void SetTouchRelease_A()
    {

        isTouchPressA = false;
    }

    /// <summary>
    /// Accepted in the Q chain (18 to 22) or in states 0, 1, 2, 5 and 6. A chain that has not
    /// started or has reached 22 restarts at 18; otherwise the press is buffered and, from one of
    /// those five states, advances at once through check_q_combo. Example: current_state_q 19, a
    /// press in state 0 buffers 1 press and then sets state 20.
    /// </summary>
    public void setAttack_Q()
    {
        if ((state >= 18 && state <= 22) || (state == 0 || state == 1 || state == 2 || state == 5 || state == 6))
        {
            if (current_state_q >= 22 || current_state_q == 0)
            {
                current_count_q = 0;
                current_state_q = 18;
                setState(current_state_q);
                is_skill_can_active = false;
            }
            else
            {
                current_count_q++;
                is_skill_can_active = false;
                if (state == 0 || state == 1 || state == 2 || state == 5 || state == 6)
                {
                    check_q_combo();
                }
            }
            is_use_skill_before_shoot = true;
        }
    }

    void canNextComBo()
    {
        is_skill_can_active = true;
    }

    /// <summary>
    /// Uses up buffered presses for one step only: the buffer is zeroed and the chain moves one
    /// state forward.
    /// </summary>
    public void check_q_combo()
    {
        if (current_count_q >= 1)
        {
            current_count_q = 0;
            current_state_q++;
            setState(current_state_q);
            is_use_skill_before_shoot = true;
            is_skill_can_active = false;
        }
    }

    /// <summary>
    /// Same scheme as Q over states 23 to 25, except that a chain resting at 24 is not advanced
    /// from a neutral state here.
    /// </summary>
    public void setAttack_W()
    {
        if ((state >= 23 && state <= 25) || (state == 0 || state == 1 || state == 2 || state == 5 || state == 6))
        {
            if (current_state_w >= 25 || current_state_w == 0)
            {
                current_count_w = 0;
                current_state_w = 23;
                setState(current_state_w);
                is_skill_can_active = false;
            }
            else
            {
                current_count_w++;
                is_skill_can_active = false;
                if (state == 0 || state == 1 || state == 2 || state == 5 || state == 6)
                {
                    if (current_state_w != 24)
                    {
                        check_w_combo();
                    }
                }
            }
            is_use_skill_before_shoot = true;
        }
    }
    /// <summary>
    /// Reaching 24 or later clears isEnableGra, so Update holds the character in the air until
    /// gravity is enabled again.
    /// </summary>
    public void check_w_combo()
    {
        if (current_count_w >= 1)
        {
            current_count_w = 0;
            current_state_w++;
            setState(current_state_w);
            is_use_skill_before_shoot = true;
            if (current_state_w >= 24)
            {
                isEnableGra = false;
            }
            is_skill_can_active = false;
        }
    }
    /// <summary>
    /// Blocked in state 17 or higher and during jumps or the dive attack; otherwise starts state
    /// 26.
    /// </summary>
    public void setAttack_E()
    {
        if (state >= 17)
        {
            return;
        }

        if (state == 3 || state == 4 || state == 14)
        {
            return;
        }
        setState(26);
        is_use_skill_before_shoot = true;
    }
    /// <summary>
    /// Only from states 0, 1, 2, 5 and 6.
    /// </summary>
    public void setAttack_R()
    {
        if ((state == 0 || state == 1 || state == 2 || state == 5 || state == 6))
        {
            setState(27);
            is_use_skill_before_shoot = true;
        }
    }
    /// <summary>
    /// Same gates as setAttack_E, but starts state 17.
    /// </summary>
    public void setAttack_F()
    {
        if (state >= 17)
        {
            return;
        }

        if (state == 3 || state == 4 || state == 14)
        {
            return;
        }
        setState(17);
        is_use_skill_before_shoot = true;
    }
    public void SetTouchPressed_Q()
    {
    }
    public void SetTouchRelease_Q()
    {
    }
    public void SetTouchPressed_W()
    {
    }
    public void SetTouchRelease_W()
    {
    }
    /// <summary>
    /// Invoke calls by method name, so renaming WakeUp stops it from running without any compile
    /// error; it sets state 32 half a second later.
    /// </summary>
    void Fall()
    {
        Invoke("WakeUp", 0.5f);
    }
    void WakeUp()
    {
        setState(32);
    }

    public void SetTouchPressed_E()
    {
    }
    public void SetTouchRelease_E()
    {
    }
    /// <summary>
    /// Tells whether a button may fire in the current state: run always, jump, E and R up to state
    /// 6, A up to 13, F up to 2, and Q and W from up to 6 or inside their own chain, but only while
    /// is_skill_can_active is set.
    /// </summary>
    public bool CheckSkillInUse(SkillType _buttonTypeSkill)
    {
        if (_buttonTypeSkill == SkillType.RUN)
        {
            return true;
        }
        if (_buttonTypeSkill == SkillType.SKILL_JUMP)
        {
            if (state <= 6)
            {
                return true;
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_A)
        {
            if (state <= 13)
            {
                return true;
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_Q)
        {
            if (state <= 6 && is_skill_can_active)
            {
                return true;
            }
            else if (18 <= state && state <= 22 && is_skill_can_active)
            {
                return true;
            }
        }
        else if(_buttonTypeSkill == SkillType.SKILL_W)
        {
            if (state <= 6 && is_skill_can_active)
            {
                return true;
            }
            else if (23 <= state && state <= 25 && is_skill_can_active)
            {
                return true;
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_E)
        {
            if (state <= 6)
            {
                return true;
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_R)
        {
            if (state <= 6)
            {
                return true;
            }
        }
        else if (_buttonTypeSkill == SkillType.SKILL_F)
        {
            if (state <= 2)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Gives two seconds of immunity; calls made while it is active neither extend it nor retrigger
    /// the animation.
    /// </summary>
    public void setIsGod()
    {
        if (!isGod)
        {
            isGod = true;
            GetComponent<Animator>().SetTrigger("isGod");
            Invoke("EndIsGod", 2f);
        }
    }
    public void EndIsGod()
    {
        isGod = false;        
    }
    #region Take damge
    /// <summary>
    /// The horizontal part joins the decaying push, while the vertical part goes straight into
    /// velocity and then falls off under gravity.
    /// </summary>
    public void AddForceBeAttack(Vector2 _addForce)
    {
        velocityAddForce.x += _addForce.x;
        velocity.y += _addForce.y;
    }
    /// <summary>
    /// Ignored entirely while isGod is set.
    /// </summary>
    public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
    {
        if (isGod)
        {
            return;
        }
        // Base damage comes from ConfigGame using the skill, the hit data and this object's
        // MMDamage value.
        InfoDamage dataDamage = ConfigGame.GetDamageAttack_Character_Player(_skillType, _attackDamge, GetComponent<MMDamage>().damage, _attackObject, gameObject);
        if (_attackObject.GetIsBoss())
        {        
            float subPercent = mmInfoTalent.GetSub_Percent_Damage_Boss();
            // The talent reduction is a percentage and the result is rounded up, e.g. 100 damage
            // with 20 gives 80, and 33 with 25 gives ceil(24.75) = 25.
            dataDamage.damage = Mathf.CeilToInt(dataDamage.damage * (1f - subPercent / 100));
        }
        else
        {
            float subPercent = mmInfoTalent.GetSub_Percent_Damage_Enemy();
            dataDamage.damage = Mathf.CeilToInt(dataDamage.damage * (1f - subPercent / 100));
        }

        Vector3 pos = Vector3.zero;
        Vector2 sizeCollHero = Vector2.zero;
        if (gameObject.GetComponent<CapsuleCollider2D>())
        {
            sizeCollHero = gameObject.GetComponent<CapsuleCollider2D>().size;
        }
        else if (gameObject.GetComponent<BoxCollider2D>())
        {
            sizeCollHero = gameObject.GetComponent<BoxCollider2D>().size;
        }
        // The damage number appears at a random point within the middle half of the collider's
        // width and its full height; with no capsule or box collider the size stays zero and it
        // appears at the exact position.
        pos.x = gameObject.transform.localPosition.x + Random.Range(-sizeCollHero.x / 4, sizeCollHero.x / 4);
        pos.y = gameObject.transform.localPosition.y + Random.Range(-sizeCollHero.y / 2, sizeCollHero.y / 2);

        SubHPEffect subHPEffect = (SubHPEffect)Instantiate(Resources.Load("Effect/SubHPEffect_HeroHit", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
        subHPEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        subHPEffect.gameObject.transform.localPosition = pos;
        subHPEffect.InitSubHP(dataDamage.damage);

        if (GameScreen.Instance.isShowEffect_Effup_Player)
        {
            Effup_Effup _pEffup = (Effup_Effup)Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity);

            _pEffup.InitEffup(0);
            _pEffup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _pEffup.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0);
        }

        mmHpPlayer.SubHP(dataDamage.damage);
        int _point_attack = mmInfoCharacter.infoCharacter.addPoint_attack;

        // At zero HP the object tagged Player shows the lose popup and any other shows the win
        // popup.
        if (mmHpPlayer.GetHP() <= 0)
        {
            if (gameObject.tag.Equals("Player"))
            {
                GameScreen.Instance.ShowLosePopup();
            }
            else
                GameScreen.Instance.ShowWinPopup();
        }
        // Each hit adds this character's addPoint_attack to the R skill points.
        ButtonController.Instance.AddPoint_R(_point_attack);

        GetComponent<Animator>().SetTrigger("beATK");
        // force.x is mirrored when the attacker is on the right, so its sign depends on which side
        // the hit came from.
        if (transform.position.x < _attackObject.transform.position.x)
        {
            _force.x *= -1f;
        }
        // A push that is not upward is always applied, but the reaction state is skipped in states
        // 7 to 27 and 33; otherwise state 29 follows when the push opposes the facing and 28 when
        // it does not.
        if (_force.y <= 0)
        {
            AddForceBeAttack(_force);
      
            if (state >= 7 && state <= 27 || state == 33)
                return;
            if (_force.x * transform.localScale.x < 0)
                setState(29);
            else
                setState(28);
            isEnableGra = true;

        }
        else
        {
            // An upward push is ignored entirely during jumps, the dive, F, the hanging W states
            // and 33; otherwise it sets state 30 and starts a short immunity.
            if (state >= 3 && state <= 6 || state >= 14 && state <= 17 || state == 24 || state == 25 || state == 33)
                return;
            AddForceBeAttack(_force);
            setState(30);
            isEnableGra = true;
            setIsGod();
        }

       
    }
    #endregion
    /// <summary>
    /// State 0 maps to IDLE, 1 to 5 to RUN, and any other state below 6 or above 18 to IDLE; states
    /// 6 to 18 leave currentSkill as it was.
    /// </summary>
    void setState(int _state)
    {
        state = _state;
        GetComponent<Animator>().SetInteger("state", state);
        if (state == 0)
        {
            currentSkill = SkillType.IDLE;
        }
        else if (state >= 1 && state <= 5)
        {
            currentSkill = SkillType.RUN;
        }
        else if (state < 6 || state > 18)
        {
            currentSkill = SkillType.IDLE;
        }
    }

    
    /// <summary>
    /// Spawns skillRObj at the character's position with z 550, mirrored to the current facing.
    /// </summary>
    void useSkillR()
    {
        
        int _direct = (gameObject.transform.localScale.x <= 0) ? -1 : 1;
        GameObject shadowClone = (GameObject)Instantiate(skillRObj);
        shadowClone.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 550);
        shadowClone.transform.localScale = new Vector3(_direct, 1, 1);
  

    }

    void delete()
    {
        GameObject clone = GameObject.Find("ulti_1006(Clone)");
        Destroy(clone);
    }
    /// <summary>
    /// Pushes the character 10 units backward, opposite the facing.
    /// </summary>
    void addForceE()
    {
        int _direct = (gameObject.transform.localScale.x <= 0) ? -1 : 1;
        velocityAddForce.x = -10f * _direct;

    }
    /// <summary>
    /// Spawns skillEObj 3.5 units ahead of the character and 2.9 below it, at z 550.
    /// </summary>
    void useSkillE()
    {

        int _direct = (gameObject.transform.localScale.x <= 0) ? -1 : 1;
        GameObject clone = (GameObject)Instantiate(skillEObj);
        clone.transform.position = new Vector3(gameObject.transform.position.x + (3.5f * _direct), gameObject.transform.position.y-2.9f, 550);

    }

    void setStateSkill_W(int _state)
    {
        _card = _state;
    }

    void shoot_W()
    {

    }
    void skillF()
    {
        
    }

    /// <summary>
    /// Passes straight through to the game screen's camera shake.
    /// </summary>
    public void SetShakeCamera()
    {
        GameScreen.Instance.SetShakeCamera();
    }
    /// <summary>
    /// Acts only in auto mode and makes no decisions in state 28 or above.
    /// </summary>
    private void AI()
    {

        if (!isAuto)
        {
            return;
        }
        if (state >= 28)
        {
            return;
        }

        // Fights while enemies exist under enemysTranform or the game is online; otherwise it
        // stops after a win or keeps running right.
        if (GameScreen.Instance.enemysTranform.childCount > 0 || Config.online)
        {
            Debug.Log("AI state = " + state);
            // Runs toward the nearest enemy; with no enemy children this reports false and the
            // character runs left.
            if (!CheckCreepNearestInRightHand())
            {
                setRunLeft();
            }
            else
            {
                setRunRight();
            }

            if (state <= 13)
            {
                isTouchPressA = true;
                if (countPressA > 1 || isTouchPressA)
                {
                    countPressA = 0;
                    // At the start or end of the chain, a roll against rateNormalAtkAI, e.g. 0.8,
                    // gives state 7 80% of the time; otherwise the first available skill in the
                    // order R, Q, W, E, F is pressed, falling back to state 7.
                    if (state == 13 || state < 7)
                    {
                        float rand = Random.Range(0, 100f);
                        if (rand / 100f <= rateNormalAtkAI)
                        {
                            setState(7);
                        }
                        else
                        {
                            setState(0);
                            if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_R))
                            {
                                ButtonController.Instance.buttonSkill_R.TouchSkill();
                            }
                            else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q))
                            {
                                ButtonController.Instance.buttonSkill_Q.TouchSkill();
                                // Q and W are pressed a second time after 0.35 to 0.5 s so that
                                // the chain moves on.
                                Invoke("setSKillQClick", Random.Range(0.35f, 0.5f));
                            }
                            else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W))
                            {
                                ButtonController.Instance.buttonSkill_W.TouchSkill();
                                Invoke("setSKillWClick", Random.Range(0.35f, 0.5f));
                            }
                            else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_E))
                            {
                                ButtonController.Instance.buttonSkill_E.TouchSkill();
                            }
                            else if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_F))
                            {
                                ButtonController.Instance.buttonSkill_F.TouchSkill();
                            }
                            else
                            {
                                setState(7);
                            }
                        }
                    }
                    else
                    {
                        // Mid-chain, the AI steps straight to the next attack state.
                        setState(state + 1);
                        
                    }
                }
            }
            else if (state <= 22)
            {
                ButtonController.Instance.buttonSkill_Q.TouchSkill();
                Invoke("setSKillQClick", Random.Range(0.35f, 0.5f));
            }
            else if (state <= 25)
            {
                ButtonController.Instance.buttonSkill_W.TouchSkill();
                Invoke("setSKillWClick", Random.Range(0.35f, 0.5f));
            }
        }
        else
        {
            if (ConfigGame.stateGame == ConfigGame.STATE_WIN)
            {
                isTouchPressA = false;
                isRunning = false;
                setState(0);
                input = Vector2.zero;
                velocityAddForce.x = 0;
            }
            else
            {
                isRunning = true;
                isTouchPressA = false;
                setRunRight();
            }
        }

    }

    void setSKillWClick()
    {
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_W))
        {
            ButtonController.Instance.buttonSkill_W.TouchSkill();
        }
    }

    void setSKillQClick()
    {
        if (ButtonController.Instance.checkSkillActive(SkillType.SKILL_Q))
        {
            ButtonController.Instance.buttonSkill_Q.TouchSkill();
        }
    }
    /// <summary>
    /// Compares horizontal distance only; the first enemy within 1000 units and closer than all
    /// earlier ones wins, and ties keep the earlier child. With no enemy that close it returns
    /// false.
    /// </summary>
    private bool CheckCreepNearestInRightHand()
    {
        float min = 1000;
        bool isRightHand = false;
        for (int i = 0; i < GameScreen.Instance.enemysTranform.childCount; i++)
        {
            if (Vector2.Distance(new Vector2(GameScreen.Instance.enemysTranform.GetChild(i).position.x, 0), new Vector2(transform.position.x, 0)) < min)
            {
                min = Vector2.Distance(new Vector2(GameScreen.Instance.enemysTranform.GetChild(i).position.x, 0), new Vector2(transform.position.x, 0));
                if (GameScreen.Instance.enemysTranform.GetChild(i).position.x >= transform.position.x)
                    isRightHand = true;
                else
                    isRightHand = false;
            }
        }
        return isRightHand;
    }


    /// <summary>
    /// Explicit interface implementation, so the switch can only be called through
    /// IAI_PlayerController.
    /// </summary>
    void IAI_PlayerController.SetAI_PLayerController(bool _isAI)
    {
        isAuto = _isAI;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // During the dive attack, touching layer 9 bounces the character back: state 16, a push of
        // 10 opposite the facing, and 0.75 of minJumpVelocity upward (7.5 with defaults). Touching
        // the four listed layers lands it in state 15 with all jump state reset.
        if(state == 14)
        {
            
            if (coll.gameObject.layer == 9)
            {
                setState(16);
                int _direct = (gameObject.transform.localScale.x > 0) ? -1 : 1;
                velocityAddForce.x = _direct * 10;
                velocity.y = minJumpVelocity * 0.75f;
                input = Vector2.zero;
                isJumpATK = false;
            }
            else if (coll.gameObject.layer == 29 ||
                     coll.gameObject.layer == 31 ||
                     coll.gameObject.layer == 27 ||
                     coll.gameObject.layer == 28)
            {
                setState(15);
                GameScreen.Instance.SetShowFallDownEffect();
                ButtonController.Instance.SetEnableSkill_Jumping();
                velocityAddForce.x = 0;
                velocity.x = 0;
                countJump = 0;
                input = Vector2.zero;
                isJumpATK = false;
                isGroundContact = true;
                isJump = false;
            }

        }
        else if (isJumpATK)
        {
            if (coll.gameObject.layer == 9)
            {
                setState(16);
                int _direct = (gameObject.transform.localScale.x > 0) ? -1 : 1;
                velocityAddForce.x = _direct * 10;
                velocity.y = minJumpVelocity * 0.75f;
                input = Vector2.zero;
                isJumpATK = false;
            }
            else if (coll.gameObject.layer == 29 ||
                     coll.gameObject.layer == 31 ||
                     coll.gameObject.layer == 27 ||
                     coll.gameObject.layer == 28)
            {
                setState(15);
                GameScreen.Instance.SetShowFallDownEffect();
                ButtonController.Instance.SetEnableSkill_Jumping();
                velocityAddForce.x = 0;
                velocity.x = 0;
                countJump = 0;
                input = Vector2.zero;
                isJumpATK = false;
                isGroundContact = true;
                isJump = false;
            }
        }
        else
        {
            // Outside the dive, the listed layers end states 16, 33 and 25 (once gravity is
            // enabled) with a landing into state 6; state 30 turns into 31.
            if ( coll.gameObject.layer == 29 ||
                 coll.gameObject.layer == 31 ||
                 coll.gameObject.layer == 27 ||
                 coll.gameObject.layer == 28)
            {

                if (state == 16)
                {
                    setState(6);
                    GameScreen.Instance.SetShowFallDownEffect();
                    ButtonController.Instance.SetEnableSkill_Jumping();
                    velocityAddForce.x = 0;
                    velocity.x = 0;
                    countJump = 0;
                    input = Vector2.zero;
                    isJumpATK = false;
                    isGroundContact = true;
                    isJump = false;
                }else if(state == 33)
                {
                    // Landing from state 33 also restarts the W skill's delay on its button.
                    ButtonController.Instance.buttonSkill_W.EndTimeDelayActive();
                    ButtonController.Instance.buttonSkill_W.SetStartTimeDelaySkill();
                    GameScreen.Instance.SetShowFallDownEffect();
                    ButtonController.Instance.SetEnableSkill_Jumping();
                    setState(6);
                    velocityAddForce.x = 0;
                    velocity.x = 0;
                    countJump = 0;
                    input = Vector2.zero;
                    isJumpATK = false;
                    isGroundContact = true;
                    isJump = false;
                }
                else if (state == 25 && isEnableGra)
                {
                    setState(6);
                    GameScreen.Instance.SetShowFallDownEffect();
                    ButtonController.Instance.SetEnableSkill_Jumping();
                    velocityAddForce.x = 0;
                    velocity.x = 0;
                    countJump = 0;
                    input = Vector2.zero;
                    isJumpATK = false;
                    isGroundContact = true;
                    isJump = false;
                }
                else if(state == 30)
                {
                    setState(31);
                }
            }
        }
     
    }

    /// <summary>
    /// The Q or W chain trackers are cleared one second later, so presses within that second still
    /// continue the chain.
    /// </summary>
    public void SetResetSkill(SkillType _buttonTypeSkill)
    {
        if (_buttonTypeSkill == SkillType.SKILL_Q)
        {
            Invoke("clear_q", 1f);
        }

        if (_buttonTypeSkill == SkillType.SKILL_W)
        {
            Invoke("clear_w", 1f);
        }
    }

    private void clear_q()
    {
        current_count_q = 0;
        current_state_q = 0;
    }

    private void clear_w()
    {
        current_count_w = 0;
        current_state_w = 0;
    }
}

/// <summary>
/// Sends its speed to the Animator float "speed" once in Start; later changes to the field are not
/// passed on.
/// </summary>
public class SuperLight : MonoBehaviour
{
    public float speed = 1;
    void Start()
    {
        GetComponent<Animator>().SetFloat("speed", speed);
    }

    void Update()
    {

    }
}

/*
 * Moves and animates a 2D fighter. Each Update sends grounded, running and speed values to the
 * Animator. It then builds velocity from input times moveSpeed, a decaying knockback term and
 * accumulated gravity. LateUpdate moves the root twice through Controller2D: first by the change
 * in an animated body offset, then by velocity times frame time, clearing vertical speed on ground
 * or ceiling contact. The MM_set* methods are called from outside to write the Animator's integer
 * "state" and per-skill counters, and most of them mirror the state in animtorState. Awake fixes
 * the character level before Start derives gravity and jump speeds.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using System;

public class MMPlayer : MonoBehaviour
{
    /// ///////////////////////////////////////
    //bien ho tro du lieu
    protected Animator _animator;
    /// <summary>
    /// Copy of the state most MM_set* methods write, readable without querying the Animator;
    /// trigger-only calls such as MM_setBeAttack leave it unchanged.
    /// </summary>
    public MMPlayer_Animation.Player_Animator animtorState;
    protected Controller2D controller;
    /// <summary>
    /// input.x scales moveSpeed for horizontal velocity and feeds the "speedX" parameter; the whole
    /// vector is also passed to the second controller.Move.
    /// </summary>
    public Vector2 input;
    public Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Knockback added by MM_AddForceBeAttack; only x is used here, and Update eases it back to
    /// zero.
    /// </summary>
    public Vector3 velocityAddForce = new Vector3(0, 0, 0);

    /// <summary>
    /// Computed in Start and negative, so adding it every Update pulls velocity.y downward.
    /// </summary>
    public float gravity;

    [HeaderAttribute("Moving")]
    public float speedRun = 3;

    public float speedFlash = 6;

    [HideInInspector]
    public float maxJumpVelocity;

    [HideInInspector]
    public float minJumpVelocity;

    protected float moveSpeed;

    /// <summary>
    /// velocityXSmoothing is SmoothDamp's running rate for the knockback; velocityXSpeed divides
    /// the knockback to give the smooth time.
    /// </summary>
    private float velocityXSmoothing, velocityXSpeed = 10f;

    public float maxJumpHeight;

    public float minJumpHeight;

    /// <summary>
    /// Seconds to reach maxJumpHeight; must be above zero, since Start divides by its square.
    /// </summary>
    public float timeToJumpApex;
    public int numberOfJumpMax;
    /// <summary>
    /// Refilled to numberOfJumpMax in Start.
    /// </summary>
    protected int numberOfJumpLeft;

    //condition move and jump
    public bool isControlJump;

    protected bool isRunning;

    [HeaderAttribute("Moving Body")]
    public List<GameObject> listBodyObject = new List<GameObject>();

    [HideInInspector]
    protected Vector3 prevMoveBoyObject = Vector3.zero;

    /// <summary>
    /// Animated body offset; its frame-to-frame change moves the root, and the listed body objects
    /// are shifted back by its full value.
    /// </summary>
    public Vector3 moveBodyObject = Vector3.zero;
    /// <summary>
    /// Passed by ref to controller.Move, so after LateUpdate it holds whatever displacement the
    /// controller leaves in it.
    /// </summary>
    public Vector3 moveT = Vector3.zero;

    private _2dxFX_Color obj_role;

    [HideInInspector]
    public MMHPPlayer mmHpPlayer;

    [HideInInspector]
    public MMInfoCharacter mmInfoCharacter;

    [HideInInspector]
    public SoundPlayerManager mmSoundPlayer;

    [HideInInspector]
    public int beHit;    //direction to be Hit. -1left, 1right

    [HideInInspector]
    public MMInfoTalent mmInfoTalent;

    public BoxCollider2D boxCollider;

    public GameObject hpGroup;


    /// <summary>
    /// Caches sibling components, then gives the info and HP components the same level. The saved
    /// hero level is used when characterID matches Config.CURRENT_HERO, the opponent's level when
    /// an opponent exists and its baseId matches, and 1 otherwise. Appending string.Empty turns the
    /// Config values into strings for the comparison.
    /// </summary>
    private void Awake()
    {
        controller = GetComponent<Controller2D>();
        boxCollider = GetComponent<BoxCollider2D>();
        _animator = GetComponent<Animator>();

        obj_role = GetComponentInChildren<_2dxFX_Color>();
        obj_role.enabled = true;
        obj_role.enabled = false;

        mmHpPlayer = GetComponent<MMHPPlayer>();
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
        mmSoundPlayer = GetComponent<SoundPlayerManager>();
        mmInfoTalent = GetComponent<MMInfoTalent>();

        if (mmInfoCharacter.characterID.Equals(Config.CURRENT_HERO + string.Empty))
        {
            mmInfoCharacter.SetLevel(Config.GetLevelHero());
            mmHpPlayer.SetLevel(Config.GetLevelHero());
        }
        else if (Config.opponentHero != null && mmInfoCharacter.characterID.Equals(Config.opponentHero.baseId + string.Empty))
        {
            mmInfoCharacter.SetLevel(Config.opponentHero.level);
            mmHpPlayer.SetLevel(Config.opponentHero.level);
        }
        else
        {
            mmInfoCharacter.SetLevel(1);
            mmHpPlayer.SetLevel(1);
        }

    }

    // Use this for initialization
    public virtual void Start()
    {
        moveSpeed = speedRun;
        // Example: maxJumpHeight 2 and timeToJumpApex 0.5 give gravity -4 / 0.25 = -16 and
        // maxJumpVelocity 16 × 0.5 = 8; minJumpHeight 1 gives minJumpVelocity √32 ≈ 5.66.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);

        numberOfJumpLeft = numberOfJumpMax;
    }

    public virtual void Update()
    {
        // Runs first, so the Animator gets the grounded flag from the previous LateUpdate's
        // collision check.
        MM_setParamater();

        if (velocityAddForce.x != 0)
        {
            // The smooth time shrinks with the knockback: 5 gives 0.5 s and 1 gives 0.1 s, so the
            // tail fades faster.
            float t = Mathf.Abs(velocityAddForce.x / velocityXSpeed);
            velocityAddForce.x = Mathf.SmoothDamp(velocityAddForce.x, 0, ref velocityXSmoothing, t);
        }

        // Example: input.x 1, moveSpeed 3 and knockback 5 give velocity.x 8; a knockback of -5
        // would give -2.
        velocity.x = input.x * moveSpeed + velocityAddForce.x;

        //now velocity y

        //gravity*timer
        velocity.y += gravity * Time.deltaTime;

    }

    //setting body object
    public virtual void LateUpdate()
    {
        //setting body object
        Vector3 amove = Vector3.zero;

        // When facing left (negative x scale), the x change is negated so the root moves the same
        // way the mirrored body does.
        if (gameObject.transform.localScale.x > 0)
        {
            amove = new Vector3(moveBodyObject.x - prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
        }
        else
        {
            amove = new Vector3(-moveBodyObject.x + prevMoveBoyObject.x, moveBodyObject.y - prevMoveBoyObject.y, 0);
        }
        // First move covers only the offset change since the last frame: an offset of 0.3 after
        // 0.1 moves the root 0.2.
        controller.Move(ref amove);

        for (int i = 0; i < listBodyObject.Count; i++)
        {
            // Children get minus the full offset in local space, so in world space they cancel the
            // root displacement the offset has built up.
            listBodyObject[i].transform.localPosition = new Vector3(-moveBodyObject.x, -moveBodyObject.y, listBodyObject[i].transform.localPosition.z);
        }
        //end setting

        moveT = velocity * Time.deltaTime;
        // Second move applies this frame's share of velocity, with the input passed along.
        controller.Move(ref moveT, input);

        // Touching ground or ceiling clears vertical speed, so gravity does not keep adding to it
        // while in contact.
        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }

        if (isControlJump)
        {
            velocity.y = 0;
        }

        // Stored after both moves, so the next frame's first move uses only the new offset change.
        prevMoveBoyObject = moveBodyObject;

    }

    //set parameter for other UI

    //MOVE
    public void MM_setRun()
    {
        // Clears the body offset so running starts from the root's current place.
        MM_resetMovingBoy();

        moveSpeed = speedRun;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_RUN);
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_RUN;

        isRunning = true;

    }

    public void MM_setRunLeft()
    {
        MM_setFlipLeft();
        MM_setRun();
    }

    public void MM_setFlipLeft()
    {
        Debug.Log("MM_setFlipLeftMM_setFlipLeftMM_setFlipLeft");
        // The scale is rebuilt whole, so y and z scale are set to 1 as well.
        gameObject.transform.localScale = new Vector3(-1, 1, 1);
        MM_setHPLeft();
    }

    public void MM_setRunRight()
    {
        MM_setFlipRight();
        MM_setRun();
    }

    public void MM_setFlipRight()
    {
        Debug.Log("MM_setFlipRightMM_setFlipRightMM_setFlipRightMM_setFlipRight");
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        MM_setHPRight();
    }

    public void MM_setWaitting()
    {
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE);
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE;
        isRunning = false;
    }

    public void MM_setWaitLeft()
    {
        MM_setFlipLeft();
        MM_setWaitting();
    }

    public void MM_setWaitRight()
    {
        MM_setFlipRight();
        MM_setWaitting();
    }

    public void MM_setIdleState()
    {
        MM_resetMovingBoy();
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE);
        _animator.SetInteger("attack_A", 0);
    }

    public void MM_setRunState()
    {
        MM_resetMovingBoy();
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_RUN;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_RUN);
        _animator.SetInteger("attack_A", 0);
    }

    /// <summary>
    /// Empty hooks called on every flip, which subclasses can override to re-orient the HP display.
    /// </summary>
    public virtual void MM_setHPLeft()
    {

    }

    public virtual void MM_setHPRight()
    {

    }

    //ATTACK
    public void MM_setAttack_A(int countAttack)
    {
        _animator.SetInteger("attack_A", countAttack);
    }

    /// <summary>
    /// Sets the A counter to 1 together with the state, unlike MM_setAttack_A, which changes only
    /// the counter.
    /// </summary>
    public void MM_setAttack_A_0()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A;
        _animator.SetInteger("attack_A", 1);
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A);
    }

    public void MM_resetAttack_A()
    {
        _animator.SetInteger("attack_A", 0);
    }

    public void MM_setAttack_Q(int countAttack)
    {
        _animator.SetInteger("attack_Q", countAttack);
    }

    /// <summary>
    /// The _1 variants write counter and state together, the plain int overloads write only the
    /// counter, and the reset methods set it to 0.
    /// </summary>
    public void MM_setAttack_Q_1(int countAttack)
    {

        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q;
        _animator.SetInteger("attack_Q", countAttack);
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q);
    }

    public void MM_resetAttack_Q()
    {
        _animator.SetInteger("attack_Q", 0);
    }

    public void MM_setAttack_W()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W);
    }

    public void MM_setAttack_W(int countAttack)
    {
        _animator.SetInteger("attack_W", countAttack);
    }

    public void MM_setAttack_W_1(int countAttack)
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W;
        _animator.SetInteger("attack_W", countAttack);
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W);
    }

    public void MM_resetAttack_W()
    {
        _animator.SetInteger("attack_W", 0);
    }

    public void MM_setAttack_E()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E);
    }

    public void MM_setAttack_E(int countAttack)
    {
        _animator.SetInteger("attack_E", countAttack);
    }

    public void MM_setAttack_E_1(int countAttack)
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E;
        _animator.SetInteger("attack_E", countAttack);
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E);
    }

    public void MM_resetAttack_E()
    {
        _animator.SetInteger("attack_E", 0);
    }

    public void MM_setAttack_R()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_R;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_R);
    }

    public void MM_setAttack_F()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_F;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_F);
    }

    public void MM_setJump()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP);
    }

    /// <summary>
    /// Fires the "attackJump" trigger and leaves "state" unchanged; MM_setAttack_Jump_1 sets the
    /// state instead.
    /// </summary>
    public void MM_setAttackJump()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_JUMP;
        _animator.SetTrigger("attackJump");
    }

    public void MM_setAttack_Jump(int countAttackJump)
    {
        _animator.SetInteger("attack_Jump", countAttackJump);
    }

    public void MM_setAttack_Jump_1(int countAttackJump)
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_JUMP;
        _animator.SetInteger("attack_Jump", countAttackJump);
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_JUMP);
    }

    public void MM_resetAttack_Jump()
    {
        _animator.SetInteger("attack_Jump", 0);
    }

    public virtual void MM_setParamater()
    {
        _animator.SetBool("isGrounded", controller.collisions.below);
        _animator.SetBool("running", isRunning);
        // The absolute value drops direction: input.x -0.5 at moveSpeed 3 gives 1.5.
        _animator.SetFloat("speedX", Mathf.Abs(moveSpeed * input.x));
    }

    /// <summary>
    /// Zeroing both offsets makes the next LateUpdate's first move zero and puts body objects back
    /// to local x and y 0; root movement already applied stays.
    /// </summary>
    public void MM_resetMovingBoy()
    {
        moveBodyObject = Vector3.zero;
        prevMoveBoyObject = Vector3.zero;

        for (int i = 0; i < listBodyObject.Count; i++)
        {
            listBodyObject[i].transform.localPosition = new Vector3(0, 0, listBodyObject[i].transform.localPosition.z);
        }
    }

    public void MM_setBeAttack()
    {
        _animator.SetTrigger("beAttack");
    }

    /// <summary>
    /// Sends beHit, as set by the caller, along with the state.
    /// </summary>
    public void MM_setBeHit()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_BEATTACK;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_BEATTACK);
        _animator.SetInteger("beHit", beHit);
    }

    public void MM_setFail()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_FAIL;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_FAIL);
    }

    /// <summary>
    /// x joins the knockback that Update eases away, while y goes straight into velocity.y, where
    /// gravity then acts on it.
    /// </summary>
    public void MM_AddForceBeAttack(Vector2 _addForce)
    {
        velocityAddForce.x += _addForce.x;
        velocity.y += _addForce.y;
    }

    //---------PowerPoinV2----------------------//

    public virtual void MM_SetStartSkill(SkillType skillType)
    {
        MM_resetMovingBoy();
        // Faces the direction ButtonController reports: 1 turns right, -1 turns left, and any
        // other value keeps the current facing.
        if (ButtonController.Instance.GetRunningDirection() == 1)
        {
            MM_setFlipRight();
        }
        else if (ButtonController.Instance.GetRunningDirection() == -1)
        {
            MM_setFlipLeft();
        }
        // Fetches the damage component by interface type and tells it which skill is starting.
        ISetDamage iSetDamage = (ISetDamage)GetComponent(typeof(ISetDamage));
        iSetDamage.SetDamgeSkillType(skillType);
    }

    // ----------Add: Pos2----------------------------//
    public void MM_setGetUp()
    {
        animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_GETUP;
        _animator.SetInteger("state", (int)MMPlayer_Animation.Player_Animator.ANIMATOR_GETUP);
    }


}

/*
 * Turns on-screen button input into movement, jumps and attack combos for one fighter, and applies
 * hits taken. Each input method checks the current animator state from MMPlayer and then starts an
 * animation. Other public methods change the gravity, moveSpeed, input and velocity fields that
 * the base class moves with, at set points within a move. The combo counters kept here must agree
 * with curr_Attack_A, which MM_SetStartSkill sets, before a tap can move a chain forward.
 * TakeDamge scales incoming damage by talent percentages, spawns hit effects, subtracts HP, raises
 * a win or lose popup and applies knockback only while idle or running.
 */
using System;
public class KungfuPlayer_1023 : MMPlayer, ICanTakeDamage, IPlayerController {

    #region public variable

    /// <summary>
    /// While true, TakeDamge returns at once, so no damage, effect or knockback is applied;
    /// setIsGod sets it for two seconds.
    /// </summary>
    public bool isGod;

    #endregion

    #region private variable

    /// <summary>
    /// Update reads and clears this only on a grounded frame in jump state, so the landing effect
    /// plays at most once for each time it is set.
    /// </summary>
    private bool isCheckFallFallEffect;

    //attack A
    private int curr_Attack_A;
    /// <summary>
    /// Step of the ground A chain that has been asked for. setAttack_A moves it on only when it
    /// equals curr_Attack_A, the step whose start MM_SetStartSkill has reported, so taps cannot run
    /// ahead of the animation.
    /// </summary>
    int atk_A_countAttack;
    int atk_Jump_A_countAttack;
    /// <summary>
    /// A float compared against the int counter; the cap of 6 matches the SKILL_A_1 to SKILL_A_6
    /// branches in MM_SetStartSkill.
    /// </summary>
    float atk_A_MAXCOMBO = 6;
    int atk_JUMP_A_MAXCOMBO = 4;
    bool isCheckNextCombo_A;
    bool isCheckNextCombo_Jump;
    /// <summary>
    /// Q chain step, capped at atk_Q_MAXCOMBO (3) in setAttack_Q and set back to 0 by
    /// resetAttack_Q, which runs when step Q3 starts.
    /// </summary>
    int atk_Q_countAttack;
    int atk_Q_MAXCOMBO = 3;
    bool isCheckNextCombo_Q;

    #endregion

    #region SerializeField

    /// <summary>
    /// Instantiated three times by setAttack_J_A3_Bullet_start and thirty times by
    /// setAttack_R_Bullet_start.
    /// </summary>
    [UnityEngine.SerializeField]
    public KungfuPlayer_1023_Bullet bullet_1023_Prefab;

    #endregion

    public override void Start() {
        base.Start();
    }

    public override void Update() {
        base.Update();

        // Landing check: the fall-down effect fires only when grounded while the animator still
        // reports the jump state.
        if (controller.collisions.below)
        {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP)
            {
                if (isCheckFallFallEffect)
                {
                    isCheckFallFallEffect = false;
                    SetShowFallDownEffect();
                }
            }
        }
    }

    public override void LateUpdate() {
        base.LateUpdate();

        // Runs after base.LateUpdate each frame, so GameScreen receives this frame's moveT.x.
        GameScreen.Instance.UpdateQuangDuongDiChuyen(moveT.x);
    }

    #region virtual joystick

    /// <summary>
    /// Input is always set to -1, but in jump state only the facing flips, so the jump animation
    /// keeps playing while the air direction changes.
    /// </summary>
    public void setRunLeft() {
        // {run}_left

        UnityEngine.Debug.Log("setRunLeftsetRunLeftsetRunLeftsetRunLeft");
        input = new UnityEngine.Vector2(-1, 0);

        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
            MM_setFlipLeft();
        } else {
            MM_setRunLeft();
        }
    }

    public void setRunRight() {
        // {run}_right

        UnityEngine.Debug.Log("setRunRightsetRunRightsetRunRightsetRunRightsetRunRight");
        input = new UnityEngine.Vector2(1, 0);
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
            MM_setFlipRight();
        } else {
            MM_setRunRight();
        }
    }

    public override void MM_setHPLeft() {
        base.MM_setHPLeft();
        // The negative x scale mirrors the HP group when facing left, and the -0.24 x offset
        // shifts it by that amount against the 0 used for right.
        hpGroup.transform.localScale = new UnityEngine.Vector3(-1, 1, 1);
        hpGroup.transform.localPosition = new UnityEngine.Vector3(-0.24f, 1f, 0);
    }

    public override void MM_setHPRight() {
        base.MM_setHPLeft();
        hpGroup.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
        hpGroup.transform.localPosition = new UnityEngine.Vector3(0, 1f, 0);
    }

    //parameter
    public void setParameterRunning() {
        isRunning = true;
    }

    /// <summary>
    /// Horizontal input is kept during ATTACK_F so that releasing the run button does not cancel
    /// the dash set by setAttack_F_setSpeedX; isRunning is cleared in every case.
    /// </summary>
    public void setResetRunning() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_F) {
        } else {
            input = UnityEngine.Vector2.zero;
        }
        isRunning = false;
    }
    #endregion

    #region setWaitting

    public void setWaitting() {
        input = UnityEngine.Vector2.zero;
        isRunning = false;
        // In the air only horizontal input is cleared; the waiting animation starts only on the
        // ground.
        if (controller.collisions.below) {
            MM_setWaitting();
        }
    }

    #endregion

    #region setAttack_A

    /// <summary>
    /// From idle or run this starts ground step 1. Inside the A chain a tap moves on one step only
    /// when the last requested step has started. In jump state it starts the air chain, and in
    /// ATTACK_JUMP it adds a step with no cap. Example: count 2 and curr 2 gives 3; a second tap
    /// before SKILL_A_3 starts sees 3 against 2 and does nothing.
    /// </summary>
    public void setAttack_A() {

        //attack_a - dung yen, chay_trai, chay_phai
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
            // Zeroes input and restores moveSpeed, so the ground attack does not slide with the
            // last run input.
            resetSpeedX();

            atk_A_countAttack = 1;
            MM_setAttack_A_0();
        } else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A) {
            if (atk_A_countAttack < atk_A_MAXCOMBO) {
                if (atk_A_countAttack == curr_Attack_A) {
                    atk_A_countAttack++;
                    MM_setAttack_A(atk_A_countAttack);
                }
            }

        }
        // attack A - trên không
        else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
            atk_Jump_A_countAttack = 1;
            MM_setAttack_Jump_1(atk_Jump_A_countAttack);
        } else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_JUMP) {
            atk_Jump_A_countAttack++;
            MM_setAttack_Jump(atk_Jump_A_countAttack);
        }
    }

    //setCheckNextCombo_A,setUnCheckNextCombo_A
    public void setCheckNextCombo_A() {
        isCheckNextCombo_A = true;
        // The flag is mirrored into the animator bool isNextCombo_A. MM_SetStartSkill clears it at
        // the start of each A step.
        _animator.SetBool("isNextCombo_A", true);
    }
    public void setUnCheckNextCombo_A() {
        isCheckNextCombo_A = false;
        _animator.SetBool("isNextCombo_A", false);
    }
    public void setCheckNextCombo_Jump() {
        isCheckNextCombo_Jump = true;
        _animator.SetBool("isNextCombo_Jump", true);
    }

    public void setUnCheckNextCombo_Jump() {
        isCheckNextCombo_Jump = false;
        _animator.SetBool("isNextCombo_Jump", false);
    }
    public void resetAttack_Jump() {
        atk_Jump_A_countAttack = 0;
        MM_resetAttack_Jump();
        // Standard jump gravity, g = -(2h)/t². Example: maxJumpHeight 4 and timeToJumpApex 0.4
        // give -8/0.16 = -50.
        gravity = -(2 * maxJumpHeight) / UnityEngine.Mathf.Pow(timeToJumpApex, 2);
        setUnCheckNextCombo_Jump();
    }

    #region attack_Jump_A

    /// <summary>
    /// Divides the current gravity and zeroes vertical speed so the hero hangs in the air;
    /// horizontal speed drops to a fifth of speedRun. Because each step divides the value already
    /// set, the steps compound: from -50, A1 gives -12.5 and A2 then gives -1.25.
    /// </summary>
    public void setAttack_J_A1_start() {
        gravity = gravity / 4.0f;
        velocity.y = 0;
        moveSpeed = speedRun / 5;
    }

    public void setAttack_J_A2_start() {
        gravity = gravity / 10.0f;
        velocity.y = 0;
        moveSpeed = speedRun / 5;
    }

    /// <summary>
    /// Spawns three bullets above and behind the hero, each at z 415 and half scale. They differ
    /// only in offset, in the fifth argument (-42, -64, -76) and in the eighth (0, 0.02, 0.04).
    /// When this hero is tagged Enemy, each bullet is retagged "AttackEnemy" through
    /// Config.AddTagRecursively.
    /// </summary>
    public void setAttack_J_A3_Bullet_start() {
        #region bullet 1

        UnityEngine.Vector3 vec1 = UnityEngine.Vector3.zero;
        vec1.z = 360 + 55;
        vec1.x = gameObject.transform.position.x - 0.2f;
        vec1.y = gameObject.transform.position.y + 1.2f;

        // Spawned at the origin, then reparented under EffectTransform before localPosition is
        // set. The offsets built from world position are therefore applied in EffectTransform's
        // local space.
        KungfuPlayer_1023_Bullet bullet1 = Instantiate(bullet_1023_Prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        if (transform.tag.Equals("Enemy")) {
            Config.AddTagRecursively(bullet1.transform, "AttackEnemy", 21);
        }
        UnityEngine.Vector3 vecScaleBullet1 = new UnityEngine.Vector3(0.5f, 0.5f, 1);
        bullet1.gameObject.transform.localScale = vecScaleBullet1;

        bool isRight1 = true;
        // Direction is taken from this hero's facing. Mirrored spawns move the x offset to the other side.
        if (transform.localScale.x < 0) {
            isRight1 = false;
            vec1.x = gameObject.transform.position.x + 0.2f;
        }
        bullet1.SetInitInfoBullet(SkillType.SKILL_JUMP_A3, isRight1, 1.3f, 1.2f, 0 - 42, 0.6f, 0, 0, 0);
        bullet1.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        bullet1.gameObject.transform.localPosition = vec1;
        #endregion

        #region bullet 2
        UnityEngine.Vector3 vec2 = UnityEngine.Vector3.zero;
        vec2.z = 360 + 55;
        vec2.x = gameObject.transform.position.x - 1.4f;
        vec2.y = gameObject.transform.position.y + 2.5f;

        KungfuPlayer_1023_Bullet bullet2 = Instantiate(bullet_1023_Prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        if (transform.tag.Equals("Enemy")) {
            Config.AddTagRecursively(bullet2.transform, "AttackEnemy", 21);
        }
        UnityEngine.Vector3 vecScaleBullet2 = new UnityEngine.Vector3(0.5f, 0.5f, 1);
        bullet2.gameObject.transform.localScale = vecScaleBullet2;

        // Mirrors the offset when facing left. Example: hero at x 5 gives 3.6 facing right and 6.4
        // facing left.
        if (transform.localScale.x < 0) {
            isRight1 = false;
            vec2.x = gameObject.transform.position.x + 1.4f;
        }
        bullet2.SetInitInfoBullet(SkillType.SKILL_JUMP_A3, isRight1, 1.3f, 1.2f, 0 - 64, 0.6f, 0, 0.02f, 0);
        bullet2.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        bullet2.gameObject.transform.localPosition = vec2;
        #endregion

        #region bullet 3
        UnityEngine.Vector3 vec3 = UnityEngine.Vector3.zero;
        vec3.z = 360 + 55;
        vec3.x = gameObject.transform.position.x - 0.8f;
        vec3.y = gameObject.transform.position.y + 2f;

        KungfuPlayer_1023_Bullet bullet3 = Instantiate(bullet_1023_Prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        if (transform.tag.Equals("Enemy")) {
            Config.AddTagRecursively(bullet3.transform, "AttackEnemy", 21);
        }
        bullet3.gameObject.transform.localScale = vecScaleBullet1;

        if (transform.localScale.x < 0) {
            isRight1 = false;
            vec3.x = gameObject.transform.position.x + 0.8f;
        }
        bullet3.SetInitInfoBullet(SkillType.SKILL_JUMP_A3, isRight1, 1.3f, 1.2f, 0 - 76, 0.6f, 0, 0.04f, 0);
        bullet3.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        bullet3.gameObject.transform.localPosition = vec3;
        #endregion
    }

    public void setAttack_J_A3_start() {
        gravity = gravity / 10.0f;
        velocity.y = 0;
        moveSpeed = speedRun / 5;

    }

    /// <summary>
    /// Zero gravity and zero vertical speed hold the hero still. resetSpeedX then also zeroes input
    /// and puts moveSpeed back to speedRun.
    /// </summary>
    public void setAttack_J_A4_start() {
        gravity = 0;
        velocity.y = 0;
        moveSpeed = speedRun / 5;
        resetSpeedX();
    }

    //after setAttack_J_A4_start , 0.5f
    public void resetAttack_J_A4_start2() {
        // Restores normal gravity, then drives the hero down at -30 and dashes it forward at ten
        // times speedRun in the facing direction, taken from the sign of the x scale.
        gravity = -(2 * maxJumpHeight) / UnityEngine.Mathf.Pow(timeToJumpApex, 2);
        velocity.y = -30;
        if (transform.localScale.x > 0) {
            input = new UnityEngine.Vector2(1f, 0);
        } else {
            input = new UnityEngine.Vector2(-1f, 0);
        }
        moveSpeed = 10 * speedRun;
    }

    public void resetAttack_J_A() {
        // Restores gravity and speed but keeps input; the _SpeedX variant below also clears input.
        gravity = -(2 * maxJumpHeight) / UnityEngine.Mathf.Pow(timeToJumpApex, 2);
        moveSpeed = speedRun;
    }

    public void resetAttack_J_A_SpeedX() {
        gravity = -(2 * maxJumpHeight) / UnityEngine.Mathf.Pow(timeToJumpApex, 2);
        moveSpeed = speedRun;
        resetSpeedX();
    }

    #endregion

    #endregion

    #region setAttack_E

    /// <summary>
    /// Acts only from idle or run. It starts a forward leap at maxJumpVelocity, with the direction
    /// taken from the sign of the x scale.
    /// </summary>
    public void setAttack_E() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();

            if (transform.localScale.x > 0) {
                input = new UnityEngine.Vector2(1f, 0);
            } else {
                input = new UnityEngine.Vector2(-1f, 0);
            }
            velocity.y = maxJumpVelocity;
            MM_setAttack_E();
        }
    }

    public void setAttack_E_resetSpeedX() {
        input = UnityEngine.Vector2.zero;
        moveSpeed = speedRun;
    }
    #endregion

    #region setAttack_F

    /// <summary>
    /// Acts only from idle or run. The dash itself comes later through setAttack_F_setSpeedX, and
    /// setAttack_F_resetSpeedX ends it.
    /// </summary>
    public void setAttack_F() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();
            MM_setAttack_F();
        }
    }

    public void setAttack_F_setSpeedX() {
        if (transform.localScale.x > 0) {
            input = new UnityEngine.Vector2(1f, 0);
        } else {
            input = new UnityEngine.Vector2(-1f, 0);
        }
        // Fifteen times run speed for the dash; setResetRunning leaves this input alone while in
        // ATTACK_F.
        moveSpeed = 15 * speedRun;
    }

    public void setAttack_F_resetSpeedX() {
        input = UnityEngine.Vector2.zero;
        moveSpeed = speedRun;
    }

    #endregion

    #region setAttack_Q

    /// <summary>
    /// The counter rises to a cap of 3. Inside Q, the tap asks for the next step. From idle or run,
    /// a count that has reached 3 on the ground resets the chain and starts nothing. Example: after
    /// two Q steps the state returns to idle, the next tap makes 3 while grounded and resets to 0,
    /// and the tap after that starts step 1.
    /// </summary>
    public void setAttack_Q() {

        //attack_Q - dung yen, chay_trai, chay_phai
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
            resetSpeedX();

            if (atk_Q_countAttack < atk_Q_MAXCOMBO) {
                atk_Q_countAttack++;
            }

            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
                //trong khi tancong Q ma nhan Q
                MM_setAttack_Q(atk_Q_countAttack);

            } else {
                if ((atk_Q_countAttack == 3) && (controller.collisions.below)) {
                    resetAttack_Q();
                } else {
                    MM_setAttack_Q_1(atk_Q_countAttack);
                }
            }
        }
    }

    //setCheckNextCombo_Q,setUnCheckNextCombo_Q
    public void setCheckNextCombo_Q() {
        isCheckNextCombo_Q = true;
        // Mirrors the flag into the animator bool isNextCombo_Q; the Q1 and Q2 starts in
        // MM_SetStartSkill clear it.
        _animator.SetBool("isNextCombo_Q", true);
    }
    public void setUnCheckNextCombo_Q() {
        isCheckNextCombo_Q = false;
        _animator.SetBool("isNextCombo_Q", false);
    }

    public void resetAttack_Q() {
        atk_Q_countAttack = 0;
        MM_resetAttack_Q();
    }

    #region attack_Q

    /// <summary>
    /// Leaps forward at maxJumpVelocity; moveSpeed is left as it was.
    /// </summary>
    public void setAttack_Q2_setSpeedX() {
        if (transform.localScale.x > 0) {
            input = new UnityEngine.Vector2(1f, 0);
        } else {
            input = new UnityEngine.Vector2(-1f, 0);
        }

        velocity.y = maxJumpVelocity;
    }

    public void setAttack_Q2_resetSpeedX() {
        input = UnityEngine.Vector2.zero;
        moveSpeed = speedRun;
    }

    /// <summary>
    /// Moves forward at run speed, and a sixth of the current gravity gives a slow fall.
    /// setAttack_Q3_tiepdat_resetSpeedX restores both.
    /// </summary>
    public void setAttack_Q3_start() {
        if (transform.localScale.x > 0) {
            input = new UnityEngine.Vector2(1f, 0);
        } else {
            input = new UnityEngine.Vector2(-1f, 0);
        }
        moveSpeed = speedRun;

        gravity = gravity / 6.0f;
    }

    public void setAttack_Q3_tiepdat_resetSpeedX() {
        input = UnityEngine.Vector2.zero;
        moveSpeed = speedRun;
        gravity = -(2 * maxJumpHeight) / UnityEngine.Mathf.Pow(timeToJumpApex, 2);
    }

    #endregion

    #endregion

    #region setAttack_R

    /// <summary>
    /// Acts only from idle or run; setAttack_R_Bullet_start adds the thirty bullets.
    /// </summary>
    public void setAttack_R() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();
            MM_setAttack_R();
        }

    }

    /// <summary>
    /// Spawns 30 bullets at random offsets: x in [-2.7, 0.5] and y in [-0.1, 3] around the hero.
    /// Each bullet gets its own random timings, and bullets are retagged when this hero is an
    /// Enemy.
    /// </summary>
    public void setAttack_R_Bullet_start() {
        //--tao ra n bien theo bien z

        for (int i = 0; i < 30; i++) {
            UnityEngine.Vector3 vec = UnityEngine.Vector3.zero;
            vec.z = 360 + 55;
            float range_x_position = UnityEngine.Random.Range(-2.7f, 0.5f);
            float range_y_position = UnityEngine.Random.Range(-0.1f, 3);
            vec.x = gameObject.transform.position.x + range_x_position;
            vec.y = gameObject.transform.position.y + range_y_position;

            KungfuPlayer_1023_Bullet bulletR = Instantiate(bullet_1023_Prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            if (transform.tag.Equals("Enemy")) {
                Config.AddTagRecursively(bulletR.transform, "AttackEnemy", 21);
            }
            UnityEngine.Vector3 vecScaleBullet = new UnityEngine.Vector3(0.5f, 0.5f, 1);
            bulletR.gameObject.transform.localScale = vecScaleBullet;

            bool isRight = true;
            if (transform.localScale.x < 0) {
                isRight = false;
                // Mirrors by subtracting the offset. Example: offset -2 at x 5 gives 3 facing
                // right and 7 facing left.
                vec.x = gameObject.transform.position.x - range_x_position;
            }

            float timeShow = UnityEngine.Random.Range(0.3f, 0.5f);
            float rotateZ = UnityEngine.Random.Range(-15f, -20f);
            float timeDelayShow = UnityEngine.Random.Range(0, 0.5f);
            float timeDelayStart = UnityEngine.Random.Range(0.6f, 1.5f);
            bulletR.SetInitInfoBullet(SkillType.SKILL_R_1, isRight, 1.3f, 1.2f, rotateZ, 0.6f, timeShow, timeDelayShow, timeDelayStart);
            bulletR.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            bulletR.gameObject.transform.localPosition = vec;
        }
    }

    #endregion

    #region setAttack_W

    public void setAttack_W() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();
            MM_setAttack_W();
        }
    }

    #endregion

    #region setJump

    /// <summary>
    /// On the ground this jumps at maxJumpVelocity and refills numberOfJumpLeft. In the air it
    /// takes one jump away and adds minJumpVelocity only if some jumps remain, but the doubleJump
    /// trigger fires in every case. Example: max 2; the first air press leaves 1 and boosts, the
    /// second leaves 0 and gives no boost.
    /// </summary>
    public void setJump() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
            // Clears any doubleJump trigger still pending, so it cannot fire on a later ground
            // jump.
            _animator.ResetTrigger("doubleJump");
            if (controller.collisions.below) {
                velocity.y = maxJumpVelocity;
                numberOfJumpLeft = numberOfJumpMax;
                MM_setJump();

            }

            else {
                numberOfJumpLeft -= 1;

                if (numberOfJumpLeft > 0) {
                    velocity.y = minJumpVelocity;
                }
                _animator.SetTrigger("doubleJump");
            }
            // Jump-time skills stay disabled until MM_setParamater finds the hero grounded again.
            ButtonController.Instance.SetDisableSkill_Jumping();
        }
    }

    //setCheckNext_Jump,resetCheckNext_Jump
    public void setCheckNext_Jump() {
        isCheckNext_Jump = true;

        _animator.SetBool("isCheckNext_Jump", true);
    }
    /// <summary>
    /// Mirrored into the animator bool of the same name by the two methods around it.
    /// </summary>
    private bool isCheckNext_Jump;

    public void resetCheckNext_Jump() {
        isCheckNext_Jump = false;

        _animator.SetBool("isCheckNext_Jump", false);
    }
    #endregion

    #region setIsJump(),resetIsJump()

    public void setIsJump() {
        _animator.SetBool("isJump", true);
    }

    public void resetIsJump() {
        _animator.SetBool("isJump", false);
    }

    #endregion

    #region reset animation

    //SetResetSkill

    public void SetResetSkill(SkillType _buttonTypeSkill) {
        // Only SKILL_Q is handled. The counter is reset when the Q state is not active, so the
        // next press starts the chain at step 1.
        UnityEngine.Debug.Log("_buttonTypeSkill:" + _buttonTypeSkill);
        if (_buttonTypeSkill == SkillType.SKILL_Q) {
            if (!CheckIsSkill(_buttonTypeSkill)) {
                resetAttack_Q();
            }
        }
    }

    public bool CheckIsSkill(SkillType _typeSkill) {
        if (_typeSkill == SkillType.SKILL_Q) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
                return true;
            } else {
                return false;
            }
        }
        return false;
    }
    #endregion

    #region attack

    //SetTouchPressed_A,SetTouchRelease_A
    public void SetTouchPressed_A() {
        _animator.SetBool("isPressed_A", true);
    }
    public void SetTouchRelease_A() {
        _animator.SetBool("isPressed_A", false);
    }

    #endregion

    #region check skill is in the use

    /// <summary>
    /// Lists, for each skill, the states that return true. A and Q also accept their own attack
    /// state, and RUN also accepts jump. Any skill type not listed returns false.
    /// </summary>
    public bool CheckSkillInUse(SkillType _buttonTypeSkill) {
        if (_buttonTypeSkill == SkillType.SKILL_A) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A) {
                return true;
            } else {
                return false;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_Q) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
                return true;
            } else {
                return false;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_W) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
                return true;
            } else {
                return false;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_E) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
                return true;
            } else {
                return false;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_R) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
                return true;
            } else {
                return false;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_F) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
                return true;
            } else {
                return false;
            }
        } else if (_buttonTypeSkill == SkillType.RUN) {
            if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
                return true;
            } else {
                return false;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// The be-attack animation is set before damage is worked out. Talent percentages then reduce
    /// damage, rounding up. Example: 100 damage with 15% gives 85, and with 20.5% gives 79.5, which
    /// rounds up to 80.
    /// </summary>
    public void TakeDamge(ItemDamage _attackDamge, UnityEngine.Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject) {
        if (isGod) {
            return;
        }
        MM_setBeAttack();

        InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character_Player(_skillType, _attackDamge, GetComponent<MMDamage>().damage, _attackObject, gameObject);

        //percen depens on boss or enemy
        if (_attackObject.GetIsBoss()) {
            float percenttalentboss = mmInfoTalent.GetSub_Percent_Damage_Boss();
            _infoDamage.damage = UnityEngine.Mathf.CeilToInt(_infoDamage.damage * (1 - percenttalentboss / 100.0f));
        } else {
            //tru damge giam
            float percenttalentEnemy = mmInfoTalent.GetSub_Percent_Damage_Enemy();
            _infoDamage.damage = UnityEngine.Mathf.CeilToInt(_infoDamage.damage * (1 - percenttalentEnemy / 100.0f));
        }

        UnityEngine.Vector3 vec = UnityEngine.Vector3.zero;
        UnityEngine.Vector2 actualBoxColliderSize = UnityEngine.Vector2.zero;

        // The collider size bounds where the damage number appears. A capsule collider is checked
        // first; with neither collider the size is zero, so the number appears exactly at the
        // hero.
        if (gameObject.GetComponent<UnityEngine.CapsuleCollider2D>()) {
            actualBoxColliderSize = gameObject.GetComponent<UnityEngine.CapsuleCollider2D>().size;
        } else if (gameObject.GetComponent<UnityEngine.BoxCollider2D>()) {
            actualBoxColliderSize = gameObject.GetComponent<UnityEngine.BoxCollider2D>().size;
        }

        //HARDCODE
        vec.x = gameObject.transform.localPosition.x + UnityEngine.Random.Range(-actualBoxColliderSize.x / 4f, actualBoxColliderSize.x / 4f);
        vec.y = gameObject.transform.localPosition.y + UnityEngine.Random.Range(-actualBoxColliderSize.y / 2f, actualBoxColliderSize.y / 2f);
        // The prefab is loaded from Resources on every hit and parented under EffectTransform, so
        // vec is local to that transform.
        SubHPEffect subHpEffect = Instantiate(UnityEngine.Resources.Load("Effect/SubHPEffect_HeroHit", typeof(SubHPEffect)), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as SubHPEffect;
        subHpEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        subHpEffect.gameObject.transform.localPosition = vec;
        subHpEffect.InitSubHP(_infoDamage.damage);

        //effup
        if (GameScreen.Instance.isShowEffect_Effup_Player) {
            Effup_Effup effup = Instantiate(UnityEngine.Resources.Load("Effup_effup", typeof(Effup_Effup)), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as Effup_Effup;
            effup.InitEffup(0);
            effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            effup.gameObject.transform.localPosition = new UnityEngine.Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0);
        }

        mmHpPlayer.SubHP(_infoDamage.damage);
        int addPointAttack = mmInfoCharacter.infoCharacter.addPoint_attack;
        // The popup depends on this object's tag: Player shows a loss, any other tag shows a win.
        if (mmHpPlayer.GetHP() <= 0) {
            if (gameObject.tag.Equals("Player")) {
                GameScreen.Instance.ShowLosePopup();
            } else {
                GameScreen.Instance.ShowWinPopup();
            }
        }

        // R points are added on every hit that passes the isGod check, including the hit that
        // empties HP.
        ButtonController.Instance.AddPoint_R(addPointAttack);

        // Knockback applies only with a non-zero force and only while idle or running.
        if (_force != UnityEngine.Vector2.zero) {
            //player not beattack when attack
            if (CheckBeHitAvaiable()) {
                resetSpeedX();
                UnityEngine.Vector2 _force2 = _force;
                // Pushes away from the attacker. Example: hero at x 2, attacker at 5 and force (3,
                // 2) give (-3, 2), and the upward part also calls SetFail.
                if (transform.position.x < _attackObject.transform.position.x) {
                    _force2.x *= -1;
                }

                if (_force2.y > 0) {
                    SetFail();
                }
                MM_AddForceBeAttack(_force2);
            }
        }
    }

    /// <summary>
    /// Input opposite the facing makes the hero drift backward at run speed while the fall
    /// animation plays; ResetFail_SpeedX stops it.
    /// </summary>
    public void SetFail() {
        resetSpeedX();

        if (transform.localScale.x > 0) {
            input = new UnityEngine.Vector2(-1f, 0);
        } else {
            input = new UnityEngine.Vector2(1f, 0);
        }
        moveSpeed = speedRun;

        MM_setFail();
    }
    public void ResetFail_SpeedX() {
        resetSpeedX();
    }

    public bool CheckBeHitAvaiable() {
        if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
            return true;
        } else {
            return false;
        }
    }

    #region function override

    /// <summary>
    /// Runs after the base handler whenever a skill step starts. The A steps record curr_Attack_A,
    /// which lets setAttack_A accept the next tap. The Q3 start resets the Q counter, and the air
    /// steps lower gravity. SKILL_JUMP_A4 does not clear the air combo flag, and SKILL_JUMP_A5
    /// changes nothing.
    /// </summary>
    public override void MM_SetStartSkill(SkillType skillType) {
        base.MM_SetStartSkill(skillType);
        if (skillType == SkillType.RUN) {
            setRunState();
        }

        //attack A_normal
        else if (skillType == SkillType.SKILL_A_1) {
            curr_Attack_A = 1;
            MM_setAttack_A(curr_Attack_A);
            setUnCheckNextCombo_A();
            _animator.SetTrigger("a_role_1");
        } else if (skillType == SkillType.SKILL_A_2) {
            curr_Attack_A = 2;
            MM_setAttack_A(curr_Attack_A);
            setUnCheckNextCombo_A();
            _animator.SetTrigger("a_role_2");
        } else if (skillType == SkillType.SKILL_A_3) {
            curr_Attack_A = 3;
            MM_setAttack_A(curr_Attack_A);
            setUnCheckNextCombo_A();
            _animator.SetTrigger("a_role_3");
        } else if (skillType == SkillType.SKILL_A_4) {
            curr_Attack_A = 4;
            MM_setAttack_A(curr_Attack_A);
            setUnCheckNextCombo_A();
            _animator.SetTrigger("a_role_4");
        } else if (skillType == SkillType.SKILL_A_5) {
            curr_Attack_A = 5;
            MM_setAttack_A(curr_Attack_A);
            setUnCheckNextCombo_A();
            _animator.SetTrigger("a_role_5");
        } else if (skillType == SkillType.SKILL_A_6) {
            curr_Attack_A = 6;
            MM_setAttack_A(curr_Attack_A);
            setUnCheckNextCombo_A();
            _animator.SetTrigger("a_role_6");
        }
        //skill Q
        else if (skillType == SkillType.SKILL_Q_1) {
            setUnCheckNextCombo_Q();
        } else if (skillType == SkillType.SKILL_Q_2) {
            setUnCheckNextCombo_Q();
        } else if (skillType == SkillType.SKILL_Q_3) {
            setAttack_Q3_start();
            resetAttack_Q();
        }

        //skill A on Jump
        else if (skillType == SkillType.SKILL_JUMP_A1) {
            setAttack_J_A1_start();
            setUnCheckNextCombo_Jump();
        } else if (skillType == SkillType.SKILL_JUMP_A2) {
            setAttack_J_A2_start();
            setUnCheckNextCombo_Jump();
        } else if (skillType == SkillType.SKILL_JUMP_A3) {
            setAttack_J_A3_start();
            setUnCheckNextCombo_Jump();
        } else if (skillType == SkillType.SKILL_JUMP_A4) {
            setAttack_J_A4_start();
        } else if (skillType == SkillType.SKILL_JUMP_A5) {
        }
    }

    /// <summary>
    /// Returns every combo and jump flag to its start value and restores jump gravity through
    /// resetAttack_Jump.
    /// </summary>
    public void setIdleState() {
        input = UnityEngine.Vector2.zero;
        resetAttack_A();
        resetIsJump();
        MM_setIdleState();
        resetAttack_Jump();
    }

    public void setRunState() {
        // Only a Player-tagged object reads the run direction; any direction other than 1 or -1,
        // or any other tag, leaves input as it was.
        if (gameObject.tag.Equals("Player") && ButtonController.Instance.GetRunningDirection() == 1) {
            input = new UnityEngine.Vector2(1f, 0);
            MM_setRunRight();
        } else if (gameObject.tag.Equals("Player") && ButtonController.Instance.GetRunningDirection() == -1) {
            input = new UnityEngine.Vector2(-1f, 0);
            MM_setRunLeft();
        }
        resetAttack_A();
        resetIsJump();
        resetAttack_Jump();
        MM_setRunState();
    }

    public void resetAttack_A() {
        atk_A_countAttack = 0;
        MM_resetAttack_A();
    }

    public void resetSpeedX() {
        input = UnityEngine.Vector2.zero;
        moveSpeed = speedRun;
    }

    #endregion

    #region skill igod
    
    /// <summary>
    /// Ignored while already active. Invoke calls EndIsGod by its string name after 2 seconds, so
    /// renaming that method would leave isGod set.
    /// </summary>
    public void setIsGod () {
        if (!isGod) {
            isGod = true;
            _animator.SetTrigger("isGod");
            MM_setGetUp();
            Invoke("EndIsGod", 2f);
        }
    }
    public void EndIsGod () {
        isGod = false;
    }
    #endregion

    #region press button for control ninja and save status

    //SetTouchPressed_Q,SetTouchRelease_Q
    public void SetTouchPressed_Q() {
    }
    public void SetTouchRelease_Q() {
    }

    //SetTouchPressed_W,SetTouchRelease_W
    public void SetTouchPressed_W() {
    }
    public void SetTouchRelease_W() {
    }

    //SetTouchPressed_E,SetTouchRelease_E
    public void SetTouchPressed_E() {
    }
    public void SetTouchRelease_E() {
    }
    #endregion

    #region GameScreen's dependence
    public void SetShowJumpEffect() {
        GameScreen.Instance.SetShowJumpEffect();
    }

    /// <summary>
    /// Shows the landing effect and plays the fallDown sound; Update calls it on landing.
    /// </summary>
    public void SetShowFallDownEffect() {
        GameScreen.Instance.SetShowFallDownEffect();
        mmSoundPlayer.PlaySfxSkill(SoundSkillType.fallDown);
    }
    #endregion

    public void SetShakeCamera() {
        GameScreen.Instance.SetShakeCamera();
    }

    public void SetShakeCamera2(string _stringPreset) {
        GameScreen.Instance.SetShakeCamera2(_stringPreset);
    }

    public override void MM_setParamater() {
        base.MM_setParamater();
        // Re-enables the jump-time skills that setJump disabled, but only once grounded.
        if (controller.collisions.below) {
            ButtonController.Instance.SetEnableSkill_Jumping();
        }
    }
}

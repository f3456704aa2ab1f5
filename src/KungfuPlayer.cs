/*
 * Controls one playable fighter. Input methods set the movement vector and choose animator states.
 * Attack methods allow each skill only in certain animtorState values and count combo steps.
 * Animation-event callbacks open combo windows and trigger effects and sounds. Incoming damage is
 * reduced by talent percentages, shown as a floating number, subtracted from HP and may knock the
 * character back. The methods share input, moveSpeed, velocity, animtorState and the private
 * per-skill counters. In this class the Q and E counters return to zero only through resetAttack_Q
 * and resetAttack_E.
 */
using UnityEngine;
using static MMPlayer_Animation;

public class KungfuPlayer : MMPlayer, ICanTakeDamage, IPlayerController {
    
    /// <summary>
    /// While true, TakeDamge returns at once, so there is no damage, hit effect or knockback.
    /// setIsGod sets it and EndIsGod clears it two seconds later.
    /// </summary>
    public bool isGod;
    /// <summary>
    /// SetCheckFallDownEffect sets this flag. Update clears it on the first frame the character is
    /// grounded while still in the jump state, so the fall-down effect plays once per landing. A
    /// jump attack clears it early, so no landing effect follows a jump attack.
    /// </summary>
    bool isCheckFallFallEffect;
    private float atk_A_lastTime;
    private float atk_A_TimeTapInterval = 0.4f;
    /// <summary>
    /// Upper bound for atk_A_countAttack. setAttack_A never raises the count past 6, which matches
    /// the six A step skill types handled in MM_SetStartSkill.
    /// </summary>
    private float atk_A_MAXCOMBO = 6;
    /// <summary>
    /// Number of A steps requested in the current chain. It is compared with curr_Attack_A so that
    /// a tap only advances the chain after the previous step's animation has started.
    /// </summary>
    private int atk_A_countAttack;
    
    /// <summary>
    /// Q presses counted since the last resetAttack_Q, capped at atk_Q_MAXCOMBO. Presses at the cap
    /// keep requesting step 3.
    /// </summary>
    private int atk_Q_countAttack = 0;
    private int atk_Q_MAXCOMBO = 3;
    public T_1002_Q3 t_1002_q3Effect_Prefab;

    /// <summary>
    /// E presses counted since the last resetAttack_E, capped at atk_E_MAXCOMBO, which is 2.
    /// </summary>
    private int atk_E_countAttack = 0;
    private int atk_E_MAXCOMBO = 2;
    
    /// <summary>
    /// A step whose animation has most recently started, from 1 to 6. MM_SetStartSkill sets it and
    /// setAttack_A reads it.
    /// </summary>
    int curr_Attack_A = 0;

    /// <summary>
    /// Each isCheckCombo flag is opened by its SetCheckCombo method and closed by its
    /// ResetCheckCombo method. While a flag is open, pressing A in the matching W, E or Q attack
    /// state sets an animator bool that chains into an A attack.
    /// </summary>
    bool isCheckCombo_WA = false;
    bool isCheckCombo_E2A = false;
    bool isCheckCombo_QA = false;
    /// <summary>
    /// Counts calls to PlaySoundMove so the two move sounds alternate.
    /// </summary>
    int indexSoundMove;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        // Landing test: the character is grounded, the jump animation is still active, and a fall
        // effect was requested.
        if (controller.collisions.below 
            && animtorState == Player_Animator.ANIMATOR_JUMP
            && isCheckFallFallEffect) 
        {
            isCheckFallFallEffect = false;
            SetShowFallDownEffect();
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        // Runs after the base late update, so GameScreen receives moveT.x as the base class left
        // it this frame.
        GameScreen.Instance.UpdateQuangDuongDiChuyen(moveT.x);
    }

    public void setRunLeft() {
        
        // Input is set before the state check, so horizontal movement still applies mid-air even
        // though only the facing flips there.
        input = new Vector2(-1, 0);
        
        if (animtorState == Player_Animator.ANIMATOR_JUMP) {
            MM_setFlipLeft();
            return;
        }
        MM_setRunLeft();
    }

    public void setRunRight() {
        input = new Vector2(1, 0);

        if (animtorState == Player_Animator.ANIMATOR_JUMP) {
            MM_setFlipRight();
            return;
        }
        MM_setRunRight();
    }

    public void setParameterRunning() {
        isRunning = true;
    }

    public void setWaitting() {
        input = Vector2.zero;

        isRunning = false;

        // Only a grounded character switches to the waiting animation. In the air, horizontal
        // input stops but the jump animation continues.
        if (controller.collisions.below) {
            MM_setWaitting();
        }
    }

    public override void MM_setHPLeft()
    {
        base.MM_setHPLeft();
        // When facing left, the HP group is mirrored with x scale -1 and shifted 0.24 left.
        // MM_setHPRight restores scale 1 and offset 0.
        hpGroup.transform.localScale = new Vector3(-1, 1, 1);
        hpGroup.transform.localPosition = new Vector3(-0.24f, 1, 0);
    }

    public override void MM_setHPRight()
    {
        base.MM_setHPLeft();
        hpGroup.transform.localScale = new Vector3(1, 1, 1);
        hpGroup.transform.localPosition = new Vector3(0, 1, 0);
    }

    public void setResetRunning() {

        // During the F attack only the running flag is cleared. setAttack_F set input toward the
        // facing side for the dash, and zeroing it here would remove that horizontal input.
        if (animtorState == Player_Animator.ANIMATOR_ATTACK_F) {
            isRunning = false;
            return;
        }
        input = Vector2.zero;
        isRunning = false;
    }

    public void setIdleState() {
        input = Vector2.zero;
        // Returning to idle drops any unfinished A chain, so the next A press starts again at step
        // 1.
        resetAttack_A();
        MM_setIdleState();
    }

    public void setRunState() {

        // Only an object tagged "Player" takes its direction from ButtonController. Other objects,
        // or a direction other than 1 or -1, keep their current input and facing.
        if (gameObject.tag.Equals("Player") && ButtonController.Instance.GetRunningDirection() == 1) {
            input = new Vector2(1, 0);
            MM_setRunRight();
        } else if (gameObject.tag.Equals("Player") && ButtonController.Instance.GetRunningDirection() == -1) {
            input = new Vector2(-1, 0);
            MM_setRunLeft();
        }
        resetAttack_A();
        MM_setRunState();
    }

    public void setAttack_A() {
        // From idle or run, an A press starts the chain at step 1. While in ATTACK_A, a tap
        // advances only if atk_A_countAttack equals curr_Attack_A. For example, with count 2 and
        // curr 1 the tap is ignored. Once MM_SetStartSkill sets curr to 2, the next tap raises the
        // count to 3. Taps after step 6 are ignored.
        if ( animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();
            atk_A_countAttack = 1;
            atk_A_lastTime = Time.time;
            MM_setAttack_A_0();
        } else if (animtorState == Player_Animator.ANIMATOR_ATTACK_A) {
            if (atk_A_countAttack < atk_A_MAXCOMBO
                && atk_A_countAttack == curr_Attack_A)
            {
                atk_A_countAttack++;
                MM_setAttack_A(atk_A_countAttack);
            }
        } else if (animtorState == Player_Animator.ANIMATOR_JUMP) {
            // A jump attack cancels the pending landing effect and stops horizontal motion before
            // the attack animation.
            isCheckFallFallEffect = false;
            resetSpeedX();
            MM_setAttackJump();
        } else if (animtorState == Player_Animator.ANIMATOR_ATTACK_W && isCheckCombo_WA) {
            _animator.SetBool("isCombo_WA", true);
        } else if (animtorState == Player_Animator.ANIMATOR_ATTACK_E && isCheckCombo_E2A) {
            _animator.SetBool("isCombo_E2A", true);
        } else if (animtorState == Player_Animator.ANIMATOR_ATTACK_Q && isCheckCombo_QA) {
            // Chaining from Q sets the A chain straight to step 4 instead of step 1.
            _animator.SetBool("isCombo_QA", true);
            atk_A_countAttack = 4;
            MM_setAttack_A(atk_A_countAttack);
        }
    }

    public void resetAttack_A() {
        atk_A_countAttack = 0;
        MM_resetAttack_A();
    }

    public void setAttack_Q() {

        // Q can start from idle or run and can repeat during Q itself. The first press from idle
        // or run uses MM_setAttack_Q_1; later presses use MM_setAttack_Q. Successive counts are 1,
        // 2, 3, then stay at 3.
        if (animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN
            || animtorState == Player_Animator.ANIMATOR_ATTACK_Q) {
            resetSpeedX();

            if (atk_Q_countAttack < atk_Q_MAXCOMBO) {
                atk_Q_countAttack++;
            }

            if (animtorState == Player_Animator.ANIMATOR_ATTACK_Q) {
                MM_setAttack_Q(atk_Q_countAttack);
            } else {
                MM_setAttack_Q_1(atk_Q_countAttack);
            }
        }
    }

    public void resetAttack_Q() {
        atk_Q_countAttack = 0;
        MM_resetAttack_Q();
    }

    public void AddQ3Effect() {
        float _x = 0;
        // A positive localScale.x is treated as facing right, so the effect spawns 1.7 units ahead
        // on the facing side and 1.68 units below the character.
        if (this.gameObject.transform.localScale.x > 0) {
            _x = this.gameObject.transform.position.x + 1.7f;
        } else {
            _x = this.gameObject.transform.position.x - 1.7f;
        }
        T_1002_Q3 t_1002_Q3 = (T_1002_Q3)Instantiate(t_1002_q3Effect_Prefab, new Vector3(_x, this.gameObject.transform.position.y - 1.68f, 0), Quaternion.identity);
        t_1002_Q3.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        // After parenting to EffectTransform, the world x and y computed above are reused as local
        // coordinates inside that parent.
        t_1002_Q3.gameObject.transform.localPosition = new Vector3(_x, this.gameObject.transform.position.y - 1.68f, 0);
    }

    public void setAttack_W() {
        if (animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN) {

            resetSpeedX();
            MM_setAttack_W();
        }
    }

    public void resetAttack_W() {
        MM_resetAttack_W();
    }

    public void setAttack_E() {
        // Same gating and counting as Q, but with two steps. The count goes 1, 2, then stays at 2
        // until resetAttack_E.
        if (animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN
            || animtorState == Player_Animator.ANIMATOR_ATTACK_E) {
            resetSpeedX();

            if (atk_E_countAttack < atk_E_MAXCOMBO) {
                atk_E_countAttack++;
            }

            if (animtorState == Player_Animator.ANIMATOR_ATTACK_E) {
                MM_setAttack_E(atk_E_countAttack);
            } else {
                MM_setAttack_E_1(atk_E_countAttack);
            }
        }
    }

    public void resetAttack_E() {
        atk_E_countAttack = 0;
        MM_resetAttack_E();
    }

    public void setE_2_Check() {
        // Halves horizontal speed to speedRun / 2. resetSpeedX or setAttack_B_ResetSpeedX sets it
        // back to speedRun.
        this.moveSpeed = this.speedRun / 2f;
    }

    public void setAttack_R() {
        if (animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();

            MM_setAttack_R();
        }
    }
    
    public void setAttack_F() {
        // The F dash first calls resetSpeedX. It then overrides input toward the facing side,
        // launches upward with maxJumpVelocity, and switches moveSpeed to speedFlash.
        if (animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN) {
            resetSpeedX();
            if (this.transform.localScale.x > 0)
            {
                input = new Vector2(1, 0);
            }
            else
            {
                input = new Vector2(-1, 0);
            }
            velocity.y = maxJumpVelocity;
            moveSpeed = speedFlash;
            MM_setAttack_F();
        }
    }

    public void setAttack_B_ResetSpeedX() {
        
        input = Vector2.zero;
        moveSpeed = speedRun;
    }

    /// <summary>
    /// Called before most attacks, so the character stops horizontally and later movement uses run
    /// speed instead of a dash or halved speed.
    /// </summary>
    public void resetSpeedX() {
        input = Vector2.zero;
        moveSpeed = speedRun;
    }

    public float getSpeedX() {
        return velocity.x;
    }

    public void setJump() {
        // On the ground, a jump uses full velocity and refills numberOfJumpLeft. In the air, each
        // press decrements the counter first. With a max of 2, the ground jump sets 2, the first
        // air press leaves 1 and boosts with minJumpVelocity, and the next leaves 0 with no boost.
        // MM_setJump and the skill disable still run without a boost.
        if (animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN
            || animtorState == Player_Animator.ANIMATOR_JUMP) {
            if (controller.collisions.below) {
                velocity.y = maxJumpVelocity;
                numberOfJumpLeft = numberOfJumpMax;
            } else {
                Debug.Log("setJumpsetJumpsetJump:" + numberOfJumpLeft);
                numberOfJumpLeft--;
                if (numberOfJumpLeft > 0) {
                    velocity.y = minJumpVelocity;
                }
            }
            //set jump
            MM_setJump();
            // Jump-restricted skills stay disabled until MM_setParamater sees the character
            // grounded again.
            ButtonController.Instance.SetDisableSkill_Jumping();
        }
    }

    public void SetCheckFallDownEffect() {
        isCheckFallFallEffect = true;
    }

    /// <summary>
    /// Called when a skill ends. Ending Q3 or E2 clears its counter if the button is no longer
    /// active. Ending A calls MM_resetMovingBoy. Every other type listed here returns without
    /// change.
    /// </summary>
    public void checkFinishedSkill(SkillType _typeSkill) {
        if (_typeSkill == SkillType.SKILL_1002_Q_1) {
            return;
        }

        if (_typeSkill == SkillType.SKILL_1002_Q_2) {
            return;
        }

        if (_typeSkill == SkillType.SKILL_1002_Q_3) {
            if(!ButtonController.Instance.GetActiveSkill(_typeSkill)
                && atk_Q_countAttack<=3)
            {
                resetAttack_Q();

                return;
            }
        }

        if (_typeSkill == SkillType.SKILL_W) {
            return;
        }
        if (_typeSkill == SkillType.SKILL_1002_E_1) {
            return;
        }

        if (_typeSkill == SkillType.SKILL_1002_E_2) {
            if (!ButtonController.Instance.GetActiveSkill(_typeSkill)
                    && atk_E_countAttack <= 2) {
                resetAttack_E();
                return;
            }
        }

        if (_typeSkill == SkillType.SKILL_A) {
            MM_resetMovingBoy();
        }
    }

    /// <summary>
    /// Resets the Q or E counter only if the character has already left that attack state. A
    /// release during the animation keeps the chain alive.
    /// </summary>
    public void SetResetSkill(SkillType _typeSkill) {

        if (_typeSkill == SkillType.SKILL_Q) 
        {
            if (!CheckIsSkill(_typeSkill))
            {
                resetAttack_Q();
            }
            return;
        }

        if (_typeSkill == SkillType.SKILL_E) {
            if (!CheckIsSkill(_typeSkill)) 
            {
                resetAttack_E();
            }
            return;
        }
    }

    /// <summary>
    /// Returns true when the current animator state is one listed for the given button. RUN is also
    /// allowed mid-jump, and any other button type returns false.
    /// </summary>
    public bool CheckSkillInUse(SkillType _buttonTypeSkill) {
        if (_buttonTypeSkill == SkillType.SKILL_A) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN
                || animtorState == Player_Animator.ANIMATOR_ATTACK_A) {
                return true;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_Q) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN
                || animtorState == Player_Animator.ANIMATOR_ATTACK_Q) {
                return true;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_W) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN) {
                return true;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_E) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN
                || animtorState == Player_Animator.ANIMATOR_ATTACK_E) {
                return true;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_R) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN) {
                return true;
            }
        } else if (_buttonTypeSkill == SkillType.SKILL_F) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN) {
                return true;
            }
        } else if (_buttonTypeSkill == SkillType.RUN) {
            if (animtorState == Player_Animator.ANIMATOR_IDLE
                || animtorState == Player_Animator.ANIMATOR_RUN
                || animtorState == Player_Animator.ANIMATOR_JUMP) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only while the animator is in the Q or E attack state for the matching type. Every
    /// other type returns false.
    /// </summary>
    public bool CheckIsSkill(SkillType _typeSkill) {
        if (_typeSkill == SkillType.SKILL_Q) {
            if (animtorState == Player_Animator.ANIMATOR_ATTACK_Q) {
                return true;
            }
        } else if (_typeSkill == SkillType.SKILL_E) {
            if (animtorState == Player_Animator.ANIMATOR_ATTACK_E) {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// States in which a hit may cause a knockback reaction. In other attack states, damage still
    /// applies but the character is not pushed.
    /// </summary>
    public bool CheckBeHitAvaiable() {
        if(animtorState == Player_Animator.ANIMATOR_IDLE
            || animtorState == Player_Animator.ANIMATOR_RUN
            || animtorState == Player_Animator.ANIMATOR_JUMP
            || animtorState == Player_Animator.ANIMATOR_ATTACK_A) {
            return true;
        }
        return false;
    }

    public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject) {
        if (isGod) return;
        // The be-attack animation is set before damage is computed, on every hit that passes the
        // isGod check.
        MM_setBeAttack();
        InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character_Player(_skillType, _attackDamge, this.GetComponent<MMDamage>().damage, _attackObject, this.gameObject);

        //check Giam sat thuong cho talent
        if (_attackObject.GetIsBoss()) {
            float _talentSub_Boss = this.mmInfoTalent.GetSub_Percent_Damage_Boss();
            // Talent percentage reduction, rounded up. For example, 57 damage with a 10 percent
            // talent gives 57 × 0.9 = 51.3, which becomes 52.
            _infoDamage.damage = Mathf.CeilToInt(_infoDamage.damage * (1 - _talentSub_Boss / 100));
        } else {
            float _talentSub_Enermy = this.mmInfoTalent.GetSub_Percent_Damage_Enemy();
            _infoDamage.damage = Mathf.CeilToInt(_infoDamage.damage * (1 - _talentSub_Enermy / 100));
        }

        Vector3 effectPos = Vector3.zero;
        Vector2 colliderSize = Vector2.zero;
        // Hit number placement uses the capsule size if there is one, otherwise the box size. With
        // neither, the size stays zero and the number appears at the character's position.
        if (this.gameObject.GetComponent<CapsuleCollider2D>()) {
            colliderSize = this.gameObject.GetComponent<CapsuleCollider2D>().size;
        } else if (this.gameObject.GetComponent<BoxCollider2D>()) {
            colliderSize = this.gameObject.GetComponent<BoxCollider2D>().size;
        }

        // The number is scattered within a quarter of the collider width and half its height
        // around the character.
        effectPos.x = this.gameObject.transform.localPosition.x + Random.Range(-colliderSize.x / 4, colliderSize.x / 4);
        effectPos.y = this.gameObject.transform.localPosition.y + Random.Range(-colliderSize.y / 2, colliderSize.y / 2);

        //show effect SubHp
        SubHPEffect _subHPeffect = null;
        _subHPeffect = (SubHPEffect)Instantiate(Resources.Load("Effect/SubHPEffect_HeroHit", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
        _subHPeffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        _subHPeffect.gameObject.transform.localPosition = effectPos;
        _subHPeffect.InitSubHP(_infoDamage.damage);

        if (GameScreen.Instance.isShowEffect_Effup_Player) {
            Effup_Effup _effup = null;

            _effup = (Effup_Effup)Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity);
            _effup.InitEffup(0);
            _effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            _effup.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, 0);
        }

        // HP is reduced by the final, talent-reduced damage.
        this.mmHpPlayer.SubHP(_infoDamage.damage);
        // Points are read before the HP check and added to R after it, so they are granted even on
        // a lethal hit.
        int _addPoint_R = this.mmInfoCharacter.infoCharacter.addPoint_attack;

        if (this.mmHpPlayer.GetHP() <= 0) {
            // The tag decides the outcome: a defeated "Player" shows the lose popup, and any other
            // object shows the win popup.
            if (this.gameObject.tag.Equals("Player")) {
                GameScreen.Instance.ShowLosePopup();
            } else {
                GameScreen.Instance.ShowWinPopup();
            }
        }

        ButtonController.Instance.AddPoint_R(_addPoint_R);

        if (_force != Vector2.zero && CheckBeHitAvaiable()) {
            resetSpeedX();
            Vector2 _realForce = _force;

            // Positive x pushes right in Unity, so the x is flipped when the attacker is to the
            // right, making the push point away from the attacker.
            if (this.transform.position.x < _attackObject.transform.position.x) {
                _realForce.x *= -1;
            }
            
            // An upward push plays the fall animation. Otherwise beHit toggles between 0 and 1 on
            // each hit before MM_setBeHit.
            if (_realForce.y > 0) {
                MM_setFail();
            } else {
                if (beHit == 0) {
                    beHit = 1;
                } else if (beHit == 1) {
                    beHit = 0;
                }
                MM_setBeHit();
            }

            MM_AddForceBeAttack(_realForce);
        }
    }

    #region Override method for sepecific character
    public override void MM_setParamater()
    {
        base.MM_setParamater();

        // Skills disabled by setJump are re-enabled once the character is grounded.
        if (controller.collisions.below)
        {
            ButtonController.Instance.SetEnableSkill_Jumping();
        }
    }

    /// <summary>
    /// Called when a skill's animation starts. For A steps it records the step in curr_Attack_A,
    /// which lets setAttack_A accept the next tap.
    /// </summary>
    public override void MM_SetStartSkill(SkillType skillType)
    {
        base.MM_SetStartSkill(skillType);
        if (skillType == SkillType.RUN)
        {
            setRunState();
        } else if(skillType == SkillType.SKILL_1002_A_1) { 
            curr_Attack_A = 1;
            MM_setAttack_A(curr_Attack_A);
        } else if(skillType == SkillType.SKILL_1002_A_2) { 
            curr_Attack_A = 2;
            MM_setAttack_A(curr_Attack_A);
        } else if(skillType == SkillType.SKILL_1002_A_3) {
            curr_Attack_A = 3;
            MM_setAttack_A(curr_Attack_A);
        } else if(skillType == SkillType.SKILL_1002_A_4) { 
            curr_Attack_A = 4;
            MM_setAttack_A(curr_Attack_A);
        } else if(skillType == SkillType.SKILL_1002_A_5) {
            curr_Attack_A = 5;
            MM_setAttack_A(curr_Attack_A);
        } else if(skillType == SkillType.SKILL_1002_A_6) {
            curr_Attack_A = 6;
            MM_setAttack_A(curr_Attack_A);
        } else if(skillType == SkillType.SKILL_1002_JUMP_A) {
            // Jump attack downward speed uses a ray of up to 5 units cast down from the bottom
            // corner on the facing side. With hit distance 2 and gravity -50: 0.5 × -50 × 0.33 ×
            // 0.33 = -2.7225, so speed is 4.7225 and velocity.y becomes -4.7225. If the ray
            // misses, distance is 0.
            animtorState = Player_Animator.ANIMATOR_ATTACK_JUMP;
            float faceDir = controller.collisions.faceDir;
            Vector2 raycastOrigion = (faceDir == -1) ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight;
            RaycastHit2D hit = Physics2D.Raycast(raycastOrigion, Vector2.down, 5f, controller.collisionMask);
            float _speedY = hit.distance - 0.5f * gravity * 0.33f * 0.33f;
            velocity.y = -_speedY;
        } else if (skillType == SkillType.SKILL_1002_Q_3) {
            // Starting Q3 or E2 clears its counter, so the next press after the finisher begins a
            // new chain.
            resetAttack_Q();
        } else if (skillType == SkillType.SKILL_1002_E_2) {
            resetAttack_E();
        }
    }
    #endregion


    #region Load parameter for animator
    public void SetShakeCamera() {
        GameScreen.Instance.SetShakeCamera();
    }

    public void SetShakeCamera2(string _stringPreset) {
        GameScreen.Instance.SetShakeCamera2(_stringPreset);
    }

    public void setIsGod() {
        // The guard stops a second call from restarting the trigger or scheduling another EndIsGod
        // while invulnerable.
        if (!isGod) {
            isGod = true;
            _animator.SetTrigger("isGod");
            MM_setGetUp();

            // Invulnerability ends by a timed Invoke by method name. Renaming EndIsGod would break
            // this call.
            Invoke("EndIsGod", 2.0f);
        }
    }

    public void EndIsGod() {
        isGod = false;
    }

    public void SetTouchPressed_A() {
        _animator.SetBool("isPressed_A", true);
    }

    public void SetTouchRelease_A() {
        _animator.SetBool("isPressed_A", false);
    }

    public void SetCheckCombo_WA() {
        isCheckCombo_WA = true;
    }

    public void ResetCheckCombo_WA() {
        isCheckCombo_WA = false;
        _animator.SetBool("isCombo_WA", false);
    }

    public void SetCheckCombo_E2A() {
        isCheckCombo_E2A = true;
    }

    public void ResetCheckCombo_E2A() {
        isCheckCombo_E2A = false;
        _animator.SetBool("isCombo_E2A", false);
    }

    public void SetCheckCombo_QA() {
        isCheckCombo_QA = true;
    }

    public void ResetCheckCombo_QA() {
        isCheckCombo_QA = false;
        _animator.SetBool("isCombo_QA", false);
    }

    public void SetShowJumpEffect() {
        GameScreen.Instance.SetShowJumpEffect();
    }

    public void SetShowFallDownEffect() {
        GameScreen.Instance.SetShowFallDownEffect();
        mmSoundPlayer.PlaySfxSkill(SoundSkillType.fallDown);
    }

    public void PlaySoundMove() {
        // Even counts play move and odd counts play move1, so successive footsteps alternate.
        if (indexSoundMove % 2 == 0) {
            mmSoundPlayer.PlaySfxSkill(SoundSkillType.move);
        } else {
            mmSoundPlayer.PlaySfxSkill(SoundSkillType.move1);
        }

        indexSoundMove++;
    }
    #endregion


    #region new button Q, A, E 
    public void SetTouchPressed_Q() {
        
    }

    public void SetTouchRelease_Q() {
        
    }

    public void SetTouchPressed_W() {
        
    }

    public void SetTouchRelease_W() {
        
    }

    public void SetTouchPressed_E() {
        
    }

    public void SetTouchRelease_E() {
        
    }
    #endregion
}

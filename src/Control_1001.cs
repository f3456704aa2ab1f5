/*
 * Drives one player character on top of MMPlayer by turning button calls into movement input,
 * animator states and combo counters for the A, Q, W, E, R and F attacks and for jumping. It also
 * applies incoming damage after talent reductions, spawns hit effects and shakes the camera.
 * setAttack_* calls raise per-attack counters. MM_SetStartSkill, the Landing methods and the
 * combo-window setters, none of which this class calls itself, report progress back and clear the
 * counters and the inAir hover flag. Shake state is shared by Update and the two SetShakeCamera
 * methods.
 */
using System;


using UnityEngine;

public class Control_1001 : MMPlayer, ICanTakeDamage, IPlayerController {
  /// <summary>
  /// When true, TakeDamge returns before any damage, effect or knockback. setIsGod sets it for two
  /// seconds.
  /// </summary>
  public bool isGod;

  /// <summary>
  /// Radius of the random shake offset. Both SetShakeCamera methods overwrite it, so this default
  /// only holds until the first shake.
  /// </summary>
  public float shakeAmount = 0.25f;
  /// <summary>
  /// Update subtracts deltaTime times this from shakeDuration, so a 0.18 shake lasts about 0.12 s
  /// and a 0.35 shake about 0.23 s.
  /// </summary>
  public float decreaseFactor = 1.5f;

  /// <summary>
  /// Armed by SetCheckFallDownEffect. Update consumes it on the first grounded frame in the jump
  /// state, so the fall-down effect fires once per arm. A jump attack disarms it.
  /// </summary>
  private bool isCheckFallFallEffect = false;

  /// <summary>
  /// While true, Update zeroes vertical velocity every frame, so the character hangs in place. It
  /// is cleared by the Landing methods and by resetAttack_W.
  /// </summary>
  public bool inAir = false;

  /// <summary>
  /// Parent of the MainCamera object, found in Start. The shake moves this parent's local position.
  /// </summary>
  public Transform camTransform;
  private Vector3 originalPos;
  public float shakeDuration = 0f;

  // Data Attack
  private float atk_A_TimeTapInterval = 0.4f;
  private float atk_A_lastTime;
  /// <summary>
  /// A-combo step cap. setAttack_A stops advancing once atk_A_countAttack reaches it.
  /// </summary>
  private int atk_A_MAXCOMBO = 6;
  private int atk_A_countAttack = 0;

  /// <summary>
  /// Q counter cap. A tap at the cap resends the same step instead of going past it.
  /// </summary>
  private int atk_Q_MAXCOMBO = 3;
  private int atk_Q_countAttack = 0;
  public T_1002_Q3 t_1002_q3Effect_Prefab;

  private int atk_W_MAXCOMBO = 2;
  private int atk_W_countAttack = 0;

  private int atk_E_MAXCOMBO = 5;
  private int atk_E_countAttack = 0;

  // Animation_AttackA_Combo
  private int curr_Attack_A = 0;

  // Combo_2A 
  private bool isCheckCombo_WA = false;
  /// <summary>
  /// These flags, like isCheckCombo_WA, mark the window in which an A tap during W, E or Q sets the
  /// matching animator combo bool. The SetCheckCombo_* and ResetCheckCombo_* methods open and close
  /// the windows.
  /// </summary>
  private bool isCheckCombo_E2A = false;
  private bool isCheckCombo_QA = false;

  public override void Start() {
    base.Start();
    // FindGameObjectWithTag returns null when no object carries the tag, and reading .transform
    // then throws.
    camTransform = GameObject.FindGameObjectWithTag("MainCamera").transform.parent;
  }


  // Update is called once per frame
  public override void Update() {
    base.Update();

    // The isCheckFallFallEffect test makes the fall effect play once per arming, not on every
    // grounded frame.
    if (controller.collisions.below && animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP && isCheckFallFallEffect) {
      // jump end here
      isCheckFallFallEffect = false;
      SetShowFallDownEffect();
    }

    if (inAir) {
      // Set after base.Update, so the zero is what the next frame's movement starts from.
      velocity.y = 0;
    }

    // Shake offsets from originalPos, and that is only set in SetShakeCamera and SetShakeCamera2
    // when no shake is running. Until one of them runs, the else branch pins the camera parent to
    // the zero vector, or to wherever the last shake started.
    if (shakeDuration > 0) {
      camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
      // For example, shakeDuration 0.18 with decreaseFactor 1.5 at 60 fps loses 0.025 a frame and
      // ends after about 8 frames.
      shakeDuration -= Time.deltaTime * decreaseFactor;
    }
    else {
      // Clamping to zero keeps the "shakeDuration <= 0" test in the shake setters true once a
      // shake has finished.
      shakeDuration = 0f;
      camTransform.localPosition = originalPos;
    }
  }

  public override void LateUpdate() {
    base.LateUpdate();
    // Passes the base class's moveT.x to the game screen each frame, after all Update calls.
    GameScreen.Instance.UpdateQuangDuongDiChuyen(moveT.x);
  }

  /// <summary>
  /// Input is set even mid-jump, so air control works. Only the animation differs: a flip while
  /// jumping, a run start otherwise.
  /// </summary>
  public void setRunLeft() {
    input = new Vector2(-1f, 0);
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP)
      MM_setFlipLeft();
    else
      MM_setRunLeft();

  }
  public void setRunRight() {
    input = new Vector2(1f, 0f);
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP)
      MM_setFlipRight();
    else
      MM_setRunRight();
  }
  public void setParameterRunning() {
    isRunning = true;
  }
  /// <summary>
  /// Input and the running flag are always cleared, but the waiting animation starts only when
  /// grounded, so an airborne jump animation is not cut off.
  /// </summary>
  public void setWaitting() {
    input = new Vector2(0f, 0f);
    isRunning = false;
    if (controller.collisions.below) {
      MM_setWaitting();
    }
  }

  /// <summary>
  /// A negative x scale mirrors the HP group for left facing. The -0.24 x offset re-centres it
  /// after mirroring.
  /// </summary>
  public override void MM_setHPLeft() {
    base.MM_setHPLeft();
    hpGroup.transform.localScale = new Vector3(-1, 1, 1);
    hpGroup.transform.localPosition = new Vector3(-0.24f, 1, 0);
  }

  /// <summary>
  /// Restores the unmirrored scale and zero x offset that MM_setHPLeft changed.
  /// </summary>
  public override void MM_setHPRight() {
    base.MM_setHPLeft();
    hpGroup.transform.localScale = new Vector3(1, 1, 1);
    hpGroup.transform.localPosition = new Vector3(0, 1, 0);
  }
  /// <summary>
  /// During the F attack, input is kept because setAttack_F set a forward dash direction that
  /// releasing the run button must not cancel.
  /// </summary>
  public void setResetRunning() {
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_F) {

    }
    else {
      input = new Vector2(0f, 0f);
    }

    isRunning = false;
  }

  public void setIdleState() {
    input = new Vector2(0f, 0f);
    resetAttack_A();
    MM_setIdleState();
  }

  public void setRunState() {
    // Input and facing change only for the object tagged Player. For any other object, input is
    // left as it was before the run state starts.
    if (gameObject.tag.Equals("Player") && ButtonController.Instance.GetRunningDirection() == 1) {
      input = new Vector2(1f, 0f);
      MM_setRunRight();
    }
    else if (gameObject.tag.Equals("Player") && ButtonController.Instance.GetRunningDirection() == -1) {
      input = new Vector2(-1f, 0f);
      MM_setRunLeft();
    }
    resetAttack_A();
    MM_setRunState();
  }

  /// <summary>
  /// From idle or run this starts the A combo at step 1. Inside ATTACK_A, a tap advances only when
  /// atk_A_countAttack equals curr_Attack_A, which MM_SetStartSkill sets when a step's SKILL_A_n
  /// starts. So extra taps before the queued step begins are dropped. Example: count 2 and curr 1
  /// means a tap is ignored. After SKILL_A_2 sets curr to 2, the next tap makes it 3.
  /// </summary>
  public void setAttack_A() {
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
      resetSpeedX();
      atk_A_countAttack = 1;
      atk_A_lastTime = Time.time;
      MM_setAttack_A_0();
    }
    else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A) {
      if (atk_A_countAttack < atk_A_MAXCOMBO) {
        if ((atk_A_countAttack == curr_Attack_A)) {
          atk_A_countAttack += 1;
          MM_setAttack_A(atk_A_countAttack);
        }
      }
    }
    else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
      isCheckFallFallEffect = false;
      resetSpeedX();
      MM_setAttackJump();
    }
    else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W && isCheckCombo_WA) {
      _animator.SetBool("isCombo_WA", true);
    }
    else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E && isCheckCombo_E2A) {
      _animator.SetBool("isCombo_E2A", true);
    }
    else if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q && isCheckCombo_QA) {
      _animator.SetBool("isCombo_QA", true);
      atk_A_countAttack = 4;
      MM_setAttack_A(atk_A_countAttack);
    }
  }
  /// <summary>
  /// Used by setIdleState and setRunState, so leaving an attack through idle or run always restarts
  /// the A combo at zero.
  /// </summary>
  public void resetAttack_A() {
    atk_A_countAttack = 0;
    MM_resetAttack_A();

  }

  /// <summary>
  /// Its parity chooses which of two move sounds PlaySoundMove plays.
  /// </summary>
  private int indexSoundMove = 0;

  public void setAttack_Q() {
    // The counter is not cleared when starting from idle or run. It relies on a previous
    // resetAttack_Q having run. Example: 0 from idle gives 1 and MM_setAttack_Q_1(1), taps in Q
    // give 2 and then 3, and further taps keep resending 3.
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
      resetSpeedX();
      if (atk_Q_countAttack < atk_Q_MAXCOMBO) {
        atk_Q_countAttack += 1;
      }
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
        MM_setAttack_Q(atk_Q_countAttack);
      }
      else {
        MM_setAttack_Q_1(atk_Q_countAttack);
      }
    }
  }

  public void resetAttack_Q() {
    atk_Q_countAttack = 0;
    MM_resetAttack_Q();
  }

  public void AddQ3Effect() {
  }
  public void setAttack_W() {
    // Same pattern as setAttack_Q with a cap of 2.
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W) {
      resetSpeedX();
      if (atk_W_countAttack < atk_W_MAXCOMBO) {
        atk_W_countAttack += 1;
      }
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W) {
        MM_setAttack_W(atk_W_countAttack);
      }
      else {
        MM_setAttack_W_1(atk_W_countAttack);
      }
    }
  }
  public void resetAttack_W() {
    // Clearing inAir here also ends any W hover, so resetting W always releases vertical movement.
    inAir = false;
    atk_W_countAttack = 0;
    MM_resetAttack_W();

  }


  public void setAttack_E() {
    // Same pattern as setAttack_Q with a cap of 5. MM_SetStartSkill can also set this counter to 3
    // directly.
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E) {
      resetSpeedX();
      if (atk_E_countAttack < atk_E_MAXCOMBO) {
        atk_E_countAttack += 1;
      }
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E) {
        MM_setAttack_E(atk_E_countAttack);
      }
      else {
        MM_setAttack_E_1(atk_E_countAttack);
      }
    }
  }
  public void resetAttack_E() {
    atk_E_countAttack = 0;
    MM_resetAttack_E();
  }

  public void setE_2_Check() {
    // Halves speed for this E step. resetSpeedX restores the full speedRun.
    moveSpeed = speedRun / 2;
  }

  public void setAttack_R() {
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
      resetSpeedX();
      MM_setAttack_R();
    }
  }
  public void setAttack_F() {
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
      resetSpeedX();
      // Positive x scale means facing right. The input follows facing, so F always moves forward,
      // and setResetRunning keeps this input while F runs.
      if ((transform.localScale.x > 0)) {
        input = new Vector2(1, 0);
      }
      else {
        input = new Vector2(-1, 0);
      }
      MM_setAttack_F();
    }
  }

  public void setAttack_B_ResetSpeedX() {
    input = new Vector2(0, 0);
    moveSpeed = speedRun;
  }
  /// <summary>
  /// Zeroing input plus restoring speedRun is the shared first step of every attack start, so no
  /// attack begins with leftover movement.
  /// </summary>
  public void resetSpeedX() {
    input = new Vector2(0, 0);
    moveSpeed = speedRun;
  }
  public float getSpeedX() {
    return velocity.x;
  }

  public void setJump() {
    // A grounded jump sets full jump velocity and refills the jump count. Each airborne call
    // decrements the count and boosts only while it stays above zero. Example with numberOfJumpMax
    // 2: ground jump gives 2, the first air press gives 1 and a boost, and the second gives 0 with
    // no boost. MM_setJump runs in all these cases.
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
      if (controller.collisions.below) {
        velocity.y = maxJumpVelocity;
        numberOfJumpLeft = numberOfJumpMax;
      }
      else {
        Debug.Log("setJumpsetJumpsetJump:" + numberOfJumpLeft);

        // Inside this method, the jump sound plays only for airborne presses.
        mmSoundPlayer.PlaySfxSkill(SoundSkillType.jump);

        numberOfJumpLeft--;
        if (numberOfJumpLeft > 0) {
          velocity.y = minJumpVelocity;
        }
      }
      MM_setJump();
    }
  }


  public void SetCheckFallDownEffect() {
    isCheckFallFallEffect = true;
  }

  /// <summary>
  /// Called as a multi-step skill finishes. If ButtonController reports its button no longer
  /// active, the Q, W or E counter is reset so the next press starts at step 1. SKILL_A only resets
  /// movement.
  /// </summary>
  public void checkFinishedSkill(SkillType _typeSkill) {

    if (_typeSkill == SkillType.SKILL_Q_1) {

    }
    else if (_typeSkill == SkillType.SKILL_Q_2) {

    }
    else if (_typeSkill == SkillType.SKILL_Q_3) {
      if (!ButtonController.Instance.GetActiveSkill(_typeSkill)) {
        if (atk_Q_countAttack <= 3) {
          resetAttack_Q();
        }
      }
    }
    else if (_typeSkill == SkillType.SKILL_W_2) {
      // Check Touch Mobile
      if (!ButtonController.Instance.GetActiveSkill(_typeSkill)) {
        if (atk_W_countAttack <= 2) {
          resetAttack_W();
        }
      }
    }
    else if (_typeSkill == SkillType.SKILL_E_5) {
      if (!ButtonController.Instance.GetActiveSkill(_typeSkill)) {
        if (atk_E_countAttack <= 5) {
          resetAttack_E();
        }
      }
    }
    else if (_typeSkill == SkillType.SKILL_A) {
      MM_resetMovingBoy();
    }
  }

  /// <summary>
  /// A counter is reset only when the character is not currently in that attack's state, so an
  /// attack in progress keeps its step.
  /// </summary>
  public void SetResetSkill(SkillType _typeSkill) {

    if (_typeSkill == SkillType.SKILL_Q) {
      if (CheckIsSkill(_typeSkill)) {

      }
      else {
        resetAttack_Q();
      }

    }
    else if (_typeSkill == SkillType.SKILL_W) {
      if (CheckIsSkill(_typeSkill)) {

      }
      else {
        resetAttack_W();
      }


    }
    else if (_typeSkill == SkillType.SKILL_E) {
      if (CheckIsSkill(_typeSkill)) {

      }
      else {
        resetAttack_E();
      }
    }
  }

  /// <summary>
  /// Follows the same state guards the setAttack_* methods check, so a button reports usable
  /// exactly when its press would act. Run is also allowed mid-jump. Any type not listed returns
  /// false.
  /// </summary>
  public bool CheckSkillInUse(SkillType _buttonTypeSkill) {
    if (_buttonTypeSkill == SkillType.SKILL_A) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A) {
        return true;
      }
    }
    else if (_buttonTypeSkill == SkillType.SKILL_Q) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
        return true;
      }
    }
    else if (_buttonTypeSkill == SkillType.SKILL_W) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W) {
        return true;
      }
    }
    else if (_buttonTypeSkill == SkillType.SKILL_E) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E) {
        return true;
      }
    }
    else if (_buttonTypeSkill == SkillType.SKILL_R) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
        return true;
      }
    }
    else if (_buttonTypeSkill == SkillType.SKILL_F) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN) {
        return true;
      }
    }
    else if (_buttonTypeSkill == SkillType.RUN) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
        return true;
      }
    }
    return false;
  }

  public bool CheckIsSkill(SkillType _typeSkill) {

    if (_typeSkill == SkillType.SKILL_Q) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q) {
        return true;
      }
    }
    else if (_typeSkill == SkillType.SKILL_W) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_W) {
        return true;
      }
    }
    else if (_typeSkill == SkillType.SKILL_E) {
      if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_E) {
        return true;
      }
    }
    return false;
  }


  /// <summary>
  /// Knockback and hit animations apply only in these states. Damage still lands in every state.
  /// </summary>
  public bool CheckBeHitAvaiable() {
    if (animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_IDLE
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_RUN
          || animtorState == MMPlayer_Animation.Player_Animator.ANIMATOR_JUMP) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// The damage order is: god check, hit animation, base damage from ConfigGame, talent reduction,
  /// floating number, HP loss, win or lose check, point gain, then knockback.
  /// </summary>
  public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject) {
    if (isGod) {
      return;
    }
    MM_setBeAttack();

    InfoDamage _infoDamage = ConfigGame.GetDamageAttack_Character_Player(_skillType, _attackDamge, gameObject.GetComponent<MMDamage>().damage, _attackObject, gameObject);
    if (_attackObject.GetIsBoss()) {
      float _subDamage_bossPercent = mmInfoTalent.GetSub_Percent_Damage_Boss();
      // The reduction rounds up. Example: 100 damage with a 20% boss talent gives ceil(80) = 80,
      // and 101 with 15% gives ceil(85.85) = 86. A 100% talent gives 0.
      _infoDamage.damage = Mathf.CeilToInt(_infoDamage.damage * (1 - _subDamage_bossPercent / 100f));
    } else {
      float _subMonsterPercent = mmInfoTalent.GetSub_Percent_Damage_Enemy();
      _infoDamage.damage = Mathf.CeilToInt(_infoDamage.damage * (1 - _subMonsterPercent / 100f));
    }



    // ShowEffect
    Vector3 positionBeAttack = Vector3.zero;
    Vector2 _BoxColliderSize = Vector2.zero;
    // A capsule collider is preferred over a box. With neither, the size stays zero and the number
    // appears at the exact centre.
    if (gameObject.GetComponent<CapsuleCollider2D>()) {
      _BoxColliderSize = gameObject.GetComponent<CapsuleCollider2D>().size;
    }
    else if (gameObject.GetComponent<BoxCollider2D>()) {
      _BoxColliderSize = gameObject.GetComponent<BoxCollider2D>().size;
    }

    // The number is scattered within the middle half of the collider's width (plus or minus x/4)
    // and its full height (plus or minus y/2) around the character.
    positionBeAttack.x = gameObject.transform.localPosition.x + UnityEngine.Random.Range(-_BoxColliderSize.x / 4, _BoxColliderSize.x / 4);
    positionBeAttack.y = gameObject.transform.localPosition.y + UnityEngine.Random.Range(-_BoxColliderSize.y / 2, _BoxColliderSize.y / 2);

    SubHPEffect subHPEffect = (SubHPEffect)Instantiate(Resources.Load("Effect/SubHPEffect_HeroHit", typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
    subHPEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
    subHPEffect.gameObject.transform.localPosition = positionBeAttack;
    subHPEffect.InitSubHP(_infoDamage.damage);


    if (GameScreen.Instance.isShowEffect_Effup_Player) {
      Effup_Effup eff_2 = (Effup_Effup)Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity);
      eff_2.InitEffup(0);
      eff_2.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
      eff_2.gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0);
    }

    mmHpPlayer.SubHP(_infoDamage.damage);

    // method effect add point
    int _point = mmInfoCharacter.infoCharacter.addPoint_attack;
    // Zero HP on the object tagged Player shows the lose popup, and on any other object the win
    // popup. This runs on every hit once HP is at or below zero.
    if (mmHpPlayer.GetHP() <= 0) {
      if (gameObject.tag.Equals("Player")) {
        GameScreen.Instance.ShowLosePopup();
      }
      else {
        GameScreen.Instance.ShowWinPopup();
      }
    }
    // Points are added on every hit, lethal ones included.
    ButtonController.Instance.AddPoint_R(_point);

    // Effect When Player is Attacked
    if (_force != Vector2.zero && CheckBeHitAvaiable()) {
      resetSpeedX();
      Vector2 _force_New = _force;
      // Flips horizontal force so the victim is pushed away from the attacker. Example: victim at
      // x 2, attacker at x 5, force (3, 0) becomes (-3, 0).
      if (transform.position.x < _attackObject.transform.position.x) {
        _force_New.x *= -1;
      }
      if (_force_New.y > 0) {
        MM_setFail();
      }
      else {
        // Toggles beHit between 0 and 1 on successive ground hits. Any other value is left
        // unchanged.
        switch (beHit) {
          case 0:
            beHit = 1;
            break;
          case 1:
            beHit = 0;
            break;
        }
        MM_setBeHit();
      }
      MM_AddForceBeAttack(_force_New);
    }
  }

  public void SetShakeCamera() {
    // The rest position is captured only when no shake is running. Otherwise an overlapping shake
    // would record an already displaced position as home.
    if (shakeDuration <= 0)
      this.originalPos = camTransform.localPosition;
    this.shakeAmount = 0.35f;
    this.shakeDuration = 0.18f;
  }

  public void SetShakeCamera2(string _stringPreset) {
    if (shakeDuration <= 0)
      this.originalPos = camTransform.localPosition;
    this.shakeAmount = 0.4f;
    this.shakeDuration = 0.35f;
  }

  public override void MM_setParamater() {
    base.MM_setParamater();
    // Re-enables the jump-related skill buttons whenever the ground check is true.
    if (controller.collisions.below) {
      ButtonController.Instance.SetEnableSkill_Jumping();
    }
  }

  public override void MM_SetStartSkill(SkillType skillType) {
    base.MM_SetStartSkill(skillType);
    if (skillType == SkillType.RUN) {
      setRunState();
    }
    else if (skillType == SkillType.SKILL_A_1) {
      // Setting curr_Attack_A is what lets setAttack_A accept the next tap, and each A step sets
      // it to its own number.
      curr_Attack_A = 1;
      MM_setAttack_A(curr_Attack_A);
    }
    else if (skillType == SkillType.SKILL_A_2) {
      curr_Attack_A = 2;
      MM_setAttack_A(curr_Attack_A);
    }
    else if (skillType == SkillType.SKILL_A_3) {
      curr_Attack_A = 3;
      MM_setAttack_A(curr_Attack_A);
    }
    else if (skillType == SkillType.SKILL_A_4) {
      curr_Attack_A = 4;
      MM_setAttack_A(curr_Attack_A);
    }
    else if (skillType == SkillType.SKILL_A_5) {
      curr_Attack_A = 5;
      MM_setAttack_A(curr_Attack_A);
    }
    else if (skillType == SkillType.SKILL_A_6) {
      curr_Attack_A = 6;
      MM_setAttack_A(curr_Attack_A);
    }
    else if (skillType == SkillType.SKILL_JUMP_A) {
      // Sets the state directly and hovers until LandingAfterJumpAttack clears inAir.
      animtorState = MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_JUMP;
      inAir = true;
    }
    else if (skillType == SkillType.SKILL_Q_3) {
      resetAttack_Q();
    }
    else if (skillType == SkillType.SKILL_W_1) {
      inAir = true;
    }
    else if (skillType == SkillType.SKILL_W_2) {
      // Launches the character up and forward in its facing direction, then clears the W counter.
      if (gameObject.transform.localScale.x > 0) {
        MM_AddForceBeAttack(new Vector2(4.5f, 9));
      }
      else {
        MM_AddForceBeAttack(new Vector2(-4.5f, 9));
      }
      resetAttack_W();
    }
    else if (skillType == SkillType.SKILL_E_3) {
      // Jumps the E counter to 3 and writes it straight to the animator's attack_E parameter.
      atk_E_countAttack = 3;
      _animator.SetInteger("attack_E", atk_E_countAttack);
    }
    else if (skillType == SkillType.SKILL_E_5) {
      // Starts the E button's delay timer, clears the E counter and hovers until a Landing method
      // runs.
      ButtonController.Instance.buttonSkill_E.SetStartTimeDelayActive();
      resetAttack_E();
      inAir = true;
    }
    else if (skillType == SkillType.SKILL_R) {
      inAir = true;
    }
  }

  #region Config Skill

  public void setIsGod() {
    // Ignored while already in god mode, so the two-second Invoke is not stacked. Invoke finds
    // EndIsGod by name, so renaming that method silently breaks the timeout.
    if (!isGod) {
      isGod = true;
      _animator.SetTrigger("isGod");
      Invoke("EndIsGod", 2f);
    }
  }
  public void EndIsGod() {
    isGod = false;
  }


  // Attack A
  public void SetTouchPressed_A() {
    _animator.SetBool("isPressed_A", true);
  }
  public void SetTouchRelease_A() {
    _animator.SetBool("isPressed_A", false);
  }

  // Attack W
  public void SetCheckCombo_WA() {
    isCheckCombo_WA = true;
  }

  public void ResetCheckCombo_WA() {
    isCheckCombo_WA = false;
    _animator.SetBool("isCombo_WA", false);
  }

  // Attack E
  public void SetCheckCombo_E2A() {
    isCheckCombo_E2A = true;
  }

  public void ResetCheckCombo_E2A() {
    isCheckCombo_E2A = false;
    _animator.SetBool("isCombo_E2A", false);
  }

  // Attack Q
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
    // Even counts play move and odd counts play move1, so successive calls alternate.
    if (indexSoundMove % 2 == 0) {
      mmSoundPlayer.PlaySfxSkill(SoundSkillType.move);
    }
    else {
      mmSoundPlayer.PlaySfxSkill(SoundSkillType.move1);
    }
    indexSoundMove++;
  }

  public void Landing() {
    inAir = false;
  }

  /// <summary>
  /// The Landing variants cast 5 units down from the bottom corner on the facing side. They set
  /// downward velocity to the hit distance minus coefficient times gravity times 0.1089 (0.33
  /// squared). The coefficients are 0.05 here, 0.95 for W, 0.45 for E and 16 for R. Example: hit
  /// distance 2 and gravity -50 give 2.272, so velocity.y is -2.272 and the forward force is about
  /// 7.95.
  /// </summary>
  public void LandingAfterJumpAttack() {
    inAir = false;

    float _faceDir = controller.collisions.faceDir;
    Vector2 _rayposition = (_faceDir == -1 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight);
    RaycastHit2D _hit = Physics2D.Raycast(_rayposition, Vector2.down, 5f, controller.collisionMask);
    float _distance_1 = _hit.distance - 0.05f * gravity * 0.33f * 0.33f;
    velocity.y = -_distance_1;
    if (gameObject.transform.localScale.x > 0) {
      MM_AddForceBeAttack(new Vector2(_distance_1 * 3.5f, 0));
    }
    else {
      MM_AddForceBeAttack(new Vector2((-_distance_1 * 3.5f), 0));
    }
  }

  public void LandingAfterW() {
    inAir = false;
    // Moves the character up 2.05 units in one step instead of through velocity.
    transform.position += new Vector3(0, 2.05f, 0);
  }

  public void LandingForceW() {
    inAir = false;

    float _faceDir = controller.collisions.faceDir;
    Vector2 _rayposition = (_faceDir == -1 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight);
    RaycastHit2D _hit = Physics2D.Raycast(_rayposition, Vector2.down, 5f, controller.collisionMask);
    float _distance_1 = _hit.distance - 0.95f * gravity * 0.33f * 0.33f;
    velocity.y = -_distance_1;
  }

  public void LandingAfterE() {
    MM_resetMovingBoy();
    inAir = false;

    float _faceDir = controller.collisions.faceDir;
    Vector2 _rayposition = (_faceDir == -1 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight);
    RaycastHit2D _hit = Physics2D.Raycast(_rayposition, Vector2.down, 5f, controller.collisionMask);
    float _distance_1 = _hit.distance - 0.45f * gravity * 0.33f * 0.33f;
    velocity.y = -_distance_1;
  }

  public void LandingAfterR() {
    MM_resetMovingBoy();
    inAir = false;

    float _faceDir = controller.collisions.faceDir;
    Vector2 _rayposition = (_faceDir == -1 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight);
    RaycastHit2D _hit = Physics2D.Raycast(_rayposition, Vector2.down, 5f, controller.collisionMask);
    float _distance_1 = _hit.distance - 16f * gravity * 0.33f * 0.33f;
    velocity.y = -_distance_1;
  }

  /// <summary>
  /// Zeroes both the normal and the added-force horizontal velocity, so knockback is stopped too.
  /// </summary>
  public void HoldPosition() {
    velocity.x = 0;
    velocityAddForce.x = 0;
  }

  public void Flip() {
    MM_resetMovingBoy();

    // Faces the opposite of the current scale sign, after movement is reset.
    if (gameObject.transform.localScale.x > 0) {
      MM_setFlipLeft();
    }
    else {
      MM_setFlipRight();
    }
  }

  #endregion

  #region Config Touch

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

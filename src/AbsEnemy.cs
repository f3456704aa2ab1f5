using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of fighters built on the move system (hero 1022 and enemy 2001). A button press picks the
/// next move of its chain for the current state (ground or air) from heThongChieuThucV2; a move
/// cannot be switched until its lock time has passed, so a press meanwhile is queued in
/// chieuChuanBi and starts when the lock opens. The buttons done in this combo are kept in
/// listIdDaThucHien until the combo window closes. Hits taken are stored by TakeDamge and handled
/// here in the next update. With isAI set, the fighter walks to its target and attacks it.
/// </summary>
public abstract class AbsEnemy : MonoBehaviour, IAI_PlayerController
{
    public TYPE_STAGE_ENEMY stageEnemy;
    public TRANG_THAI_TU_NHIEN trangThaiTuNhien = TRANG_THAI_TU_NHIEN.LAND;
    public TYPE_TRANG_THAI_XULY_ENEMY typeXuLy;

    public HeThongChieuThucV2 heThongChieuThucV2;
    public ChieuThucV2 chieuChuanBi;
    public List<int> listIdDaThucHien = new List<int>();
    public bool isNhanAttackTiep;
    public bool isChuaTheChuyenAttack;
    public bool isAttackJumpChamDat;
    /// <summary>
    /// Moves chained since the fighter last stood still.
    /// </summary>
    public int lenXangTongHop;
    public int countJump;
    /// <summary>
    /// Sent with the move's idChieu when a queued move starts.
    /// </summary>
    public event Action<int> actionAttackChuanBi;
    public BaseAction baseAction;

    public InfoCountDownSkillHero infoCountDownSkillHero;
    public MMInfoCharacter mmInfoCharacter;
    public MMHPPlayer mmHpPlayer;

    public bool isLeft;
    public bool isRight;
    [HideInInspector] // set at run time (the AI's or GameScreen's pick), never on a prefab
    public Transform target;
    public bool isAI;

    public float speedRun = 3f;
    public float jumpVelocity = 9f;
    public float gravity = -25f;
    public float attackRange = 1.5f;
    /// <summary>
    /// A move lasts timeAttack; its hitbox "collider/attack" is on from timeHitOn to timeHitOff;
    /// it can be switched after timeLock.
    /// </summary>
    public float timeAttack = 0.5f;
    public float timeHitOn = 0.1f;
    public float timeHitOff = 0.3f;
    public float timeLock = 0.3f;
    public float timeRestAI = 1f;

    [HideInInspector]
    public ItemDamage _attackDamge;
    [HideInInspector]
    public Vector2 _force;
    [HideInInspector]
    public MMInfoCharacter _attackObject;
    [HideInInspector]
    public SkillType _skillType;
    [HideInInspector]
    public bool isHitAttack;

    Controller2D controller;
    GameObject hitbox;
    ChieuThucV2 chieuNow;
    float timeChieu, timeCombo, timeComboMax = 0.8f, timeHit, timeChamDat, timeAICho;
    Vector3 velocity;
    float forceX;

    public virtual void Start()
    {
        mmInfoCharacter = GetComponent<MMInfoCharacter>();
        mmHpPlayer = GetComponent<MMHPPlayer>();
        controller = GetComponent<Controller2D>();
        Transform t = transform.Find("collider/attack");
        if (t != null)
        {
            hitbox = t.gameObject;
            hitbox.SetActive(false);
        }
        baseAction = new BaseAction(this, GetComponentInChildren<Animator>());

        // Heroes take their level here (as MMPlayer does); spawned enemies get theirs from GameScreen.
        if (mmInfoCharacter.characterID.Equals(Config.CURRENT_HERO + string.Empty) && gameObject.CompareTag("Player"))
        {
            setLevel(Config.GetLevelHero());
        }
        else if (Config.opponentHero != null && mmInfoCharacter.characterID.Equals(Config.opponentHero.baseId + string.Empty))
        {
            setLevel(Config.opponentHero.level);
        }
        else if (gameObject.CompareTag("Player"))
        {
            setLevel(1);
        }

        InfoCharacter info = mmInfoCharacter.infoCharacter;
        heThongChieuThucV2 = new HeThongChieuThucV2(info);
        if (info != null && info.attack_A != null && info.attack_A.timeDelay > 0)
        {
            timeComboMax = info.attack_A.timeDelay;
        }
        baseAction.idel();

        if (mmInfoCharacter.GetIsBoss())
        {
            GameScreen.Instance.SetInitBoss(mmInfoCharacter, mmHpPlayer);
        }
    }

    void setLevel(int level)
    {
        mmInfoCharacter.SetLevel(level);
        mmHpPlayer.SetLevel(level);
    }

    void Update()
    {
        updateControlPlayer();
    }

    public virtual void updateControlPlayer()
    {
        if (isHitAttack)
        {
            isHitAttack = false;
            xuLyBiDanh();
        }
        if (mmHpPlayer != null && mmHpPlayer.isDie)
        {
            return;
        }
        if (isAI && ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            suyNghiAI();
        }
        capNhatChieu();
        diChuyen();
    }

    public void SetAI_PLayerController(bool _isAI)
    {
        isAI = _isAI;
        if (!_isAI)
        {
            isLeft = false;
            isRight = false;
            StopMove();
        }
    }

    public void Jump()
    {
        if (stageEnemy == TYPE_STAGE_ENEMY.ATTACK || stageEnemy == TYPE_STAGE_ENEMY.HIT || countJump >= 2)
        {
            return;
        }
        countJump++;
        velocity.y = jumpVelocity;
        trangThaiTuNhien = TRANG_THAI_TU_NHIEN.UP;
        listIdDaThucHien.Clear();
        baseAction.jump();
    }

    public void StopMove()
    {
        velocity.x = 0;
        forceX = 0;
        if (stageEnemy == TYPE_STAGE_ENEMY.RUN)
        {
            baseAction.idel();
        }
    }

    /// <summary>
    /// Starts a move at once: its hitbox turns on after timeHitOn and the fighter's hit class is
    /// given the move's skill type.
    /// </summary>
    public void actionAttackNow(ChieuThucV2 chieu)
    {
        chieuNow = chieu;
        chieuChuanBi = null;
        timeChieu = 0;
        isChuaTheChuyenAttack = true;
        isNhanAttackTiep = false;
        lenXangTongHop++;
        setHitbox(false);
        if (isAI && target != null)
        {
            quay(target.position.x > transform.position.x);
        }
        else if (isRight || isLeft)
        {
            quay(isRight);
        }
        ISetDamage setDamage = (ISetDamage)GetComponent(typeof(ISetDamage));
        if (setDamage != null)
        {
            setDamage.SetDamgeSkillType(chieu.skillType);
        }
        baseAction.attack(chieu);
    }

    /// <summary>
    /// Restarts the combo window (called whenever a move of the combo starts).
    /// </summary>
    public void resetStartAttack()
    {
        timeCombo = 0;
        isAttackJumpChamDat = false;
    }

    void batDauChieuChuanBi()
    {
        ChieuThucV2 chieu = chieuChuanBi;
        chieuChuanBi = null;
        if (chieu.trenKhong != (trangThaiTuNhien != TRANG_THAI_TU_NHIEN.LAND))
        {
            return;
        }
        actionAttackNow(chieu);
        resetStartAttack();
        listIdDaThucHien.Add(chieu.nutBam);
        if (actionAttackChuanBi != null)
        {
            actionAttackChuanBi(chieu.idChieu);
        }
    }

    void ketThucChieu()
    {
        chieuNow = null;
        setHitbox(false);
        isChuaTheChuyenAttack = false;
        isNhanAttackTiep = true;
        if (trangThaiTuNhien == TRANG_THAI_TU_NHIEN.LAND) baseAction.idel(); else baseAction.fall();
    }

    void resetCombo()
    {
        listIdDaThucHien.Clear();
        isNhanAttackTiep = false;
        lenXangTongHop = 0;
        timeCombo = 0;
    }

    void capNhatChieu()
    {
        float dt = Time.deltaTime;
        if (chieuNow != null)
        {
            timeChieu += dt;
            setHitbox(timeChieu >= timeHitOn && timeChieu < timeHitOff);
            if (isChuaTheChuyenAttack && timeChieu >= timeLock)
            {
                isChuaTheChuyenAttack = false;
                isNhanAttackTiep = true;
                if (chieuChuanBi != null)
                {
                    batDauChieuChuanBi();
                    return;
                }
            }
            if (timeChieu >= timeAttack)
            {
                ketThucChieu();
            }
        }
        else if (listIdDaThucHien.Count > 0)
        {
            timeCombo += dt;
            if (timeCombo >= timeComboMax)
            {
                resetCombo();
            }
        }
        if (isAttackJumpChamDat)
        {
            timeChamDat -= dt;
            if (timeChamDat <= 0) isAttackJumpChamDat = false;
        }
        if (stageEnemy == TYPE_STAGE_ENEMY.HIT)
        {
            timeHit -= dt;
            if (timeHit <= 0) baseAction.idel();
        }
    }

    void setHitbox(bool on)
    {
        if (hitbox != null && hitbox.activeSelf != on)
        {
            hitbox.SetActive(on);
        }
    }

    void quay(bool right)
    {
        Vector3 s = transform.localScale;
        s.x = Mathf.Abs(s.x) * (right ? 1 : -1);
        transform.localScale = s;
    }

    /// <summary>
    /// Runs by isLeft/isRight (not while attacking or stunned), falls by gravity through
    /// Controller2D and lands on its collision mask; landing ends a jump attack (isAttackJumpChamDat
    /// blocks presses for 0.2 s).
    /// </summary>
    void diChuyen()
    {
        float dt = Time.deltaTime;
        bool busy = chieuNow != null || stageEnemy == TYPE_STAGE_ENEMY.HIT;
        float inputX = busy ? 0 : (isRight ? 1 : (isLeft ? -1 : 0));
        if (inputX != 0) quay(inputX > 0);
        forceX = Mathf.MoveTowards(forceX, 0, 10f * dt);
        velocity.x = inputX * speedRun + forceX;
        bool grounded = true;
        if (controller != null)
        {
            velocity.y += gravity * dt;
            Vector3 move = velocity * dt;
            controller.Move(ref move);
            grounded = controller.collisions.below;
            if (controller.collisions.above || (grounded && velocity.y < 0)) velocity.y = 0;
        }
        else
        {
            velocity.y = 0;
            transform.position += new Vector3(velocity.x * dt, 0, 0);
        }

        bool wasAir = trangThaiTuNhien != TRANG_THAI_TU_NHIEN.LAND;
        if (grounded && velocity.y <= 0)
        {
            trangThaiTuNhien = TRANG_THAI_TU_NHIEN.LAND;
            if (wasAir)
            {
                countJump = 0;
                listIdDaThucHien.Clear();
                if (chieuNow != null && chieuNow.trenKhong)
                {
                    ketThucChieu();
                    isAttackJumpChamDat = true;
                    timeChamDat = 0.2f;
                }
            }
        }
        else
        {
            trangThaiTuNhien = velocity.y > 0 ? TRANG_THAI_TU_NHIEN.UP : TRANG_THAI_TU_NHIEN.DOWN;
            if (!wasAir) listIdDaThucHien.Clear();
        }

        if (busy || stageEnemy == TYPE_STAGE_ENEMY.ATTACK) return;
        if (trangThaiTuNhien == TRANG_THAI_TU_NHIEN.LAND)
        {
            if (inputX != 0 && stageEnemy != TYPE_STAGE_ENEMY.RUN) baseAction.run();
            else if (inputX == 0 && stageEnemy != TYPE_STAGE_ENEMY.IDEL) baseAction.idel();
        }
        else if (trangThaiTuNhien == TRANG_THAI_TU_NHIEN.UP && stageEnemy != TYPE_STAGE_ENEMY.JUMP) baseAction.jump();
        else if (trangThaiTuNhien == TRANG_THAI_TU_NHIEN.DOWN && stageEnemy != TYPE_STAGE_ENEMY.FALL) baseAction.fall();
    }

    bool conSong(Transform t)
    {
        if (t == null || !t.gameObject.activeInHierarchy || Mathf.Abs(t.position.y - transform.position.y) > 50f) return false;
        MMHPPlayer hp = t.GetComponent<MMHPPlayer>();
        return hp == null || (!hp.isDie && hp.GetHP() > 0);
    }

    /// <summary>
    /// An enemy's target is the hero; a hero's (auto or PvP) is the one GameScreen gave it, else
    /// the nearest living enemy.
    /// </summary>
    Transform timMucTieu()
    {
        if (conSong(target)) return target;
        if (gameObject.CompareTag("Enemy"))
        {
            GameObject player = GameScreen.Instance._kungfuPlayer;
            target = player != null && conSong(player.transform) ? player.transform : null;
            return target;
        }
        Transform nearest = null;
        float best = 100f;
        foreach (Transform enemy in GameScreen.Instance.enemysTranform)
        {
            float d = Mathf.Abs(enemy.position.x - transform.position.x);
            if (d < best && conSong(enemy))
            {
                best = d;
                nearest = enemy;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Walks to the target and presses A in range: the whole A chain, then a rest of timeRestAI.
    /// With no target a hero walks right (on to the next checkpoint) and an enemy stands.
    /// </summary>
    void suyNghiAI()
    {
        timeAICho -= Time.deltaTime;
        if (stageEnemy == TYPE_STAGE_ENEMY.HIT) return;
        Transform muc = timMucTieu();
        if (muc == null)
        {
            isLeft = false;
            isRight = gameObject.CompareTag("Player");
            typeXuLy = isRight ? TYPE_TRANG_THAI_XULY_ENEMY.TIM_MUC_TIEU : TYPE_TRANG_THAI_XULY_ENEMY.CHIEN_THANG;
            return;
        }
        float dx = muc.position.x - transform.position.x;
        if (chieuNow == null && Mathf.Abs(dx) > attackRange)
        {
            typeXuLy = TYPE_TRANG_THAI_XULY_ENEMY.TIM_MUC_TIEU;
            isRight = dx > 0;
            isLeft = dx < 0;
            return;
        }
        isLeft = false;
        isRight = false;
        typeXuLy = TYPE_TRANG_THAI_XULY_ENEMY.TAN_CONG;
        if (timeAICho > 0 || isChuaTheChuyenAttack || isAttackJumpChamDat) return;
        if (chieuNow == null) quay(dx > 0);
        ChieuThucV2 chieu = heThongChieuThucV2.checkGetChieuThucPlayer(1, listIdDaThucHien, trangThaiTuNhien);
        if (chieu == null)
        {
            if (chieuNow == null)
            {
                resetCombo();
                timeAICho = timeRestAI;
            }
            return;
        }
        actionAttackNow(chieu);
        resetStartAttack();
        listIdDaThucHien.Add(1);
    }

    /// <summary>
    /// Applies the hit stored by TakeDamge: the damage rules, the damage number and spark, HP, R
    /// points for the hero, a knockback (non-zero force) away from the attacker with a short stun
    /// (skills other than A are not interrupted), and death: the player loses, the PvP opponent gives the win, an
    /// enemy dies with its rewards.
    /// </summary>
    void xuLyBiDanh()
    {
        if (mmHpPlayer == null || mmHpPlayer.isDie || _attackDamge == null)
        {
            return;
        }
        bool laPlayer = gameObject.CompareTag("Player");
        MMDamage myDamage = GetComponent<MMDamage>();
        ItemDamage phongThu = myDamage != null && myDamage.damage != null ? myDamage.damage : new ItemDamage(0, 0, 0, 0, 0);
        InfoDamage infoDamage;
        if (laPlayer)
        {
            infoDamage = ConfigGame.GetDamageAttack_Character_Player(_skillType, _attackDamge, phongThu, _attackObject, gameObject);
            MMInfoTalent talent = GetComponent<MMInfoTalent>();
            if (talent != null && _attackObject != null)
            {
                float sub = _attackObject.GetIsBoss() ? talent.GetSub_Percent_Damage_Boss() : talent.GetSub_Percent_Damage_Enemy();
                infoDamage.damage = Mathf.CeilToInt(infoDamage.damage * (1 - sub / 100));
            }
        }
        else
        {
            infoDamage = ConfigGame.GetDamageAttack_Character(_skillType, _attackDamge, phongThu, _attackObject, gameObject);
        }

        Vector2 sizeBox = Vector2.zero;
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        if (box != null) sizeBox = box.size;
        Vector3 pos = new Vector3(transform.localPosition.x + UnityEngine.Random.Range(-sizeBox.x / 4, sizeBox.x / 4),
            transform.localPosition.y + sizeBox.y / 2 + UnityEngine.Random.Range(-sizeBox.y / 2, sizeBox.y / 2), 0);
        string path = laPlayer ? "Effect/SubHPEffect_HeroHit" : (infoDamage.isBaoKich ? "Effect/SubHPEffect_BaoKich" : "Effect/SubHPEffect");
        SubHPEffect subHP = (SubHPEffect)Instantiate(Resources.Load(path, typeof(SubHPEffect)), Vector3.zero, Quaternion.identity);
        subHP.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        subHP.gameObject.transform.localPosition = pos;
        subHP.InitSubHP(infoDamage.damage);
        if (laPlayer ? GameScreen.Instance.isShowEffect_Effup_Player : GameScreen.Instance.isShowEffect_Effup_Enemy)
        {
            Effup_Effup effup = (Effup_Effup)Instantiate(Resources.Load("Effup_effup", typeof(Effup_Effup)), Vector3.zero, Quaternion.identity);
            if (laPlayer) effup.InitEffup(ConfigGame.TYPE_EFFECT_PLAYER); else effup.InitEffup();
            effup.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            effup.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }

        mmHpPlayer.SubHP(infoDamage.damage);
        int addPoint_R = mmInfoCharacter.infoCharacter.addPoint_attack;
        if (mmHpPlayer.GetHP() <= 0)
        {
            if (laPlayer)
            {
                GameScreen.Instance.ShowLosePopup();
            }
            else
            {
                mmHpPlayer.isDie = true;
                setHitbox(false);
                if (gameObject == GameScreen.Instance._enemyPvPPlayer)
                {
                    GameScreen.Instance.ShowWinPopup();
                }
                else
                {
                    addPoint_R = mmInfoCharacter.infoCharacter.addPoint_die;
                    chet();
                }
            }
        }
        else if (_force != Vector2.zero && (chieuNow == null || chieuNow.nutBam == 1))
        {
            Vector2 force = _force;
            if (_attackObject != null && transform.position.x < _attackObject.transform.position.x)
            {
                force.x *= -1;
            }
            forceX += force.x;
            velocity.y += force.y;
            chieuNow = null;
            chieuChuanBi = null;
            setHitbox(false);
            isChuaTheChuyenAttack = false;
            timeHit = 0.3f;
            baseAction.hit();
        }
        ButtonController.Instance.AddPoint_R(addPoint_R);
    }

    void chet()
    {
        SoundPlayerManager sound = GetComponent<SoundPlayerManager>();
        if (sound != null) sound.playSound("die");
        Destroy(gameObject);
        Effect_Die effect_Die = (Effect_Die)Instantiate(Resources.Load("Effect/Effect_Die", typeof(Effect_Die)), Vector3.zero, Quaternion.identity);
        effect_Die.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        effect_Die.gameObject.transform.localPosition = new Vector3(transform.position.x, transform.position.y, -5);
        GameScreen.Instance.SetEnemyDie_2();
        GameScreen.Instance.AddExp(mmInfoCharacter.infoCharacter.addExp_die);
        GameScreen.Instance.AddRewardEnemyDie(mmInfoCharacter);
        GameScreen.Instance.SetEnemyDie();
    }
}

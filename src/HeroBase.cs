/*
 * Turns button presses into hero attacks, gating each skill by its cooldown timers and by the
 * hero's movement state. Each touchBtn method maps a button to an index from 1 (A) to 6 (F) and
 * passes it to kiemTraButtonCombo; indexes 2 to 6 select entries 0 to 4 of
 * infoCountDownSkillHero.arrCountDownSkill. When the hero is free, the chosen move runs at once
 * and its countdown starts. During an attack the move is only queued in chieuChuanBi, and its
 * countdown starts later in activeChieuChuanBiId. CheckSkillInUse reports through isCheckSkillNuat
 * whether a press was taken.
 */
using UnityEngine;

public class HeroBase : AbsEnemy, IPlayerController, ICanTakeDamage
{


    private const string strDataPlayer = "data/DataSkill/CD_Skill_Hero_";
    /// <summary>
    /// Set to true whenever a skill countdown starts; CheckSkillInUse clears it first and returns
    /// it after the press is handled.
    /// </summary>
    bool isCheckSkillNuat = false;

    public int idHero = 1022;
    public GameObject objTextLV;

    public _2dxFX_Color obj_role;

    public void Awake()
    {

        // GetComponentInChildren also searches this object, and the next line throws if no
        // _2dxFX_Color is found. The component ends disabled after these two lines.
        obj_role = this.GetComponentInChildren<_2dxFX_Color>();
        obj_role.enabled = true;
        obj_role.enabled = false;
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        setupCountSkill();

        // Subscribing with += adds one handler per Start call; activeChieuChuanBiId then starts
        // the countdown for a queued move.
        actionAttackChuanBi += activeChieuChuanBiId;

        if (objTextLV != null)
        {
            this.objTextLV.SetActive(true);
        }
    }

    public override void updateControlPlayer()
    {
        base.updateControlPlayer();
        // Runs updateCd on every entry each call, so cooldowns only advance while
        // updateControlPlayer is called.
        updateCountSkill();
    }

    public void setupCountSkill()
    {
        // Replaces any earlier countdown set, so calling this again resets every timer.
        infoCountDownSkillHero = InfoCountDownSkillHero.CreateFromJSON(mmInfoCharacter.infoCharacter);
    }

    void updateCountSkill()
    {
        foreach (CountDownSkill a in infoCountDownSkillHero.arrCountDownSkill)
        {
            a.updateCd();
        }


    }

    public void touchBtnA()
    {
        this.kiemTraButtonCombo(1);
    }

    public void touchBtnQ()
    {
        this.kiemTraButtonCombo(2);
    }

    public void touchBtnW()
    {
        this.kiemTraButtonCombo(3);
    }

    public void touchBtnE()
    {
        this.kiemTraButtonCombo(4);
    }

    public void touchBtnR()
    {
        this.kiemTraButtonCombo(5);
    }

    public void touchBtnF()
    {
        this.kiemTraButtonCombo(6);
    }

    public void touchBtnJ()
    {
        this.Jump();
    }

    public void touchRight()
    {
        // Setting one direction clears the other, so at most one of isRight and isLeft is true
        // after a touch.
        this.isRight = true;
        this.isLeft = false;
    }

    public void touchLeft()
    {
        this.isLeft = true;
        this.isRight = false;
    }

    void touchUpRight()
    {
        this.isRight = false;
    }

    void touchUpLeft()
    {
        this.isLeft = false;
    }

    void kiemTraButtonCombo(int indexNutBam)
    {
        // Only Q to F (2 to 6) have countdown entries, and A (1) skips this check. A skill still
        // in its re-use cooldown ignores the press.
        if (indexNutBam > 1 && indexNutBam < 7)
        {
            if (infoCountDownSkillHero.arrCountDownSkill[indexNutBam - 2].activeCdReSkill)
            {
                return;
            }
        }

        // Ground path: running, idle, or attacking while landed, and only if the current move set
        // allows ground attacks.
        if ((stageEnemy == TYPE_STAGE_ENEMY.RUN ||
            stageEnemy == TYPE_STAGE_ENEMY.IDEL ||
            (stageEnemy == TYPE_STAGE_ENEMY.ATTACK &&
            trangThaiTuNhien == TRANG_THAI_TU_NHIEN.LAND)) &&
            heThongChieuThucV2.isAttackLand)
        {
            if (this.isAttackJumpChamDat)
            {
                return;
            }
            // If isChuaTheChuyenAttack is false the move runs now; otherwise it can only be
            // queued.
            if (!this.isChuaTheChuyenAttack)
            {
                koTrongTrangThaiAttack(indexNutBam);
            }
            else
            {
                trongTrangThaiAttack(indexNutBam);
            }
        }
        else if ((((stageEnemy == TYPE_STAGE_ENEMY.FALL || stageEnemy == TYPE_STAGE_ENEMY.JUMP) && countJump < 3) ||
                    (stageEnemy == TYPE_STAGE_ENEMY.ATTACK && (trangThaiTuNhien == TRANG_THAI_TU_NHIEN.UP || trangThaiTuNhien == TRANG_THAI_TU_NHIEN.DOWN))))
        {
            // Air path, reached when falling or jumping with countJump below 3, or when attacking
            // while rising or dropping; it needs isAttackJump instead of isAttackLand.
            if (heThongChieuThucV2.isAttackJump)
            {
                if (this.isAttackJumpChamDat)
                {
                    return;
                }
                if (!this.isChuaTheChuyenAttack)
                {
                    koTrongTrangThaiAttack(indexNutBam);
                }
                else
                {
                    trongTrangThaiAttack(indexNutBam);
                }
            }
        }
    }
    void koTrongTrangThaiAttack(int indexNutBam)
    {
        ChieuThucV2 chieuGetDuoc = null;
        // Q to F also pass their entry's idChieuNow, which is the id of the move that entry last
        // started, or -1 outside its combo window. A uses the overload without it.
        if (indexNutBam > 1 && indexNutBam < 7)
        {
            chieuGetDuoc = heThongChieuThucV2.checkGetChieuThucPlayer(indexNutBam, infoCountDownSkillHero.arrCountDownSkill[indexNutBam - 2].idChieuNow, listIdDaThucHien, trangThaiTuNhien);
        }
        else
        {
            chieuGetDuoc = heThongChieuThucV2.checkGetChieuThucPlayer(indexNutBam, listIdDaThucHien, trangThaiTuNhien);
        }
        if (chieuGetDuoc != null)
        {
            // The move starts first, then the attack state is reset and the button index is added
            // to listIdDaThucHien, which every later lookup receives.
            actionAttackNow(chieuGetDuoc);
            resetStartAttack();
            listIdDaThucHien.Add(indexNutBam);
            if (indexNutBam > 1 && indexNutBam < 7)
            {
                Debug.Log(infoCountDownSkillHero.arrCountDownSkill.Length + "    ********** " + indexNutBam);

                CountDownSkill skillNow = infoCountDownSkillHero.arrCountDownSkill[indexNutBam - 2];
                // The countdown starts with the chosen move's id, which becomes idChieuNow for the
                // next press of this button.
                if (!skillNow.activeCdReSkill)
                {
                    skillNow.actionCd(chieuGetDuoc.idChieu);
                    isCheckSkillNuat = true;
                }
            }
        }
    }

    void trongTrangThaiAttack(int indexNutBam)
    {

        // While a move is queued and isNhanAttackTiep is false, presses are dropped here. Even
        // when the press continues, an existing queued move is never replaced.
        if (!isNhanAttackTiep && chieuChuanBi != null)
        {
            return;
        }

        ChieuThucV2 chieuGetDuoc = null;
        if (indexNutBam > 1 && indexNutBam < 7)
        {
            chieuGetDuoc = heThongChieuThucV2.checkGetChieuThucPlayer(indexNutBam, infoCountDownSkillHero.arrCountDownSkill[indexNutBam - 2].idChieuNow, listIdDaThucHien, trangThaiTuNhien);
        }
        else
        {
            chieuGetDuoc = heThongChieuThucV2.checkGetChieuThucPlayer(indexNutBam, listIdDaThucHien, trangThaiTuNhien);
        }
        if (chieuGetDuoc != null)
        {
            Debug.Log(chieuGetDuoc.idChieu);

            // Only the first move found is queued; its button index is kept so
            // activeChieuChuanBiId knows which countdown to start.
            if (chieuChuanBi == null)
            {
                this.chieuChuanBi = chieuGetDuoc;
                luuIndexNutBamChuanBi = indexNutBam;
            }
        }
    }

    /// <summary>
    /// Button index of the queued move; it keeps its last value until another move is queued.
    /// </summary>
    int luuIndexNutBamChuanBi;

    public void activeChieuChuanBiId(int idChieu)
    {
        // Called through actionAttackChuanBi with the queued move's id. A (1) has no countdown
        // entry, so nothing happens for it.
        if (luuIndexNutBamChuanBi > 1 && luuIndexNutBamChuanBi < 7)
        {
            CountDownSkill skillNow = infoCountDownSkillHero.arrCountDownSkill[luuIndexNutBamChuanBi - 2];
            if (!skillNow.activeCdReSkill)
            {
                skillNow.actionCd(idChieu);
                isCheckSkillNuat = true;

                SkillType skillType = SkillType.SKILL_Q;
                // Q, W and E also start the delay display on their UI buttons; R and F make no
                // button call here.
                switch (luuIndexNutBamChuanBi)
                {
                    case 2:
                        skillType = SkillType.SKILL_Q;
                        ButtonController.Instance.buttonSkill_Q.SetStartTimeDelayActive();
                        break;
                    case 3:
                        skillType = SkillType.SKILL_W;
                        ButtonController.Instance.buttonSkill_W.SetStartTimeDelayActive();
                        break;
                    case 4:
                        skillType = SkillType.SKILL_E;
                        ButtonController.Instance.buttonSkill_E.SetStartTimeDelayActive();
                        break;
                    case 5:
                        skillType = SkillType.SKILL_R;
                        break;
                    case 6:
                        skillType = SkillType.SKILL_F;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    public void setRunLeft()
    {
        this.touchLeft();
    }
    public void setRunRight()
    {
        this.touchRight();
    }

    public void setParameterRunning()
    {
    }
    public void setResetRunning()
    {
        this.touchUpRight();
        this.touchUpLeft();
    }

    public void setWaitting()
    {
        // Ignored once the game has ended; otherwise the hero idles, stops moving and switches
        // typeXuLy to CHIEN_THANG.
        if (ConfigGame.stateGame != (int)ConfigGame.StateGame.END_GAME)
        {
            baseAction.idel();
            lenXangTongHop = 0;
            this.isRight = false;
            this.isLeft = false;
            this.typeXuLy = TYPE_TRANG_THAI_XULY_ENEMY.CHIEN_THANG;
            StopMove();
        }
    }

    public void setAttack_A()
    {
        this.touchBtnA();
    }
    public void SetTouchPressed_A()
    {

    }
    public void SetTouchRelease_A()
    {

    }


    public void setAttack_Q()
    {
    }
    public void setAttack_W()
    {
    }
    public void setAttack_E()
    {
    }
    public void setAttack_R()
    {
    }
    public void setAttack_F()
    {
    }



    public void setJump()
    {
        this.touchBtnJ();
    }
    public bool CheckSkillInUse(SkillType _buttonTypeSkill)
    {
        // Cleared before the press is handled, so the result is true only if this call starts a
        // countdown, or for the A and RUN cases.
        isCheckSkillNuat = false;
        int indexNutBam = 0;
        switch (_buttonTypeSkill)
        {
            case SkillType.SKILL_A:
                indexNutBam = 1;
                isCheckSkillNuat = true;
                break;
            case SkillType.SKILL_Q:
                indexNutBam = 2;
                break;
            case SkillType.SKILL_W:
                indexNutBam = 3;
                break;
            case SkillType.SKILL_E:
                indexNutBam = 4;
                break;
            case SkillType.SKILL_R:
                indexNutBam = 5;
                break;
            case SkillType.SKILL_F:
                indexNutBam = 6;
                break;
            case SkillType.RUN:
                isCheckSkillNuat = true;
                break;
            default:
                break;
        }
        // Only Q to F reach kiemTraButtonCombo; A and RUN return true without attacking through
        // this method.
        if (indexNutBam > 1)
        {
            if (indexNutBam < 7)
            {
                // R is tried only while its button's active icon is shown, and F only while its
                // button has a positive count_Active.
                if (indexNutBam == 5)
                {
                    if (_buttonTypeSkill == SkillType.SKILL_R)
                    {
                        if (ButtonController.Instance.buttonSkill_R.iconActive.activeSelf)
                        {
                            kiemTraButtonCombo(indexNutBam);
                        }
                    }

                }
                else if (indexNutBam == 6)
                {
                    if (ButtonController.Instance.buttonSkill_F.count_Active > 0)
                    {
                        kiemTraButtonCombo(indexNutBam);
                    }
                }
                else
                {
                    kiemTraButtonCombo(indexNutBam);
                }

            }
        }
        return isCheckSkillNuat;
    }

    public void SetResetSkill(SkillType _buttonTypeSkill)
    {
    }


    public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
    {
        // Only records the hit and raises isHitAttack; nothing in this method applies damage or
        // force.
        this._attackDamge = _attackDamge;
        this._force = _force;
        this._attackObject = _attackObject;
        isHitAttack = true;
        this._skillType = _skillType;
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

    public void SetTouchPressed_E()
    {

    }

    public void SetTouchRelease_E()
    {

    }
}

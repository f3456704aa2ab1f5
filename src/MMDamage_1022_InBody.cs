/*
 * Recomputes the player's current skill damage every time this object is enabled, taking both
 * character stats and talents from GameScreen.Instance._kungfuPlayer. OnEnable builds damage_Base
 * from the player's stats, reads the skill type held by the player's MMDamage component, and runs
 * SetDamgeSkillType. It then rebuilds damage with the player's plain defence stats. Because
 * OnEnable runs on every enable, an object that is disabled and enabled again picks up the skill
 * the player holds at that moment. Awake runs before the first OnEnable, so both references are
 * set by then.
 */
using UnityEngine;

public class MMDamage_1022_InBody : MMDamage, ISetDamage
{
    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;
    [HideInInspector]
    public MMInfoTalent _mmInfoTalent;

    /// <summary>
    /// These arrays are private and nothing in this class writes them, so they stay 0. Q, W, E and
    /// R get a multiplier of 1 and no flat bonus here.
    /// </summary>
    float[] skillUpdate_percent = new float[4];
    float[] skillUpdate_dame = new float[4];

    public void Awake()
    {
        // Both references point at the player, so this object's own components are never read.
        _mmInfoCharacter = GameScreen.Instance._kungfuPlayer.GetComponent<MMInfoCharacter>();
        _mmInfoTalent = GameScreen.Instance._kungfuPlayer.GetComponent<MMInfoTalent>();
    }

    void OnEnable()
    {
        // No talent armor or armor break is added to these stats, unlike the player branch in
        // MMDamage_1022.Start.
        damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());

        //SKill

        SetDamgeSkillType(GameScreen.Instance._kungfuPlayer.GetComponent<MMDamage>().skillType);

        // Keeps the skill damage computed just above, with the player's plain defence stats; `force`
        // and skillType from the skill call remain.
        damage = new ItemDamage(damage.Damage, _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());

    }


    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The skill rates, base damage and talent bonuses all belong to the player; only the slot
    /// bonuses, which are zero here, differ from a full calculation.
    /// </summary>
    public void SetDamgeSkillType(SkillType _skillType)
    {
        float damage_RongPackage = 0;
        switch (_skillType)
        {
            // Basic attack example: base 100 with rate 1.2 and talent flat 10 gives 130 before the
            // percent step.
            case SkillType.SKILL_A_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[0] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;

            case SkillType.SKILL_A_2:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[1] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;

            case SkillType.SKILL_A_3:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[2] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_A_4:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[3] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;
            // Because the slot arrays are zero, Q_1 is base * rate: 100 * 2 = 200.
            case SkillType.SKILL_Q_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[0] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_Q_2:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[1] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_Q_3:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[2] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_Q_4:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[3] * (1 + skillUpdate_percent[0]) + skillUpdate_dame[0];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_W_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[0] * (1 + skillUpdate_percent[1]) + skillUpdate_dame[1];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_W_2:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[1] * (1 + skillUpdate_percent[1]) + skillUpdate_dame[1];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_W_3:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[2] * (1 + skillUpdate_percent[1]) + skillUpdate_dame[1];
                force = new Vector2(3, 0);
                break;
            case SkillType.SKILL_W_4:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[3] * (1 + skillUpdate_percent[1]) + skillUpdate_dame[1];
                force = new Vector2(3, 0);
                break;
            // The two E skills push in opposite x directions with magnitude 6; the other cases use
            // (3, 0), except F.
            case SkillType.SKILL_E_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[0] * (1 + skillUpdate_percent[2]) + skillUpdate_dame[2];
                force = new Vector2(-6, 0);
                break;

            case SkillType.SKILL_E_2:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[1] * (1 + skillUpdate_percent[2]) + skillUpdate_dame[2];
                force = new Vector2(6, 0);
                break;
            case SkillType.SKILL_R_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_R.rateDamge[0] * (1 + skillUpdate_percent[3]) + skillUpdate_dame[3];
                force = new Vector2(3, 0);
                break;
            // F gets no flat talent addition and has zero force.
            case SkillType.SKILL_F_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[0];
                force = new Vector2(0, 0);
                break;

            // Jump attacks use the basic attack formula with their own rate list.
            case SkillType.SKILL_JUMP_A1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[0] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;

            case SkillType.SKILL_JUMP_A2:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[1] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;

            case SkillType.SKILL_JUMP_A3:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[2] + _mmInfoTalent.GetAdd_Attack_A();
                force = new Vector2(3, 0);
                break;
            default:
                break;
        }
        // The talent percent applies after the switch for every case, including types that fell to
        // default with 0, which stay 0.
        damage_RongPackage += damage_RongPackage * (_mmInfoTalent.GetAdd_Phan_Tram_Damage() / 100f);

        damage = new ItemDamage(damage_RongPackage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
        SetDamage(damage, force);

        // skillType is updated after SetDamage has run.
        skillType = _skillType;
    }
}

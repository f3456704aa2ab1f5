/*
 * Gives a spawned object the main player's current skill damage. It uses this object's own stats
 * and skill rates together with the player's talents. Awake takes the character data from this
 * object and the talents from GameScreen.Instance._kungfuPlayer. Start builds damage_Base from
 * this object's stats, reads the skill type held by the player's MMDamage component, runs
 * SetDamgeSkillType with it, and then rebuilds damage with this object's defence stats. Start
 * reads the player's skill only once, so a later player skill reaches this object only through
 * another call to SetDamgeSkillType.
 */
using UnityEngine;

public class MMDamage_1022_Bullet : MMDamage, ISetDamage
{
    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;
    [HideInInspector]
    public MMInfoTalent _mmInfoTalent;// cái này của player main
    /// <summary>
    /// These arrays are private and nothing in this class writes them, so every entry stays 0. Q,
    /// W, E and R skills here therefore get a multiplier of 1 and no flat bonus.
    /// </summary>
    float[] skillUpdate_percent = new float[4];
    float[] skillUpdate_dame = new float[4];

    public void Awake()
    {
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
        // Talent bonuses (the flat basic-attack addition and the damage percent) come from the
        // player, not this object; GameScreen.Instance and its player must exist when Awake runs.
        _mmInfoTalent = GameScreen.Instance._kungfuPlayer.GetComponent<MMInfoTalent>();
    }

    // Use this for initialization
    void Start()
    {
        // Built from this object's own stats, with no talent armor or armor break added.
        damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(),  _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());

        //SKill
        SetDamgeSkillType(GameScreen.Instance._kungfuPlayer.GetComponent<MMDamage>().skillType);
        // Keeps the skill damage computed just above, with the object's plain defence stats; `force`
        // and skillType from the skill call remain.
        damage = new ItemDamage(damage.Damage, _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());


    }

    // Update is called once per frame
    void Update()
    {
    }



    /// <summary>
    /// Uses the same formulas as the character's own damage component: rates come from this
    /// object's infoCharacter, the talent flat and percent bonuses come from the player, and slot
    /// bonuses are zero here.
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
            // With the slot arrays at zero, Q_1 reduces to base * rate, so 100 * 2 = 200.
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
            // The two E skills push in opposite x directions with magnitude 6.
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
            // F takes no talent flat bonus; only the percent step below still applies.
            case SkillType.SKILL_F_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[0];
                force = new Vector2(0, 0);
                break;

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
        // The player's talent percent scales every case: 200 with 10 percent becomes 220.
        damage_RongPackage += damage_RongPackage * (_mmInfoTalent.GetAdd_Phan_Tram_Damage() / 100f);

        // SetDamage receives this value built from damage_Base; the rebuild in Start happens only
        // after this call returns.
        damage = new ItemDamage(damage_RongPackage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
        SetDamage(damage, force);

        // skillType changes after SetDamage, so that call still sees the previous skill.
        skillType = _skillType;
    }



}

/*
 * Computes the outgoing hit for one character's attacks from its own stats, talents and saved
 * skill levels. Start builds damage_Base from the character stats. When the character is the
 * player, it adds talent armor and armor break. It then copies the base into damage and turns the
 * configured bonuses of four skill slots into a percent multiplier and a flat addition.
 * SetDamgeSkillType scales the base damage by the chosen skill's rate and those bonuses, applies
 * the talent damage percent, and passes the result and a knockback force to SetDamage. Until Start
 * has run, the slot arrays hold zeros, so skill calls made before then get no slot bonus.
 */
using UnityEngine;

public class MMDamage_1022 : MMDamage,ISetDamage {

    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;
    /// <summary>
    /// Read from this same GameObject in Awake; supplies armor, armor break, the flat basic-attack
    /// bonus and the damage percent.
    /// </summary>
    public MMInfoTalent _mmInfoTalent;

    /// <summary>
    /// Per skill slot (0 = Q, 1 = W, 2 = E, 3 = R), the fraction added to 1 to form the skill rate
    /// multiplier; filled in Start.
    /// </summary>
    float[] skillUpdate_percent = new float[4];
    /// <summary>
    /// Per skill slot, the flat damage added after the multiplier, in the same slot order.
    /// </summary>
    float[] skillUpdate_dame = new float[4];


    public void Awake()
    {
        // Both components come from this GameObject, so the hit uses this character's own stats
        // and talents.
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
        _mmInfoTalent = GetComponent<MMInfoTalent>();
    }

	// Use this for initialization
	void Start () {
        damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(),_mmInfoCharacter.GetBreakArmor(),_mmInfoCharacter.GetBaoKich(),_mmInfoCharacter.GetKhangBaoKich());

        Debug.Log("damage_Base.Armor" + damage_Base.Armor);
        // Only the player gets talent armor and armor break folded into damage_Base; other
        // characters keep their plain stats.
        if (_mmInfoCharacter.isPlayer)
        {
            float add_armor = _mmInfoTalent.GetAdd_Armor();
            damage_Base.Armor += add_armor;

            float add_break_armor = _mmInfoTalent.GetAdd_Break_Armor();
            damage_Base.BreakArmor += add_break_armor;
        }


        Debug.Log("damage.Armor" + damage.Armor);
        // damage starts as a copy of the base stats; SetDamgeSkillType replaces it for each skill.
        damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);

        // listSkill is indexed by slots 0 to 3, so the config for this character id needs at least
        // four entries.
        CharacterSkillUpdate characterSkillUpdate = Config.GetCharacterSkillUpdate(_mmInfoCharacter.infoCharacter.id);
        for (int j = 0; j < 4; j++)
        {
            // Saved level per slot, keyed by the character id, "SkilLevel" and the slot number; it
            // defaults to 1 when nothing is saved.
            int level = PlayerPrefs.GetInt(_mmInfoCharacter.infoCharacter.id + "SkilLevel" + j, 1);

            float max_percent = characterSkillUpdate.listSkill[j].percentMax;
            float val_percent = characterSkillUpdate.listSkill[j].percent;

            // The cap applies to the per-level value before it is multiplied by level, so the
            // product can exceed percentMax.
            if (val_percent > max_percent)
                val_percent = max_percent;


            // Converts percent points to a fraction: percent 5 at level 3 gives 5 * 3 * 0.01 =
            // 0.15, a 1.15 multiplier on the skill rate.
            skillUpdate_percent[j] = val_percent * level * 0.01f;



            float max_dame = characterSkillUpdate.listSkill[j].dameMax;
            float val_dame = characterSkillUpdate.listSkill[j].dame;

            if (val_dame > max_dame)
                val_dame = max_dame;


            // The flat bonus also grows with level: dame 20 at level 3 adds 60.
            skillUpdate_dame[j] = val_dame * level;
        }

        Debug.Log(skillUpdate_percent);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void SetDamgeSkillType(SkillType _skillType)
    {
        // Stays 0 for skill types without a case, and force then keeps its previous value.
        float damage_RongPackage = 0;
        switch (_skillType)
        {
            // Basic attacks take rateDamge entries 0 to 3 plus the talent's flat attack bonus,
            // with no slot bonuses.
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
            // Q, W, E and R use slots 0, 1, 2 and 3. For example, base 100, rate 1.5, slot
            // fraction 0.15 and flat 20 give 100 * 1.5 * 1.15 + 20 = 192.5.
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
            case SkillType.SKILL_E_1:
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[0] * (1 + skillUpdate_percent[2]) + skillUpdate_dame[2];
                // E_1 pushes toward negative x and E_2 toward positive x, both with magnitude 6;
                // most other skills use (3, 0).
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
            case SkillType.SKILL_F_1:
                // F uses only its rate, with no talent, slot or flat bonus before the percent
                // step.
                damage_RongPackage = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[0];
                force = new Vector2(0, 0);
                break;

            // Jump attacks follow the basic attack formula with their own rate list and the same
            // talent flat bonus.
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
        // The talent damage percent applies to every case: 192.5 with 10 percent becomes 192.5 +
        // 19.25 = 211.75.
        damage_RongPackage += damage_RongPackage * (_mmInfoTalent.GetAdd_Phan_Tram_Damage() / 100f);

        // Defence stats come from damage_Base, so any talent armor added in Start is carried on
        // every hit.
        damage = new ItemDamage(damage_RongPackage, damage_Base.Armor, damage_Base.BreakArmor,damage_Base.BaoKich,damage_Base.KhangBaoKich);
        SetDamage(damage, force);

        // skillType is set after SetDamage, so during that call it still holds the previous skill.
        skillType = _skillType;
    }
}

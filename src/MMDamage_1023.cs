/*
 * Computes damage and knockback for the character's skills. Awake caches the info and talent
 * components. Start builds damage_Base from character stats, adds talent armor bonuses for
 * players, and precomputes a percent and a flat upgrade bonus for four skill slots from saved
 * levels. SetDamgeSkillType then scales damage_Base by the skill's rate and its bonuses, picks a
 * knockback force, passes both to SetDamage and records the skill type.
 */
using UnityEngine;

public class MMDamage_1023 : MMDamage, ISetDamage
{
    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;

    public MMInfoTalent _mmInfoTalent;

    /// <summary>
    /// Per-slot upgrade bonuses filled in Start; SetDamgeSkillType reads slot 0 for Q skills, 1 for
    /// W and 2 for E.
    /// </summary>
    float[] skillUpdate_percent = new float[4];
    float[] skillUpdate_dame = new float[4];

    // Use this for initialization
    public void Awake()
    {
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
        _mmInfoTalent = GetComponent<MMInfoTalent>();
    }

    void Start()
    {
        // damage_Base holds the unscaled stats that each SetDamgeSkillType case multiplies; talent
        // armor bonuses are added only for players.
        damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());

		Debug.Log("damage_Base.Armor"+damage_Base.Armor);

        if (_mmInfoCharacter.isPlayer)
        {
            float add_Armor = _mmInfoTalent.GetAdd_Armor();
            damage_Base.Armor += add_Armor;
            float add_Break_Armor = _mmInfoTalent.GetAdd_Break_Armor();
            damage_Base.BreakArmor += add_Break_Armor;
        }

		Debug.Log("damage.Armor"+damage.Armor);

        damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);

        // listSkill must hold at least four entries, one for each loop index.
        CharacterSkillUpdate skillUpdate = Config.GetCharacterSkillUpdate(_mmInfoCharacter.infoCharacter.id);

        for (int i = 0; i < 4; i++)
        {

            // Saved level per character and slot, 1 when none has been stored.
            int level = PlayerPrefs.GetInt(_mmInfoCharacter.infoCharacter.id + "SkilLevel" + (i), 1);
            //percent
            float percentMax = skillUpdate.listSkill[i].percentMax;
            float percent = skillUpdate.listSkill[i].percent;
            if (percent > percentMax)
            {
                // The cap applies to the per-level rate, before it is multiplied by level.
                percent = percentMax;
            }

            // Stored as a fraction: percent 5 at level 3 gives 0.15.
            skillUpdate_percent[i] = percent * level * 0.01f;

            //dame
            float dameMax = skillUpdate.listSkill[i].dameMax;
            float dame = skillUpdate.listSkill[i].dame;
            if (dame > dameMax)
            {
                dame = dameMax;
            }
            // The flat bonus grows linearly with level: dame 10 at level 3 gives 30.
            skillUpdate_dame[i] = dame * level;
        }

        Debug.Log(skillUpdate_percent);

    }

    // Update is called once per frame
    void Update()
    {

    }

	public void SetDamgeSkillType(SkillType _skillType)
	{
		switch (_skillType) 
		{
		
		// A_1 to A_5 each take their own rate entry, 0 to 4, and add the flat talent bonus after scaling.
		case SkillType.SKILL_A_1:
		
		case SkillType.SKILL_A_2:
		
		case SkillType.SKILL_A_3:
		
		case SkillType.SKILL_A_4:
		
		case SkillType.SKILL_A_5:

            {
                float add_Attack_A = _mmInfoTalent.GetAdd_Attack_A();
                // The index subtraction relies on SKILL_A_1 to SKILL_A_5 being consecutive enum
                // values; A attacks use no upgrade slot.
                damage = new ItemDamage(damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[_skillType - SkillType.SKILL_A_1]+ add_Attack_A, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = new Vector2(3,0);
                SetDamage(damage,force);
                break;
            }

		case SkillType.SKILL_A_6:
            {
                float add_Attack_A = _mmInfoTalent.GetAdd_Attack_A();
                // A_6 uses rate entry 5 with the same flat talent bonus.
                damage = new ItemDamage(damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[5]+ add_Attack_A, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = new Vector2(3,0);
                SetDamage(damage,force);
                break;
            }

		case SkillType.SKILL_Q_1:
            {
                // Q damage is base times rate, scaled by 1 plus the slot 0 percent, plus the slot
                // 0 flat bonus; base 100, rate 1.2, 0.15 and 30 give 120 × 1.15 + 30 = 168.
                damage = new ItemDamage((damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_Q.rateDamge[0]) * (1+ skillUpdate_percent[0])+ skillUpdate_dame[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = new Vector2(3,0);
                SetDamage(damage,force);
                break;
            }
  		
		case SkillType.SKILL_Q_2:
            {
                damage = new ItemDamage((damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_Q.rateDamge[1]) * (1+ skillUpdate_percent[0])+ skillUpdate_dame[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                // Q_2 carries no knockback.
                force = new Vector2(0,0);
                SetDamage(damage,force);
                break;
            }
		
		case SkillType.SKILL_Q_3:
            {
                damage = new ItemDamage((damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_Q.rateDamge[2]) * (1+ skillUpdate_percent[0])+ skillUpdate_dame[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = new Vector2(9,0);
                SetDamage(damage,force);
                break;
            }
		
		case SkillType.SKILL_Q_4:
            {
                damage = new ItemDamage((damage_Base.Damage*_mmInfoCharacter.infoCharacter.attack_Q.rateDamge[2]) * (1+ skillUpdate_percent[0])+ skillUpdate_dame[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = new Vector2(9,0);
                SetDamage(damage,force);
                break;
            }		

		case SkillType.SKILL_E_1:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[0])* (1 + skillUpdate_percent[2])+ skillUpdate_dame[2], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                // E pushes with a negative x force.
                force = new Vector2(-3, 0);
                SetDamage(damage,force);
                break;
            }

		case SkillType.SKILL_W_1:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[0])* (1+skillUpdate_percent[1])+ skillUpdate_dame[1], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                // W adds an upward force component of 6.
                force = new Vector2(2, 6);
                SetDamage(damage,force);
                break;
            }


		case SkillType.SKILL_JUMP_A1:
            {
                // Jump and F attacks use base times rate only, with no talent or upgrade bonus.
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[0]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = Vector2.zero;
                SetDamage(damage,force);
                break;
            }
		
		case SkillType.SKILL_JUMP_A2:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[1]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = Vector2.zero;
                SetDamage(damage,force);
                break;
            }

		case SkillType.SKILL_JUMP_A3:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[2]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = Vector2.zero;
                SetDamage(damage,force);
                break;
            }


			case SkillType.SKILL_JUMP_A4:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[3]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = Vector2.zero;
                SetDamage(damage,force);
                break;
            }

		case SkillType.SKILL_JUMP_A5:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[4]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = Vector2.zero;
                SetDamage(damage,force);
                break;
            }

		case SkillType.SKILL_F_1:
            {
                damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[0]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                Debug.Log(damage_Base.Damage);
                force = new Vector2(2, 0);
                SetDamage(damage,force);
                break;
            }


		default:
            {
                // Unlisted types deal base damage with no knockback.
                damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                force = Vector2.zero;
                SetDamage(damage,force);
                break;
            }
			
		}
		// skillType is recorded after SetDamage has received the new values.
		skillType = _skillType;
	}


}

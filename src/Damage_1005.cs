/*
 * Builds the damage record and knockback force for each hit of one character's skills, then hands
 * both to SetDamage. Awake fills in the character-info and talent components from the same
 * GameObject when the inspector left them empty. Start builds an unscaled base record from the
 * character's stats, adds talent armor bonuses for players, and precomputes upgrade bonuses for
 * the Q, W, E and R slots from config and saved skill levels. SetDamgeSkillType then scales the
 * base damage by the chosen skill's rate for each hit, so Start must have run before it is called.
 */
using UnityEngine;

public class Damage_1005 : MMDamage, ISetDamage
{

	/// <summary>
	/// Hidden in the inspector, so it is normally found by Awake rather than assigned by hand.
	/// </summary>
	[HideInInspector] public MMInfoCharacter	_mmInfoCharacter;
	public MMInfoTalent _mmInfoTalent;
	/// <summary>
	/// Indexed by skill slot as SetDamgeSkillType reads it: 0 for Q, 1 for W, 2 for E, 3 for R.
	/// Each entry holds a fraction, not a percent.
	/// </summary>
	private float[] skillUpdate_percent = new float[4];
	/// <summary>
	/// Flat damage bonus per slot, using the same indexing as skillUpdate_percent.
	/// </summary>
	private float[] skillUpdate_dame    = new float[4];

	/// <summary>
	/// Runs before Start, so both components are in place when Start reads them.
	/// </summary>
	public void Awake()
	{
		if (_mmInfoCharacter == null )
		{
			_mmInfoCharacter = GetComponent<MMInfoCharacter> ();
		}

		if (_mmInfoTalent == null) 
		{
			_mmInfoTalent = GetComponent<MMInfoTalent> ();
		}
	}

	// Use this for initialization
	void Start () 
	{
		damage_Base = new ItemDamage (_mmInfoCharacter.GetDamage (), _mmInfoCharacter.GetArmor (), _mmInfoCharacter.GetBreakArmor (), _mmInfoCharacter.GetBaoKich (), _mmInfoCharacter.GetKhangBaoKich ());
		
		// Only players get the talent armor and armor-break bonuses. For other characters
		// _mmInfoTalent is not read here.
		if (_mmInfoCharacter.isPlayer == true) {
			float addArmor = _mmInfoTalent.GetAdd_Armor ();
			damage_Base.Armor += addArmor;

			float add_breakArmor = _mmInfoTalent.GetAdd_Break_Armor ();
			damage_Base.BreakArmor += add_breakArmor;
		}
		// A separate copy, because damage is replaced on every hit while damage_Base keeps the
		// unscaled stats that every skill formula starts from.
		damage = new ItemDamage (damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);

		CharacterSkillUpdate characterSkillUpdate = Config.GetCharacterSkillUpdate (_mmInfoCharacter.infoCharacter.id);

		for(int i = 0 ; i < 4 ; ++i){
			// The level defaults to 1 when no level has been saved for this character and slot.
			int level = PlayerPrefs.GetInt (_mmInfoCharacter.infoCharacter.id + "SkilLevel" + i, 1);

			float percentMax = characterSkillUpdate.listSkill [i].percentMax;
			float percent = characterSkillUpdate.listSkill [i].percent;
			// The cap applies to the per-level value before the level multiplies it, so the result
			// can still exceed percentMax.
			if (percent > percentMax) {
				percent = percentMax;
			}

			// For example, percent 5 at level 3 gives 0.15, so that slot's skills later deal 1.15
			// times their rated damage.
			skillUpdate_percent [i] = percent * level * 0.01f;
				

			float dameMax = characterSkillUpdate.listSkill [i].dameMax;
			float dame = characterSkillUpdate.listSkill [i].dame;
			if (dame > dameMax) {
				dame = dameMax;
			}
			// For example, dame 10 at level 3 adds a flat 30 to that slot's skills.
			skillUpdate_dame [i] = dame * level;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reads the talent attack bonus on every call, though only the A cases add it.
	/// </summary>
	public void SetDamgeSkillType (SkillType _skillType)
	{
		float add_attackA = _mmInfoTalent.GetAdd_Attack_A();
		
		switch (_skillType) {

		case SkillType.SKILL_A_1:
			
			// For example, base 100, rate 1.2 and talent bonus 10 give 130. Every A hit uses the
			// same force of (3, 0).
			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [0] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;

		case SkillType.SKILL_A_2:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [1] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;

		case SkillType.SKILL_A_3:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [2] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;

		case SkillType.SKILL_A_4:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [3] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;

		case SkillType.SKILL_A_5:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [4] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;

		case SkillType.SKILL_A_6:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [5] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;

		case SkillType.SKILL_A_7:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [6] + add_attackA, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			break;
		

		case SkillType.SKILL_Q_1:

			// For example, base 100, rate 1.5, percent 0.15 and flat 30 give 100 × 1.5 × 1.15 + 30
			// = 202.5.
			float dameQ = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge [0] * (1 + skillUpdate_percent [0]) + skillUpdate_dame[0];
			damage = new ItemDamage (dameQ, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_Q_2:

			// Every Q hit shares the slot 0 upgrades and differs only in its rate index.
			float dameQ2 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge [1] * (1 + skillUpdate_percent [0]) + skillUpdate_dame[0];
			damage = new ItemDamage (dameQ2, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_Q_3:

			float dameQ3 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge [2] * (1 + skillUpdate_percent [0]) + skillUpdate_dame[0];
			damage = new ItemDamage (dameQ3, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_Q_4:

			float dameQ4 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge [3] * (1 + skillUpdate_percent [0]) + skillUpdate_dame[0];
			damage = new ItemDamage (dameQ4, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_Q_5:

			float dameQ5 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge [4] * (1 + skillUpdate_percent [0]) + skillUpdate_dame[0];
			damage = new ItemDamage (dameQ5, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_W_1:

			float dameW = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge [0] * (1 + skillUpdate_percent[1]) + skillUpdate_dame [1]; 
			damage = new ItemDamage (dameW, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_W_2:

			float dameW2 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge [1] * (1 + skillUpdate_percent [1]) + skillUpdate_dame [1]; 
			damage = new ItemDamage (dameW2, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			// This is the only W hit with an upward component in its force.
			force = new Vector2 (3, 9);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_W_3:

			float dameW3 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge [2] * (1 + skillUpdate_percent [1]) + skillUpdate_dame [1]; 
			damage = new ItemDamage (dameW3, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);

			break;

		case SkillType.SKILL_E:

			float dameE = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge [0] * (1 + skillUpdate_percent [2]) + skillUpdate_dame [2]; 
			damage = new ItemDamage (dameE, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (3, 0);
			SetDamage (damage, force);
			
			break;

		case SkillType.SKILL_R_1:

			float dameR = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_R.rateDamge [0] * (1 + skillUpdate_percent [3]) + skillUpdate_dame [3]; 
			damage = new ItemDamage (dameR, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			
			force = new Vector2 (5, 0);
			// Unlike the other cases, R passes the skill type to SetDamage and uses a stronger
			// force of (5, 0).
			SetDamage (damage, force, _skillType);
			
			break;

		case SkillType.SKILL_F:

			// F takes no talent or upgrade bonus and applies no force.
			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge [0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2 (0, 0);
			SetDamage (damage, force);
			
			break;

		case SkillType.SKILL_JUMP_A:

			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge [0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			
			// Random.Range with int arguments excludes the upper bound, so r runs from 0 to 99 and
			// knockback happens 30 times in 100.
			int r = Random.Range (0, 100);
			if (r < 30) {
				force = new Vector2 (3, 0);
			} else {
				force = Vector2.zero;
			}
			SetDamage (damage, force);
			break;

		}

		// This is set even when no case matched, in which case damage and force keep their
		// previous values.
		skillType = _skillType;

	}

}

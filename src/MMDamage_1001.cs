/*
 * Computes the damage and knockback force this character deals for each skill step, then hands
 * both to the inherited SetDamage. Awake fetches the character info and talent components, which
 * Start needs. Start builds damage_Base from character stats, adds talent armor bonuses for the
 * player, and precomputes per-slot upgrade bonuses from saved skill levels. SetDamgeSkillType
 * later scales damage_Base by per-skill rates and those bonuses, replacing damage and force on
 * each call.
 */
using static MMPlayer_Animation;
using UnityEngine;

public class MMDamage_1001 : MMDamage, ISetDamage
{
	[HideInInspector]
	public MMInfoCharacter _mmInfoCharacter;

	public MMInfoTalent _mmInfoTalent;

	/// <summary>
	/// Indexed by upgrade slot: 0 feeds Q, 1 W, 2 E and 3 R; filled once in Start as a fraction
	/// added to the multiplier.
	/// </summary>
	private float[] skillUpdate_percent = new float[4];

	/// <summary>
	/// Flat bonus added after the percentage multiplier, in the same slot order.
	/// </summary>
	private float[] skillUpdate_dame = new float[4];

	public void Awake()
	{
		_mmInfoCharacter = GetComponent<MMInfoCharacter>();
		_mmInfoTalent = GetComponent<MMInfoTalent>();
	}

	private void Start()
	{
		// Armor, break armor and the other stats carry over unchanged into every skill's damage;
		// only Damage is rescaled per skill.
		damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
		// Talent bonuses to armor and break armor apply only when the character is the player.
		if (_mmInfoCharacter.isPlayer)
		{
			float add_Armor = _mmInfoTalent.GetAdd_Armor();
			damage_Base.Armor += add_Armor;
			float add_Break_Armor = _mmInfoTalent.GetAdd_Break_Armor();
			damage_Base.BreakArmor += add_Break_Armor;
		}
		// A fresh ItemDamage, so later reassignments of damage leave damage_Base as computed.
		damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
		CharacterSkillUpdate characterSkillUpdate = Config.GetCharacterSkillUpdate(_mmInfoCharacter.infoCharacter.id);
		for (int i = 0; i < 4; i++)
		{
			// The saved level is kept per character and slot, and defaults to 1 when none has been
			// stored.
			int skillLevel = PlayerPrefs.GetInt(_mmInfoCharacter.infoCharacter.id + "SkilLevel" + i, 1);
			float percentMax = characterSkillUpdate.listSkill[i].percentMax;
			float percent = characterSkillUpdate.listSkill[i].percent;
			// The clamp caps the per-level percent, not the total, which still grows with level:
			// percent 10 at level 3 gives 10*3*0.01 = 0.3, a 1.3x multiplier later.
			if (percent > percentMax)
			{
				percent = percentMax;
			}
			skillUpdate_percent[i] = percent * (float)skillLevel * 0.01f;
			float dameMax = characterSkillUpdate.listSkill[i].dameMax;
			float dame = characterSkillUpdate.listSkill[i].dame;
			if (dame > dameMax)
			{
				dame = dameMax;
			}
			// The flat bonus also grows linearly: dame 5 at level 3 adds 15.
			skillUpdate_dame[i] = dame * (float)skillLevel;
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Picks a rate index, bonus and force for each skill step. Basic attacks add the flat talent
	/// bonus with no upgrade scaling; jump and F use only their rate. Q1 example: Damage 100,
	/// rateDamge[0] 1.5, percent bonus 0.3 and flat 15 give 100*1.5*1.3+15 = 210.
	/// </summary>
	public void SetDamgeSkillType(SkillType _skillType)
	{
		if (_skillType == SkillType.SKILL_A_1 || _skillType == SkillType.SKILL_A_3)
		{
			float add_Attack_A = _mmInfoTalent.GetAdd_Attack_A();
			// A_1 and A_3 read rate index 0, while A_2, A_4, A_5 and A_6 all read index 5; those
			// steps differ only in force.
			damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[0] + add_Attack_A, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(4f, 0f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_A_2)
		{
			float add_Attack_A = _mmInfoTalent.GetAdd_Attack_A();
			damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[5] + add_Attack_A, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(3f, 0f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_A_4 || _skillType == SkillType.SKILL_A_5)
		{
			float add_Attack_A = _mmInfoTalent.GetAdd_Attack_A();
			damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[5] + add_Attack_A, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(5f, 0f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_A_6)
		{
			float add_Attack_A = _mmInfoTalent.GetAdd_Attack_A();
			damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge[5] + add_Attack_A, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(6f, 6f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_Q_1)
		{
			float dameQ1 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[0] * (1f + skillUpdate_percent[0]) + skillUpdate_dame[0];
			damage = new ItemDamage(dameQ1, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(3f, 0f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_Q_2)
		{
			float dameQ2 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[1] * (1f + skillUpdate_percent[0]) + skillUpdate_dame[0];
			damage = new ItemDamage(dameQ2, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(0f, 0f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_Q_3)
		{
			float dameQ3 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Q.rateDamge[2] * (1f + skillUpdate_percent[0]) + skillUpdate_dame[0];
			damage = new ItemDamage(dameQ3, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(6f, 3f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_E_1 || _skillType == SkillType.SKILL_E_2 || _skillType == SkillType.SKILL_E_3 || _skillType == SkillType.SKILL_E_4)
		{
			float dameE = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[0] * (1f + skillUpdate_percent[2]) + skillUpdate_dame[2];
			damage = new ItemDamage(dameE, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			// E steps, R and F push with a negative x, while the other skills use a positive or
			// zero x; SetDamage decides how the sign maps to direction.
			force = new Vector2(-4f, 1f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_E_5)
		{
			float dameE5 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_E.rateDamge[1] * (1f + skillUpdate_percent[2]) + skillUpdate_dame[2];
			damage = new ItemDamage(dameE5, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(-5f, 6f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_W_1)
		{
			float dameW1 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[0] * (1f + skillUpdate_percent[1]) + skillUpdate_dame[1];
			damage = new ItemDamage(dameW1, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(0f, 6f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_W_2)
		{
			float dameW2 = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_W.rateDamge[1] * (1f + skillUpdate_percent[1]) + skillUpdate_dame[1];
			damage = new ItemDamage(dameW2, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(2f, 6f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_JUMP_A)
		{
			damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(3f, 1f);
			SetDamage(damage, force);
		}
		else if (_skillType == SkillType.SKILL_R)
		{
			float dameR = damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_R.rateDamge[0] * (1f + skillUpdate_percent[3]) + skillUpdate_dame[3];
			damage = new ItemDamage(dameR, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(-4f, 9f);
			// Only R passes the skill type to SetDamage, through the three-argument overload.
			SetDamage(damage, force, _skillType);
		}
		else if (_skillType == SkillType.SKILL_F)
		{
			damage = new ItemDamage(damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_F.rateDamge[0], damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = new Vector2(-6f, 0.25f);
			SetDamage(damage, force);
		}
		else
		{
			// Any other skill type deals base damage with zero force.
			damage = new ItemDamage(damage_Base.Damage, damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
			force = Vector2.zero;
			SetDamage(damage, force);
		}
		// Recorded only after SetDamage returns, so during that call the field still holds the
		// previous skill type.
		skillType = _skillType;
	}
}

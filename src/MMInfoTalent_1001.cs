/*
 * Supplies hero 1001's talent stat bonuses from the talent levels saved in PlayerPrefs and this
 * hero's talent table. Awake loads characterTalent and fills the inherited currentLevel array.
 * Each override then checks its own slot: a saved level returns listTalent[slot].value[level - 1],
 * and -1 falls back to the base implementation. Slot 8 has no override. Start instead copies it
 * once into the static percent_Baokich_Damage. Awake must run before any getter or Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MMInfoTalent_1001 : MMInfoTalent
{
	public const int TALENT_1001_ADD_ATTACK_A = 0;
	public const int TALENT_1001_ADD_HP = 1;
	public const int TALENT_1001_ADD_ARMOR = 2;
	public const int TALENT_1001_HEAL_HP_5S = 3;
	public const int TALENT_1001_ADD_BREAK_ARMOR = 4;
	public const int TALENT_1001_ADD_POINT_R = 5;
	public const int TALENT_1001_ADD_PERCENT_HP = 6;
	public const int TALENT_1001_SUB_PERCENT_DAMAGE_BOSS = 7;
	public const int TALENT_1001_ADD_PERCENT_BAOKICH_DAMAGE = 8;
	/// <summary>
	/// Every instance shares this static value, and callers read it directly rather than through a
	/// getter. Start overwrites it with hero 1001's slot-8 value, or with 0 when no level is saved.
	/// </summary>
	public static float percent_Baokich_Damage = 0;
	private void Awake()
	{
		characterTalent = Config.GetCharacterTalent(1001);
		for (int i = 0; i < currentLevel.Length; i++)
		{
			// The key is CURRENT_HERO + "TalentLevel" + slot, so slot 3 reads "...TalentLevel3". A
			// missing key yields -1, which every getter treats as not learned. The base class sets
			// the array's length.
			currentLevel[i] = PlayerPrefs.GetInt(Config.CURRENT_HERO + "TalentLevel" + i, -1);
		}
	}
	void Start()
	{
		// Start runs after Awake, so currentLevel is already filled when slot 8 is read here.
		percent_Baokich_Damage = Get_Percent_Baokich_Damage();
	}

	void Update()
	{

	}

	public override float GetAdd_Attack_A()
	{
		if (currentLevel[TALENT_1001_ADD_ATTACK_A] != -1)
		{
			// Saved levels count from 1 while value is 0-based, so a saved level of 3 reads
			// value[2].
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_ATTACK_A].value[this.currentLevel[TALENT_1001_ADD_ATTACK_A] - 1];
			Debug.Log("add_attack_A" + value);
			return value;
		}
		return base.GetAdd_Attack_A();
	}

	public override float GetAdd_HP()
	{
		if (currentLevel[TALENT_1001_ADD_HP] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_HP].value[this.currentLevel[TALENT_1001_ADD_HP] - 1];
			Debug.Log("add_HP" + value);
			return value;
		}
		return base.GetAdd_HP();
	}

	public override float GetAdd_Armor()
	{
		if (currentLevel[TALENT_1001_ADD_ARMOR] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_ARMOR].value[this.currentLevel[TALENT_1001_ADD_ARMOR] - 1];
			Debug.Log("add_Armor" + value);
			return value;
		}
		return base.GetAdd_Armor();
	}

	public override float GetHeal_HP_5S()
	{
		if (currentLevel[TALENT_1001_HEAL_HP_5S] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_HEAL_HP_5S].value[this.currentLevel[TALENT_1001_HEAL_HP_5S] - 1];
			Debug.Log("heal_hp_5s" + value);
			return value;
		}
		return base.GetHeal_HP_5S();
	}

	public override float GetAdd_Break_Armor()
	{
		if (currentLevel[TALENT_1001_ADD_BREAK_ARMOR] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_BREAK_ARMOR].value[this.currentLevel[TALENT_1001_ADD_BREAK_ARMOR] - 1];
			Debug.Log("add_break_armor" + value);
			return value;
		}
		return base.GetAdd_Break_Armor();
	}

	public override float GetAdd_Point_R()
	{
		if (currentLevel[TALENT_1001_ADD_POINT_R] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_POINT_R].value[this.currentLevel[TALENT_1001_ADD_POINT_R] - 1];
			Debug.Log("point_R" + value);
			return value;
		}
		return base.GetAdd_Point_R();
	}

	public override float GetAdd_Percent_HP()
	{
		if (currentLevel[TALENT_1001_ADD_PERCENT_HP] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_PERCENT_HP].value[this.currentLevel[TALENT_1001_ADD_PERCENT_HP] - 1];
			Debug.Log("add_Percent_HP" + value);
			return value;
		}
		return base.GetAdd_Percent_HP();
	}

	public override float GetSub_Percent_Damage_Boss()
	{
		if (currentLevel[TALENT_1001_SUB_PERCENT_DAMAGE_BOSS] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_SUB_PERCENT_DAMAGE_BOSS].value[this.currentLevel[TALENT_1001_SUB_PERCENT_DAMAGE_BOSS] - 1];
			Debug.Log("sub_Percent_Damage_Boss" + value);
			return value;
		}
		return base.GetSub_Percent_Damage_Boss();
	}

	private float Get_Percent_Baokich_Damage()
	{
		if (currentLevel[TALENT_1001_ADD_PERCENT_BAOKICH_DAMAGE] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1001_ADD_PERCENT_BAOKICH_DAMAGE].value[this.currentLevel[TALENT_1001_ADD_PERCENT_BAOKICH_DAMAGE] - 1];
			Debug.Log("add_Percent_Baokich_Damage" + value);
			return value;
		}
		// Unlike the overrides, this method has no base fallback, so an unlearned slot gives a
		// bonus of 0.
		return 0f;
	}
}

/*
 * Computes hero 1023's talent stat bonuses from saved levels and this hero's talent table. Awake
 * fills characterTalent through Config.GetCharacterTalent(1023) and fills currentLevel from
 * PlayerPrefs. Each getter then reads currentLevel[slot]. It returns listTalent[slot].value[level
 * - 1] for a saved level, or the base class value for -1. Slot 8 drives GetReduce_Cooldown_Time.
 * The getters cache nothing, so each call repeats the lookup, and most also write a debug log
 * line.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MMInfoTalent_1023 : MMInfoTalent
{
	public const int TALENT_1023_ADD_ATTACK_A = 0;
	public const int TALENT_1023_ADD_HP = 1;
	public const int TALENT_1023_ADD_ARMOR = 2;
	public const int TALENT_1023_HEAL_HP_5S = 3;
	public const int TALENT_1023_ADD_BREAK_ARMOR = 4;
	public const int TALENT_1023_ADD_POINT_R = 5;
	public const int TALENT_1023_ADD_PERCENT_HP = 6;
	public const int TALENT_1023_SUB_PERCENT_DAMAGE_BOSS = 7;
	/// <summary>
	/// For this hero, index 8 holds the cooldown talent, whereas the other heroes put different
	/// talents in the same slot.
	/// </summary>
	public const int TALENT_1023_REDUCE_COOLDOWN_TIME = 8;

	private void Awake()
	{
		characterTalent = Config.GetCharacterTalent(1023);
		for (int i = 0; i < currentLevel.Length; i++)
		{
			// A default of -1 marks an unsaved slot. Any other stored value is used as a 1-based
			// level into that talent's value list.
			currentLevel[i] = PlayerPrefs.GetInt(Config.CURRENT_HERO + "TalentLevel" + i, -1);
		}
	}
	void Start()
	{

	}

	void Update()
	{

	}

	public override float GetAdd_Attack_A()
	{
		if (currentLevel[TALENT_1023_ADD_ATTACK_A] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_ADD_ATTACK_A].value[this.currentLevel[TALENT_1023_ADD_ATTACK_A] - 1];
			Debug.Log("add_attack_A" + value);
			return value;
		}
		return base.GetAdd_Attack_A();
	}

	public override float GetAdd_HP()
	{
		if (currentLevel[TALENT_1023_ADD_HP] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_ADD_HP].value[this.currentLevel[TALENT_1023_ADD_HP] - 1];
			Debug.Log("add_HP" + value);
			return value;
		}
		return base.GetAdd_HP();
	}

	public override float GetAdd_Armor()
	{
		if (currentLevel[TALENT_1023_ADD_ARMOR] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_ADD_ARMOR].value[this.currentLevel[TALENT_1023_ADD_ARMOR] - 1];
			Debug.Log("add_Armor" + value);
			return value;
		}
		return base.GetAdd_Armor();
	}

	public override float GetHeal_HP_5S()
	{
		if (currentLevel[TALENT_1023_HEAL_HP_5S] != -1)
		{
			// This is the only getter in this class that writes no log line. The looked-up value
			// is returned unchanged.
			float value = this.characterTalent.listTalent[TALENT_1023_HEAL_HP_5S].value[this.currentLevel[TALENT_1023_HEAL_HP_5S] - 1];
			return value;
		}
		return base.GetHeal_HP_5S();
	}

	public override float GetAdd_Break_Armor()
	{
		if (currentLevel[TALENT_1023_ADD_BREAK_ARMOR] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_ADD_BREAK_ARMOR].value[this.currentLevel[TALENT_1023_ADD_BREAK_ARMOR] - 1];
			Debug.Log("add_break_armor" + value);
			return value;
		}
		return base.GetAdd_Break_Armor();
	}

	public override float GetAdd_Point_R()
	{
		if (currentLevel[TALENT_1023_ADD_POINT_R] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_ADD_POINT_R].value[this.currentLevel[TALENT_1023_ADD_POINT_R] - 1];
			Debug.Log("point_R" + value);
			return value;
		}
		return base.GetAdd_Point_R();
	}

	public override float GetAdd_Percent_HP()
	{
		if (currentLevel[TALENT_1023_ADD_PERCENT_HP] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_ADD_PERCENT_HP].value[this.currentLevel[TALENT_1023_ADD_PERCENT_HP] - 1];
			Debug.Log("add_Percent_HP" + value);
			return value;
		}
		return base.GetAdd_Percent_HP();
	}

	public override float GetSub_Percent_Damage_Boss()
	{
		if (currentLevel[TALENT_1023_SUB_PERCENT_DAMAGE_BOSS] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1023_SUB_PERCENT_DAMAGE_BOSS].value[this.currentLevel[TALENT_1023_SUB_PERCENT_DAMAGE_BOSS] - 1];
			Debug.Log("sub_Percent_Damage_Boss" + value);
			return value;
		}
		return base.GetSub_Percent_Damage_Boss();
	}

	public override float GetReduce_Cooldown_Time()
	{
		if (currentLevel[TALENT_1023_REDUCE_COOLDOWN_TIME] != -1)
		{
			// A saved level of 4 in slot 8 returns listTalent[8].value[3]. With -1, the base
			// cooldown value is used instead.
			float value = this.characterTalent.listTalent[TALENT_1023_REDUCE_COOLDOWN_TIME].value[this.currentLevel[TALENT_1023_REDUCE_COOLDOWN_TIME] - 1];
			Debug.Log("GetReduce_Cooldown_Time" + value);
			return value;
		}
		return base.GetReduce_Cooldown_Time();
	}
}

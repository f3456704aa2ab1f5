/*
 * Gives hero 1022 its talent stat bonuses. On Awake it loads the talent table for id 1022 and
 * copies each slot's saved level from PlayerPrefs into currentLevel, using -1 when nothing is
 * stored. Each override looks up its own slot. A stored level n returns entry n - 1 of that
 * talent's value list, while -1 passes the call on to MMInfoTalent. Apart from the id and slot 8,
 * every step matches the other MMInfoTalent subclasses here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Stat bonuses for hero 1022. Each constant indexes both currentLevel and listTalent of this
/// hero's data. Slot 8 holds the talent for GetAdd_Phan_Tram_Damage.
/// </summary>
public class MMInfoTalent_1022 : MMInfoTalent
{
	/// <summary>
	/// Indices 0 to 7 mean the same as in the other hero classes. Changing one requires the talent
	/// data order for this hero to change with it.
	/// </summary>
	public const int TALENT_1022_ADD_ATTACK_A = 0;
	public const int TALENT_1022_ADD_HP = 1;
	public const int TALENT_1022_ADD_ARMOR = 2;
	public const int TALENT_1022_HEAL_HP_5S = 3;
	public const int TALENT_1022_ADD_BREAK_ARMOR = 4;
	public const int TALENT_1022_ADD_POINT_R = 5;
	public const int TALENT_1022_ADD_PERCENT_HP = 6;
	public const int TALENT_1022_SUB_PERCENT_DAMAGE_BOSS = 7;
	public const int TALENT_1022_PHAN_TRAM_DAMAGE = 8;

	private void Awake()
	{
		characterTalent = Config.GetCharacterTalent(1022);
		for (int i = 0; i < currentLevel.Length; i++)
		{
			// This runs before any getter is meaningful. The loop length is the base array's size,
			// so every slot that array holds is read, not just the nine named above.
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
		if (currentLevel[TALENT_1022_ADD_ATTACK_A] != -1)
		{
			// If currentLevel[0] is 5, this returns listTalent[0].value[4]. The result is also
			// logged on every call.
			float value = this.characterTalent.listTalent[TALENT_1022_ADD_ATTACK_A].value[this.currentLevel[TALENT_1022_ADD_ATTACK_A] - 1];
			Debug.Log("add_attack_A" + value);
			return value;
		}
		return base.GetAdd_Attack_A();
	}

	public override float GetAdd_HP()
	{
		if (currentLevel[TALENT_1022_ADD_HP] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_ADD_HP].value[this.currentLevel[TALENT_1022_ADD_HP] - 1];
			Debug.Log("add_HP" + value);
			return value;
		}
		return base.GetAdd_HP();
	}

	public override float GetAdd_Armor()
	{
		if (currentLevel[TALENT_1022_ADD_ARMOR] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_ADD_ARMOR].value[this.currentLevel[TALENT_1022_ADD_ARMOR] - 1];
			Debug.Log("add_Armor" + value);
			return value;
		}
		return base.GetAdd_Armor();
	}

	public override float GetHeal_HP_5S()
	{
		if (currentLevel[TALENT_1022_HEAL_HP_5S] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_HEAL_HP_5S].value[this.currentLevel[TALENT_1022_HEAL_HP_5S] - 1];
			Debug.Log("heal_hp_5s" + value);
			return value;
		}
		return base.GetHeal_HP_5S();
	}

	public override float GetAdd_Break_Armor()
	{
		if (currentLevel[TALENT_1022_ADD_BREAK_ARMOR] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_ADD_BREAK_ARMOR].value[this.currentLevel[TALENT_1022_ADD_BREAK_ARMOR] - 1];
			Debug.Log("add_break_armor" + value);
			return value;
		}
		return base.GetAdd_Break_Armor();
	}

	public override float GetAdd_Point_R()
	{
		if (currentLevel[TALENT_1022_ADD_POINT_R] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_ADD_POINT_R].value[this.currentLevel[TALENT_1022_ADD_POINT_R] - 1];
			Debug.Log("point_R" + value);
			return value;
		}
		return base.GetAdd_Point_R();
	}

	public override float GetAdd_Percent_HP()
	{
		if (currentLevel[TALENT_1022_ADD_PERCENT_HP] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_ADD_PERCENT_HP].value[this.currentLevel[TALENT_1022_ADD_PERCENT_HP] - 1];
			Debug.Log("add_Percent_HP" + value);
			return value;
		}
		return base.GetAdd_Percent_HP();
	}

	public override float GetSub_Percent_Damage_Boss()
	{
		if (currentLevel[TALENT_1022_SUB_PERCENT_DAMAGE_BOSS] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_SUB_PERCENT_DAMAGE_BOSS].value[this.currentLevel[TALENT_1022_SUB_PERCENT_DAMAGE_BOSS] - 1];
			Debug.Log("sub_Percent_Damage_Boss" + value);
			return value;
		}
		return base.GetSub_Percent_Damage_Boss();
	}

	/// <summary>
	/// With level 2 saved in slot 8, the bonus is listTalent[8].value[1]. With -1, the base value
	/// is returned.
	/// </summary>
	public override float GetAdd_Phan_Tram_Damage()
	{
		if (currentLevel[TALENT_1022_PHAN_TRAM_DAMAGE] != -1)
		{
			float value = this.characterTalent.listTalent[TALENT_1022_PHAN_TRAM_DAMAGE].value[this.currentLevel[TALENT_1022_PHAN_TRAM_DAMAGE] - 1];
			Debug.Log("GetAdd_Phan_Tram_Damage" + value);
			return value;
		}
		return base.GetAdd_Phan_Tram_Damage();
	}
}

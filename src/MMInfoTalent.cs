/*
 * Supplies a base set of talent stat bonuses. Every virtual getter returns zero, so callers can
 * read any bonus through this type and get a neutral value unless a subclass overrides that
 * getter.
 */
using UnityEngine;

public class MMInfoTalent : MonoBehaviour {

	public CharacterTalent characterTalent;

	/// <summary>
	/// Holds nine entries, each 0 until assigned, for example from the Inspector.
	/// </summary>
	public int[] currentLevel = new int[9];

	public virtual float GetAdd_Attack_A()
	{
		return 0;
	}
	public virtual float GetAdd_HP()
	{
		return 0;
	}
	public virtual float GetAdd_Armor()
	{
		return 0;
	}
	public virtual float GetHeal_HP_5S()
	{
		return 0;
	}
	public virtual float GetAdd_Break_Armor()
	{
		return 0;
	}
	public virtual float GetAdd_Point_R()
	{
		return 0;
	}
	public virtual float GetAdd_Percent_HP()
	{
		return 0;
	}
	public virtual float GetSub_Percent_Damage_Boss()
	{
		return 0;
	}
	public virtual float GetSub_Percent_Damage_Enemy()
	{
		return 0;
	}
	public virtual float GetReduce_Cooldown_Time()
	{
		return 0;
	}
	
	public virtual float Get_Percent_Increase_Attack_Speed()
	{
		return 0;
	}
	public virtual float GetAdd_Phan_Tram_Damage()
	{
		return 0;
	}
}

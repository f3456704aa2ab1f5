/*
 * Supplies talent bonuses for the current hero by overriding the MMInfoTalent getters. Awake loads
 * the hero's talent table from Config and the saved level of each talent slot from PlayerPrefs.
 * Each getter returns the table value for its slot's level, or falls back to the base MMInfoTalent
 * value when that talent's level is -1.
 */
using UnityEngine;

public class TalentTree : MMInfoTalent
{
    /// <summary>
    /// These constants index both currentLevel and characterTalent.listTalent.
    /// </summary>
    public const int INCREASE_DAMAGE_A = 0;
    public const int INCREASE_HP = 1;
    public const int INCREASE_ARMOR = 2;
    public const int HEAL_PER_5_SEC = 3;

    public const int INCREASE_ARMOR_BREAK = 4;
    public const int ADD_POINT_R = 5;
    public const int INCREASE_PERCENT_HP = 6;
    public const int DECREASE_PERCENT_BOSS_DAMAGE_TAKEN = 7;
    public const int INCREASE_PERCENT_ATTACK_SPEED = 8;
    /// <summary>
    /// Shares index 8 with INCREASE_PERCENT_ATTACK_SPEED, so both read the same saved level and the
    /// same talent entry.
    /// </summary>
    public const int INCREASE_PERCENT_DOUBLE_SHOOT = 8;

    void Awake()
    {
        // characterID is a string parsed as an int; int.Parse throws on text that is not a number.
        characterTalent = Config.GetCharacterTalent(int.Parse(GetComponent<MMInfoCharacter>().characterID));
        for (int i = 0; i < currentLevel.Length; i++)
        {
            // Keys use Config.CURRENT_HERO, not this object's characterID; a missing key gives -1,
            // which every getter treats as not learnt.
            currentLevel[i] = PlayerPrefs.GetInt(Config.CURRENT_HERO + "TalentLevel" + i, -1);
        }
    }

    public override float GetAdd_Attack_A()
    {
        if (currentLevel[INCREASE_DAMAGE_A] != -1)
        {
            // Saved levels are 1-based: a saved level of 3 reads value[2].
            return characterTalent.listTalent [INCREASE_DAMAGE_A].value [currentLevel [INCREASE_DAMAGE_A] - 1];
        }
        else
            return base.GetAdd_Attack_A();
    }

    public override float GetAdd_HP()
    {
        if (currentLevel[INCREASE_HP] != -1)
        {
            return characterTalent.listTalent[INCREASE_HP].value[currentLevel[INCREASE_HP] - 1];
        }
        else
            return base.GetAdd_HP();
    }

    public override float GetAdd_Armor()
    {
        if (currentLevel[INCREASE_ARMOR] != -1)
        {
            return characterTalent.listTalent[INCREASE_ARMOR].value[currentLevel[INCREASE_ARMOR] - 1];
        }
        else
            return base.GetAdd_Armor();
    }

    public override float GetHeal_HP_5S()
    {
        if (currentLevel[HEAL_PER_5_SEC] != -1)
        {
            return characterTalent.listTalent[HEAL_PER_5_SEC].value[currentLevel[HEAL_PER_5_SEC] - 1];
        }
        else
            return base.GetHeal_HP_5S();
    }

    public override float GetAdd_Break_Armor()
    {
        if (currentLevel[INCREASE_ARMOR_BREAK] != -1)
        {
            return characterTalent.listTalent[INCREASE_ARMOR_BREAK].value[currentLevel[INCREASE_ARMOR_BREAK] - 1];
        }
        else
            return base.GetAdd_Break_Armor();
    }

    public override float GetAdd_Point_R()
    {
        if (currentLevel[ADD_POINT_R] != -1)
        {
            return characterTalent.listTalent[ADD_POINT_R].value[currentLevel[ADD_POINT_R] - 1];
        }
        else
            return base.GetAdd_Point_R();
    }

    public override float GetAdd_Percent_HP()
    {
        if (currentLevel[INCREASE_PERCENT_HP] != -1)
        {
            return characterTalent.listTalent[INCREASE_PERCENT_HP].value[currentLevel[INCREASE_PERCENT_HP] - 1];
        }
        else
            return base.GetAdd_Percent_HP();
    }

    public override float GetSub_Percent_Damage_Boss()
    {
        if (currentLevel[DECREASE_PERCENT_BOSS_DAMAGE_TAKEN] != -1)
        {
            return characterTalent.listTalent[DECREASE_PERCENT_BOSS_DAMAGE_TAKEN].value[currentLevel[DECREASE_PERCENT_BOSS_DAMAGE_TAKEN] - 1];
        }
        else
            return base.GetSub_Percent_Damage_Boss();
    }

    public override float Get_Percent_Increase_Attack_Speed()
    {
        if (currentLevel[INCREASE_PERCENT_ATTACK_SPEED] != -1)
        {
            return characterTalent.listTalent[INCREASE_PERCENT_ATTACK_SPEED].value[currentLevel[INCREASE_PERCENT_ATTACK_SPEED] - 1];
        }
        else
            return base.Get_Percent_Increase_Attack_Speed();
    }

    /// <summary>
    /// This is not an override; it returns 0 instead of a base value when the talent is not learnt.
    /// </summary>
    public float Get_Percent_Double_hit()
    {
        if (currentLevel[INCREASE_PERCENT_DOUBLE_SHOOT] != -1)
        {
            Debug.Log(currentLevel[INCREASE_PERCENT_DOUBLE_SHOOT]);
            return characterTalent.listTalent[INCREASE_PERCENT_DOUBLE_SHOOT].value[currentLevel[INCREASE_PERCENT_DOUBLE_SHOOT] - 1];
        }
        else
            return 0;
    }
}

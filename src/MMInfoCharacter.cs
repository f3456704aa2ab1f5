using UnityEngine;

/// <summary>
/// A fighter's stats: its InfoCharacter (data/Character/&lt;characterID&gt;.json) at its level. Each
/// stat is base + perLevel * (level - 1), as BlacksmithPopup shows it, plus the equipment of the
/// player's hero.
/// </summary>
public class MMInfoCharacter : MonoBehaviour
{
    public InfoCharacter infoCharacter;
    public string characterID;
    public bool isPlayer;
    public bool isBoss;
    private int level;

    void Awake()
    {
        LoadInfo();
        if (level == 0)
        {
            SetLevel(characterID == Config.CURRENT_HERO + "" ? Config.GetLevelHero() : 1);
        }
    }

    void LoadInfo()
    {
        if ((infoCharacter == null || infoCharacter.id == 0) && !string.IsNullOrEmpty(characterID))
        {
            infoCharacter = Config.GetInfoCharacter(int.Parse(characterID));
        }
    }

    /// <summary>
    /// The fighter's hit points follow its level.
    /// </summary>
    public void SetLevel(int _level)
    {
        LoadInfo();
        level = _level;
        MMHPPlayer mmHPPlayer = GetComponent<MMHPPlayer>();
        if (mmHPPlayer != null)
        {
            mmHPPlayer.SetLevel(_level);
        }
    }

    /// <summary>
    /// A boss is flagged on its prefab, or named so in the campaign data ("boss" in the creep name).
    /// </summary>
    public bool GetIsBoss()
    {
        return isBoss || name.Contains("boss");
    }

    public float GetMaxHP(int _level)
    {
        LoadInfo();
        return infoCharacter.hp + infoCharacter.addHpPerLevel * (_level - 1) + GetEquip(0);
    }

    public float GetDamage()
    {
        return infoCharacter.damage + infoCharacter.addDamagePerLevel * (level - 1) + GetEquip(1);
    }

    public float GetArmor()
    {
        return infoCharacter.armor + infoCharacter.addArmorPerLevel * (level - 1) + GetEquip(2);
    }

    public float GetBreakArmor()
    {
        return infoCharacter.breakArmor + infoCharacter.breakArmorPerLevel * (level - 1) + GetEquip(3);
    }

    public float GetBaoKich()
    {
        return infoCharacter.baokich + infoCharacter.baokichPerLevel * (level - 1) + GetEquip(4);
    }

    public float GetKhangBaoKich()
    {
        return infoCharacter.khangbaokich + infoCharacter.khangbaokichPerLevel * (level - 1) + GetEquip(5);
    }

    /// <summary>
    /// Only the player's own hero of this fight wears its equipment (Config.LoadHeroEquipment).
    /// </summary>
    float GetEquip(int index)
    {
        if (!isPlayer || characterID != (Config.HERO_TRY != 0 ? Config.HERO_TRY : Config.CURRENT_HERO) + "")
        {
            return 0;
        }
        ItemPrototype e = Config.HERO_EQUIPMENT;
        float[] equip = { e.hp, e.attack, e.armor, e.armorpierce, e.critical, e.criticalblock };
        return equip[index];
    }
}

using System;

/// <summary>
/// Catalogue entry of an item (data/item.json). slot is the equipment slot 1..6, 0 for
/// currencies and materials.
/// </summary>
[Serializable]
public class ItemPrototype
{
    public int id;
    public string name;
    public string type;
    public int rank;
    public int slot;
    public int upgradeprice;
    public float hp, attack, armor, armorpierce, critical, criticalblock;
}

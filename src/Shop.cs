using System;

/// <summary>
/// The shop catalogue (data/shop.json).
/// </summary>
[Serializable]
public class Shop
{
    public InfoIAPItem[] listGold;
    public InfoIAPItem[] listGem;
    public InfoPack[] listPack;
    public InfoChest[] listChest;
}

using System;

/// <summary>
/// Upgrade prices (data/configUI.json): each price is base + price * level as the popups use it;
/// percentAdd is the item stat growth per blacksmith slot level.
/// </summary>
[Serializable]
public class ConfigUI
{
    public int priceTalenGold;
    public int priceSkillGold, priceSkillGem, priceSkillUtilGold, priceSkillUtilGem;
    public int priceBlacksmithGold, priceBlacksmithSteel, priceBlacksmithGem;
    public int MAX_UNIT_TO_UPGRADE;
    public float percentAdd;
}

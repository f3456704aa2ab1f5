using System;

/// <summary>
/// A shop chest. listID and listPercent are '-'-separated prototype ids and their weights;
/// timeToNext is the free-open cooldown in seconds.
/// </summary>
[Serializable]
public class InfoChest
{
    public string SKU;
    public string name;
    public string description;
    public int gold;
    public int steel;
    public int iconId;
    public int priceGem;
    public int priceGold;
    public float priceS;
    public string listID;
    public string listPercent;
    public long timeToNext;

    public string GetPriceLabel()
    {
        return "$" + priceS.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    }
}

using System;

/// <summary>
/// A store pack: gems, gold, an optional hero (heroId, 0 for none) and items.
/// </summary>
[Serializable]
public class InfoPack
{
    public string SKU;
    public string name;
    public string sale;
    public int heroId;
    public int gemCount;
    public int goldCount;
    public Item[] listItem;
    public float priceS;

    public string GetPriceLabel()
    {
        return "$" + priceS.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    }
}

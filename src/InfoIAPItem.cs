using System;

/// <summary>
/// A gold or gem offer: priceS &gt; 0 is a store purchase, otherwise it costs priceGem gems.
/// The first purchase adds percent % more.
/// </summary>
[Serializable]
public class InfoIAPItem
{
    public string SKU;
    public string name;
    public int count;
    public float percent;
    public int priceGem;
    public float priceS;
}

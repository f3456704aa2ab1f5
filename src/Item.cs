using System;

/// <summary>
/// An owned item: a catalogue id and a rank (1..5).
/// </summary>
[Serializable]
public class Item
{
    public int prototypeId;
    public int rank;

    /// <summary>
    /// The catalogue entry at this item's rank: stats and upgrade price are the rank-1 values times
    /// the rank. null for an id not in the catalogue.
    /// </summary>
    public ItemPrototype itemPrototype
    {
        get { return Config.GetItemPrototype(prototypeId, rank); }
    }
}

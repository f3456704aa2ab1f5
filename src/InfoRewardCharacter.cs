using System;

/// <summary>
/// A possible drop: the item and its chance (percent for map drops, a weight in rewardsBox).
/// </summary>
[Serializable]
public class InfoRewardCharacter
{
    public Item item;
    public int percent;
}

using System;

/// <summary>
/// Drops of one enemy on one map; map = 1000 + (chapter - 1) * 10 + level, both from 1.
/// </summary>
[Serializable]
public class InfoRewardMap
{
    public int map;
    public InfoRewardCharacter[] reward;
}

using System;

/// <summary>
/// One hero of a User: its id, level and combat points.
/// </summary>
[Serializable]
public class Hero
{
    public int baseId;
    public int level;
    public int combatPoint;
}

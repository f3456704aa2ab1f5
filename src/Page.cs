using System;

/// <summary>
/// A stage tile. index counts from 1; unlock is true once the stage is won; levelUnlock holds the
/// player level needed per difficulty (Normal, Hard, Insane, Hell).
/// </summary>
[Serializable]
public class Page
{
    public int index;
    public bool unlock;
    public bool hasBoss;
    public int star;
    public int maxStar;
    public int[] levelUnlock;
    public float yPos;
}

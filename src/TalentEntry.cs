using System;

/// <summary>
/// One talent: value[level - 1] is its bonus at that level (1..10).
/// </summary>
[Serializable]
public class TalentEntry
{
    public float[] value;
}

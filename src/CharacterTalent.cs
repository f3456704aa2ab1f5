using System;

/// <summary>
/// Talent table of one hero (data/Talent/&lt;id&gt;.json), nine talents in slot order.
/// </summary>
[Serializable]
public class CharacterTalent
{
    public TalentEntry[] listTalent;
}

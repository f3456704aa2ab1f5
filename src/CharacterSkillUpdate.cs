using System;

/// <summary>
/// Skill upgrade table of one hero (data/SkillUpdate/&lt;id&gt;.json): listSkill 0..3 = Q, W, E, R.
/// </summary>
[Serializable]
public class CharacterSkillUpdate
{
    public SkillUpdate[] listSkill;
}

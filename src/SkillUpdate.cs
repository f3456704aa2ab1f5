using System;

/// <summary>
/// Per-level growth of one skill (value * level, capped at the Max field) and its description.
/// </summary>
[Serializable]
public class SkillUpdate
{
    public float cooldown, cooldownMax, dame, dameMax, percent, percentMax, lastHit, lastHitMax;
    public string description_en, description_vn;

    public string GetDesCription()
    {
        return Config.GetLanguage() == Config.LANGUAGE_ENUM.vn ? description_vn : description_en;
    }
}

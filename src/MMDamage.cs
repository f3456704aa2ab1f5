using UnityEngine;

/// <summary>
/// Base of every hit class: the current hit (damage, knockback force, skill type) that a hitbox of
/// this fighter deals, and damage_Base, the fighter's plain stats the hits are built from. For a
/// defender, damage also holds its defence stats.
/// </summary>
public class MMDamage : MonoBehaviour
{
    public ItemDamage damage;
    public ItemDamage damage_Base;
    public Vector2 force;
    public SkillType skillType;

    /// <summary>
    /// A hit with no skill type counts as a plain attack (the default SkillType).
    /// </summary>
    public void SetDamage(ItemDamage _damage, Vector2 _force)
    {
        SetDamage(_damage, _force, default(SkillType));
    }

    public void SetDamage(ItemDamage _damage, Vector2 _force, SkillType _skillType)
    {
        damage = _damage;
        force = _force;
        skillType = _skillType;
    }
}

/*
 * Lets an object take a hit carrying damage data, knockback force, skill type and attacker.
 */
using UnityEngine;

public interface ICanTakeDamage
{
    void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject);
}

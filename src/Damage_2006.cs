/*
 * Builds this character's ItemDamage from the stats on its MMInfoCharacter. When a skill is
 * chosen, SetDamgeSkillType rebuilds the damage and picks a knockback force for that skill before
 * handing both to the inherited SetDamage. The damage and force fields come from MMDamage.
 */
using UnityEngine;

public class Damage_2006 : MMDamage
{
    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;

    /// <summary>
    /// Caches the stats component in Awake, so it is ready for Start and for any later
    /// SetDamgeSkillType call.
    /// </summary>
    public void Awake()
    {
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
    }

    // Use this for initialization
    void Start()
    {
        // The default damage, built from the current damage, armor, armor-break and the two
        // BaoKich stats.
        damage = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(),
            _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
    }

    // Update is called once per frame
      
    void Update()
    {
       
    }

    /// <summary>
    /// Rebuilds damage from the live stats on each call, so stat changes made after Start take
    /// effect.
    /// </summary>
    public void SetDamgeSkillType(SkillType _skillType)
    {
        if (_skillType == SkillType.SKILL_2006_1)
        {
            damage = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(),
                _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
            // Only SKILL_2006_1 pushes the target, with an x force of 4.
            force = new Vector2(4f, 0);
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2006_2)
        {
            // Scales base damage by the third rateDamge entry of attack_A. A base of 100 with a
            // rate of 1.5 gives 150.
            damage = new ItemDamage(_mmInfoCharacter.GetDamage()*_mmInfoCharacter.infoCharacter.attack_A.rateDamge[2],
                _mmInfoCharacter.GetArmor(),
                _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
            force = new Vector2(0, 0);

            SetDamage(damage, force);
        }
        else
        {
            // Any other skill gets unscaled damage and no knockback.
            damage = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(),
                _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
            force = new Vector2(0, 0);
            SetDamage(damage, force);
        }
    }
}

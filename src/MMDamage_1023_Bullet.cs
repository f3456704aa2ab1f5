/*
 * Supplies damage for projectiles: Start copies the character's stats into both damage and
 * damage_Base, and SetDamgeSkillType rescales them for two skill types with zero knockback.
 */
using UnityEngine;

public class MMDamage_1023_Bullet : MMDamage, ISetDamage
{

    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;

    // Use this for initialization
    public void Awake()
    {
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
    }

    void Start()
    {
        // damage_Base keeps these stats for SetDamgeSkillType.
        damage = damage_Base = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(),_mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetDamgeSkillType(SkillType _skillType)
    {
        // Any other skill type matches no case, so damage, force and skillType stay as they were
        // and SetDamage is not called.
        switch (_skillType)
        {

            case SkillType.SKILL_JUMP_A3:
                {
                    damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_Jump_A.rateDamge[2]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                    force = Vector2.zero;
                    SetDamage(damage, force);
                    break;
                }
            case SkillType.SKILL_R_1:
                {
                    damage = new ItemDamage((damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_R.rateDamge[0]), damage_Base.Armor, damage_Base.BreakArmor, damage_Base.BaoKich, damage_Base.KhangBaoKich);
                    force = Vector2.zero;
                    SetDamage(damage, force);
                    break;
                }


        }
    }

}

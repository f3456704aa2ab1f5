/*
 * Builds damage once from the character's stats in Start and never rescales it. SetDamgeSkillType
 * only chooses knockback and passes the unchanged damage to SetDamage.
 */
using UnityEngine;

public class MMDamage_2003 : MMDamage {

    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;

    // Use this for initialization
    public void Awake()
    {
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
    }

    void Start()
    {
        damage = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(), _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetDamgeSkillType(SkillType _skillType)
    {
        switch (_skillType)
        {

            case SkillType.SKILL_2003:
                {
                    // SKILL_2003 pushes 3 along x.
                    force = new Vector2(3, 0);
                    SetDamage(damage, force);
                    break;
                }


            default:
                {
                    // Every other skill type passes the same damage with no knockback.
                    force = new Vector2(0, 0);
                    SetDamage(damage, force);
                    break;
                }

        }
    }

}

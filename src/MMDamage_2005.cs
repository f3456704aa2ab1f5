/*
 * Gives this character's attacks a knockback force that depends on the skill. The ItemDamage built
 * in Start is reused unchanged for every skill, and SetDamgeSkillType only picks the force before
 * passing both to the inherited SetDamage. Awake must run first so that Start can read the cached
 * stats.
 */
using UnityEngine;

public class MMDamage_2005 : MMDamage, ISetDamage
{
    [HideInInspector]
    public MMInfoCharacter _mmInfoCharacter;

    public void Awake()
    {
        _mmInfoCharacter = GetComponent<MMInfoCharacter>();
    }

    // Use this for initialization
    void Start()
    {
        damage = new ItemDamage(_mmInfoCharacter.GetDamage(), _mmInfoCharacter.GetArmor(), _mmInfoCharacter.GetBreakArmor(),
            _mmInfoCharacter.GetBaoKich(), _mmInfoCharacter.GetKhangBaoKich());
    }

    // Update is called once per frame
      
    void Update()
    {
       
    }
    public void SetDamgeSkillType(SkillType _skillType)
    {
        // A1 through A3 share a forward push of 3 on x.
        if (_skillType == SkillType.SKILL_2005_A1)
        {
            force = new Vector2(3f, 0);
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2005_A2)
        {
            force = new Vector2(3f, 0);
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2005_A3)
        {
            force = new Vector2(3f, 0);
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2005_A4)
        {
            // A4 and Q2 push along negative x, with strengths 5 and 4.
            force = new Vector2(-5f, 0);
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2005_Q1)
        {
            force = Vector2.zero;
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2005_Q2)
        {
            force = new Vector2(-4f, 0);
            SetDamage(damage, force);
        }
        else if (_skillType == SkillType.SKILL_2005_W)
        {
            // W is the only purely upward force. On Enemy2006, a positive y makes TakeDamge call
            // Fall rather than Hit.
            force = new Vector2(-0f, 9f);
            SetDamage(damage, force);
        }
        else
        {
            // Q1 and any skill not listed get no knockback.
            force = Vector2.zero;
            SetDamage(damage, force);
        }
        
    }
    
}

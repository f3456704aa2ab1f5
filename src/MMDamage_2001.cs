/*
 * Builds damage from the character's stats in Start; SetDamgeSkillType does nothing, so the skill
 * type never changes damage or force.
 */
using UnityEngine;

public class MMDamage_2001 : MMDamage, ISetDamage {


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
    }




}

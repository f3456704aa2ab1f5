/*
 * Builds this character's ItemDamage from its MMInfoCharacter stats in Start, using the component
 * cached in Awake.
 */
using UnityEngine;

public class Damage_2007 : MMDamage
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
    
}

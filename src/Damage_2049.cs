/*
 * Builds its ItemDamage in Start from the stats of the MMInfoCharacter that Awake finds on the
 * same object.
 */
using UnityEngine;

public class Damage_2049 : MMDamage {
	[HideInInspector]
	public 	MMInfoCharacter			_mmInfoCharacter;

	public void Awake() {
		_mmInfoCharacter = GetComponent<MMInfoCharacter> ();
	}

	// Use this for initialization
	void Start () {
		damage = new ItemDamage (_mmInfoCharacter.GetDamage (), _mmInfoCharacter.GetArmor (),
			_mmInfoCharacter.GetBreakArmor (), _mmInfoCharacter.GetBaoKich (), _mmInfoCharacter.GetKhangBaoKich());

	}

	// Update is called once per frame
	void Update () {

	}

	public void SetDamgeSkillType(SkillType _skillType) {
	}
}

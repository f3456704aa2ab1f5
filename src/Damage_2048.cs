/*
 * Builds its ItemDamage in Start from the MMInfoCharacter found on the same object in Awake, and
 * lets a skill type choose the knockback force passed to SetDamage.
 */
using UnityEngine;

public class Damage_2048 : MMDamage {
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
		// SKILL_2048_1 sends force (4, 0), SKILL_2048_2 sends (3, 9), and any other skill sends no
		// force; the damage value is passed on unchanged.
		if (_skillType == SkillType.SKILL_2048_1) {
			force = new Vector2 (4, 0);
			SetDamage (damage, force);
		} else if (_skillType == SkillType.SKILL_2048_2) {
			force = new Vector2 (3, 9);
			SetDamage (damage, force);
		} else {
			force = new Vector2 (0, 0);
			SetDamage (damage, force);
		}
	}
}

/*
 * Sets this character's outgoing damage and knockback for its two skills. Each call re-reads every
 * stat from MMInfoCharacter, so stat changes between hits are picked up. No skill multiplier is
 * applied to any of them.
 */
using UnityEngine;

public class Damage_2330 : MMDamage {

	[HideInInspector]
	public MMInfoCharacter _mmInfoCharacter;
	public void Awake(){
		_mmInfoCharacter = GetComponent<MMInfoCharacter> ();
	}

	void Start () {
		damage = new ItemDamage (_mmInfoCharacter.GetDamage()
			, _mmInfoCharacter.GetArmor()
			, _mmInfoCharacter.GetBreakArmor()
			, _mmInfoCharacter.GetBaoKich()
			, _mmInfoCharacter.GetKhangBaoKich());
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetDamgeSkillType(SkillType _skillType){
		if (_skillType == SkillType.SKILL_2330_1) {
			damage = new ItemDamage (_mmInfoCharacter.GetDamage()
				, _mmInfoCharacter.GetArmor()
				, _mmInfoCharacter.GetBreakArmor()
				, _mmInfoCharacter.GetBaoKich()
				, _mmInfoCharacter.GetKhangBaoKich());
			force = new Vector2(5f,0f);
			SetDamage (damage,force);
		} else if (_skillType == SkillType.SKILL_2330_2) {
			// The second skill keeps the same horizontal 5 and adds an upward 9. Any other skill
			// type gets zero force with the same unscaled stats.
			force = new Vector2(5f,9f);
			damage = new ItemDamage (_mmInfoCharacter.GetDamage()
					, _mmInfoCharacter.GetArmor()
					, _mmInfoCharacter.GetBreakArmor()
					, _mmInfoCharacter.GetBaoKich()
					, _mmInfoCharacter.GetKhangBaoKich());
			SetDamage (damage,force);
		} else {
			damage = new ItemDamage (_mmInfoCharacter.GetDamage()
				, _mmInfoCharacter.GetArmor()
				, _mmInfoCharacter.GetBreakArmor()
				, _mmInfoCharacter.GetBaoKich()
				, _mmInfoCharacter.GetKhangBaoKich());
			force = new Vector2(0f,0f);
			SetDamage (damage,force);
		}

	}
}

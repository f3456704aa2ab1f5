/*
 * Builds this character's outgoing ItemDamage and knockback force for each skill. Start reads the
 * character stats once and stores them as damage_Base. SetDamgeSkillType then scales only the
 * Damage stat by the matching attack_A.rateDamge entry and passes the result to SetDamage, so it
 * must run after Start.
 */
using UnityEngine;

public class Damage_2302 : MMDamage {

	[HideInInspector]
	public MMInfoCharacter _mmInfoCharacter;
	public void Awake(){
		_mmInfoCharacter = GetComponent<MMInfoCharacter> ();
	}

	void Start () {
		// damage and damage_Base start out equal. Later skill calls overwrite damage but never
		// damage_Base, so multipliers never stack from one attack to the next.
		damage = damage_Base = new ItemDamage (_mmInfoCharacter.GetDamage()
			, _mmInfoCharacter.GetArmor()
			, _mmInfoCharacter.GetBreakArmor()
			, _mmInfoCharacter.GetBaoKich()
			, _mmInfoCharacter.GetKhangBaoKich());
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetDamgeSkillType(SkillType _skillType){
		if (_skillType == SkillType.SKILL_A_1) {
			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [0]
				, damage_Base.Armor
				, damage_Base.BreakArmor
				, damage_Base.BaoKich
				, damage_Base.KhangBaoKich);
			force = new Vector2(4f,0f);
			SetDamage (damage,force);
		} else if (_skillType == SkillType.SKILL_A_2) {
			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [1]
				, damage_Base.Armor
				, damage_Base.BreakArmor
				, damage_Base.BaoKich
				, damage_Base.KhangBaoKich);
			force = new Vector2(4f,0f);
			SetDamage (damage,force);
		} else if (_skillType == SkillType.SKILL_A_3) {
			// Example: base Damage 100 with rateDamge[2] of 1.5 gives 150. This is the only A
			// skill that adds an upward push (y 9).
			damage = new ItemDamage (damage_Base.Damage * _mmInfoCharacter.infoCharacter.attack_A.rateDamge [2]
				, damage_Base.Armor
				, damage_Base.BreakArmor
				, damage_Base.BaoKich
				, damage_Base.KhangBaoKich);
			force = new Vector2(4f,9f);
			SetDamage (damage,force);
		} else {
			
			// Any unlisted skill type uses the unscaled base stats with no knockback.
			force = new Vector2(0f,0f);
			SetDamage (damage_Base,force);
		}

	}
}

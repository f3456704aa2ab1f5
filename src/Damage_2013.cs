/*
 * Start builds the inherited damage record from the stats of the MMInfoCharacter fetched in Awake.
 * SetDamgeSkillType ignores every skill but SKILL_2013, for which it passes that record with a (5,
 * 0) force to SetDamage.
 */
using UnityEngine;

public class Damage_2013 : MMDamage {
	[HideInInspector] public MMInfoCharacter _mmInfoCharacter;

	public void Awake () {
		_mmInfoCharacter = GetComponent<MMInfoCharacter>();
	}

	// Use this for initialization
	void Start () {
		damage = new ItemDamage(
			_mmInfoCharacter.GetDamage(),
			_mmInfoCharacter.GetArmor(),
			_mmInfoCharacter.GetBreakArmor(),
			_mmInfoCharacter.GetBaoKich(),
			_mmInfoCharacter.GetKhangBaoKich() );
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetDamgeSkillType(SkillType _skillType){
		if(_skillType == SkillType.SKILL_2013){
			force = new Vector2(5f,0f);
			SetDamage(damage, force);
		}
	}
}

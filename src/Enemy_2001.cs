/*
 * Stores each hit's damage, force, attacker and skill type in inherited fields and sets
 * isHitAttack; no damage is applied in this class.
 */
using UnityEngine;

public class Enemy_2001 : AbsEnemy, ICanTakeDamage
{
	public Vector3 moveBodyObject;
	_2dxFX_Color obj_role;

	public void Awake()
	{
		obj_role = GetComponentInChildren<_2dxFX_Color>();
		obj_role.enabled = true;
		obj_role.enabled = false;
	}

	public void TakeDamge(ItemDamage _attackDamge, Vector2 _force, SkillType _skillType, MMInfoCharacter _attackObject)
	{
		this._attackDamge = _attackDamge;
		this._force = _force;
		this._attackObject = _attackObject;

		isHitAttack = true;
		this._skillType = _skillType;
	}

}

using UnityEngine;

/// <summary>
/// Damage for enemy bullets, taken as-is from character stats.
/// </summary>
public class MMDamage_2004_Bullet : MMDamage {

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
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Returning projectile whose damage comes from a Damage_1006 in its children.
/// </summary>
public class Bullet_A_5_1006 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	
	// Update is called once per frame
	void Update ()
	{

	}
	public void Comeback(){
		// The trigger name must match the Animator parameter exactly as spelled.
		GetComponent<Animator>().SetTrigger("comback");
	}

	void delete()
	{
		Destroy (gameObject);
	}
	public void SetDamgeSkillType(SkillType _skillType){
		// Throws if no child has a Damage_1006.
		GetComponentInChildren<Damage_1006> ().SetDamgeSkillType (_skillType);
	}
}

/*
 * Moves along its negative up vector at speed units per second until a qualifying trigger contact.
 * It then stops, hides its first child, drops its Rigidbody2D and plays its sound.
 */
using UnityEngine;

public class R_1006 : MonoBehaviour
{
	void Start()
	{
		Debug.Log(transform.up);
	}

	private bool isContact;
	public float speed = 50;
	void Update()
	{
		if (!isContact)
		{
			transform.position += new Vector3(-transform.up.x, -transform.up.y, 0) * speed * Time.deltaTime;
		}
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		// && binds tighter than ||, so layer 29 always stops it. Layer 31 stops it only while the
		// player is above it.
		if (coll.gameObject.layer == 29 || coll.gameObject.layer == 31 && GameScreen.Instance._kungfuPlayer.transform.position.y > gameObject.transform.position.y)
		{
			isContact = true;
			transform.GetChild(0).gameObject.SetActive(false);
			Destroy(GetComponent<Rigidbody2D>());

			GetComponent<SoundPlayerManager>().PlaySfxSkill(SoundSkillType.T_1006_R);

		}
	}

	public void delete()
	{
		Destroy(this.gameObject);
	}
}

/*
 * Points a projectile along its flight direction and uses fixed trigger names on contact: layers 9
 * and 28 fire "Hit", and layers 27, 29 and 31 fire "HitGround". Either case removes the
 * Rigidbody2D and BoxCollider2D, and trigger and collision contacts are handled the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet_A_1_1006 : MonoBehaviour
{
	private bool isHit;
	void Start ()
	{

	}
	
	
	// Update is called once per frame
	void Update ()
	{
        // There is no null check here. isHit is set in every branch that destroys the Rigidbody2D,
        // which keeps later Update calls from reading the removed component.
        if (!isHit) {
			float angle = Mathf.Atan2 (transform.GetComponent<Rigidbody2D> ().velocity.y, transform.GetComponent<Rigidbody2D> ().velocity.x) * Mathf.Rad2Deg;
			transform.localEulerAngles = new Vector3 (0, 0, angle);
		}
	}
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.layer == 9||coll.gameObject.layer == 28) {
			isHit = true;
			GetComponent<Animator>().SetTrigger("Hit");
			Destroy(GetComponent<Rigidbody2D>());
			Destroy(GetComponent<BoxCollider2D>());

		}

		if(coll.gameObject.layer == 29||coll.gameObject.layer == 31||coll.gameObject.layer == 27){
			GetComponent<Animator>().SetTrigger("HitGround");
			isHit = true;
			Destroy(GetComponent<Rigidbody2D>());
			Destroy(GetComponent<BoxCollider2D>());

		}

	}
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.layer == 9
		|| coll.gameObject.layer == 28) {
			isHit = true;
			GetComponent<Animator>().SetTrigger("Hit");
			Destroy(GetComponent<Rigidbody2D>());
			Destroy(GetComponent<BoxCollider2D>());

		}

		if(coll.gameObject.layer == 29 || coll.gameObject.layer == 31 || coll.gameObject.layer == 27) {
			GetComponent<Animator>().SetTrigger("HitGround");
			isHit = true;
			Destroy(GetComponent<Rigidbody2D>());
			Destroy(GetComponent<BoxCollider2D>());
		}

	}

	void delete()
	{
		Destroy (gameObject);
	}

}

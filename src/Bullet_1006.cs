/*
 * Points a projectile along its flight direction each frame. On its first contact with layer 9 or
 * with layers 27, 28, 29 or 31, it stops turning, fires the Animator trigger named by hitStr or
 * hitGroundStr, and removes its Rigidbody2D and BoxCollider2D so it stays in place. An empty
 * trigger name leaves the physics components in place. With isskillQ set, trigger contacts with
 * layer 9 or 28 only stop the turning.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet_1006 : MonoBehaviour
{
	private bool isHit;
	public bool isskillQ;
    public string hitStr = string.Empty;
    public string hitGroundStr = string.Empty;
    public bool isPhysic=true;
	void Start ()
	{

	}
	
    [UnityEngine.HideInInspector]
    private float speed = 5;


	
	// Update is called once per frame
	void Update ()
	{
        // Atan2 of the velocity gives the heading in degrees: velocity (1, 1) yields 45. The null
        // check covers frames after the Rigidbody2D has been destroyed.
        if (!isHit && transform.GetComponent<Rigidbody2D> () != null) {
			float angle = Mathf.Atan2 (transform.GetComponent<Rigidbody2D> ().velocity.y, transform.GetComponent<Rigidbody2D> ().velocity.x) * Mathf.Rad2Deg;
			transform.localEulerAngles = new Vector3 (0, 0, angle);
		}
	}
	void OnTriggerEnter2D(Collider2D coll)
	{ 
		if (coll.gameObject.layer == 9) {
			isHit = true;
						// With isskillQ set, the projectile keeps its body and collider after
						// touching layer 9, so it flies on without rotating.
						if (isskillQ) {
								return;
						}
			if(!hitStr.Equals(string.Empty)){
			    GetComponent<Animator>().SetTrigger(hitStr);
			    Destroy(GetComponent<Rigidbody2D>());
				Destroy(GetComponent<BoxCollider2D>());
			}

		}

		if(coll.gameObject.layer == 29||coll.gameObject.layer == 31||
        coll.gameObject.layer == 28||coll.gameObject.layer == 27){
			isHit = true;
						if (isskillQ && coll.gameObject.layer == 28) {
								return;
						}
             if(!hitGroundStr.Equals(string.Empty)){
			    GetComponent<Animator>().SetTrigger(hitGroundStr);
			    Destroy(GetComponent<Rigidbody2D>());
				Destroy(GetComponent<BoxCollider2D>());
			}

		}

	}
	/// <summary>
	/// Unlike the trigger path, collisions ignore isskillQ and always run the hit handling.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.layer == 9) {
			isHit = true;
            if(!hitStr.Equals(string.Empty)){
			    GetComponent<Animator>().SetTrigger(hitStr);
			    Destroy(GetComponent<Rigidbody2D>());
				Destroy(GetComponent<BoxCollider2D>());
			}
		}
		if(coll.gameObject.layer == 29||
		coll.gameObject.layer == 31||
		coll.gameObject.layer == 28 || coll.gameObject.layer == 27){
			isHit = true;
            if(!hitGroundStr.Equals(string.Empty)){
				GetComponent<Animator>().SetTrigger(hitGroundStr);
				Destroy(GetComponent<Rigidbody2D>());
				Destroy(GetComponent<BoxCollider2D>());
			}
		}
	}

	void delete()
	{
		Destroy (gameObject);
	}

}

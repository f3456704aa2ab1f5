/*
 * When this bullet enters a trigger on layer 13, or collides with a body on layer 28, 29 or 31, it
 * spawns the explode prefab at its own position and destroys itself. It ignores every other
 * contact.
 */
using UnityEngine;

public class Bullet_2012 : MonoBehaviour {
	public GameObject explode;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.layer == 13){
			GameObject _expode = Instantiate(explode);
			_expode.transform.position = transform.position;
			Destroy(gameObject);
		}
	}
	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.layer == 29 || coll.gameObject.layer == 31 || coll.gameObject.layer == 28){
			GameObject _expode = Instantiate(explode);
			_expode.transform.position = transform.position;
			Destroy(gameObject);
		}
	}
}

/*
 * Homes on target in the XY plane while isRun is set. When it enters a layer 13 trigger it plays
 * "hit" and adds its MMDamage amount to the target's HP.
 */
using UnityEngine;

/// <summary>
/// Moves straight toward its target each frame and removes itself once the target is gone.
/// </summary>
public class Bullet_2014 : MonoBehaviour {

	public Transform target;
	public float speed;
    public bool isRun;

	void Start() {
        isRun = true;
	}

	void Update() {
        if (isRun) {
            if (target == null) {
                Destroy(gameObject);
                return;
            }
            Vector3 dir = getDirectionToTarget();

            // The direction is unit length, so speed 4 at 60 fps moves about 0.067 units per
            // frame; z never changes.
            transform.position += new Vector3(dir.x, dir.y, 0) * speed * Time.deltaTime;
        }
	}

	Vector3 getDirectionToTarget() {
		Vector3 pos = target.position - transform.position;
		return pos.normalized;
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.layer == 13) {
			GetComponent<Animator> ().SetTrigger ("hit");
			target.gameObject.GetComponent<MMHPPlayer> ().AddHP ((int)GetComponent<MMDamage> ().damage.Damage);
		}
	}

	void destroyAfter() {
		Destroy (gameObject);
	}
}

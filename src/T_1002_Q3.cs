/*
 * Effect object spawned by AddQ3Effect; DestroyEffect removes its whole GameObject.
 */
using UnityEngine;

public class T_1002_Q3 : MonoBehaviour {
    
	void Start () {
		
	}

	void Update () {
		
	}

    public void DestroyEffect() {
        Destroy(this.gameObject);
    }
}

/*
 * Fires a burst of maxCount projectiles as children of this object, one every 0.04 s starting at
 * once, so the default 8 span 0.28 s.
 */
using UnityEngine;

public class Ulti_1006 : MonoBehaviour {

    int count = 0;
    public GameObject bullet;
    public int direction = 1;
    public int maxCount = 8;


	// Use this for initialization
	void Start () {
        InvokeRepeating("createBullet",0f,0.04f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    void createBullet()
    {
        count += 1;

        GameObject instance = Instantiate(bullet) as GameObject;
        instance.transform.parent = gameObject.transform;


        // Each shot steps 0.4 in x and 1 in z: the first lands at x -1.04, the eighth at x 1.76.
        instance.transform.localPosition = new Vector3(-1.44f + count * 0.4f,6,count);
        instance.GetComponent<R_1006>().speed = Random.Range(20f, 35f);
        int dir = gameObject.transform.localScale.x <= 0 ? -1 : 1;
        instance.transform.localEulerAngles = new Vector3(0, 0, dir * instance.transform.localEulerAngles.z);
        // Stops after maxCount projectiles.
        if (count >= maxCount)
        {
            CancelInvoke();
        }
    }
}

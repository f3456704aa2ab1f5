using UnityEngine;

/// <summary>
/// Holds only a self-destroy call for the ball object.
/// </summary>
public class Ball1022 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Removes the whole GameObject, not just this component.
    /// </summary>
    public void DestroyBall()
    {
        Destroy(this.gameObject);
    }
}

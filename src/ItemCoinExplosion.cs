using UnityEngine;

/// <summary>
/// Holds no behaviour of its own.
/// </summary>
public class ItemCoinExplosion : MonoBehaviour {

    // Use This for Initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

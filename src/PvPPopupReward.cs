using UnityEngine;

public class PvPPopupReward : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides only the reward panel; the PvP popup stays open.
    /// </summary>
    public void TouchClose()
    {
        this.gameObject.SetActive(false);
    }
}

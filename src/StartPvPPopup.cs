using UnityEngine;

public class StartPvPPopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides this panel before telling GameScreen to start PvP.
    /// </summary>
    public void FinishStartPvPPopup()
    {
        this.gameObject.SetActive(false);
        GameScreen.Instance.StartPVP();
    }
}

/*
 * Daily-reward popup kept as a singleton in which the newest instance replaces the old one; on
 * Start it scrolls the reward list to match the claimed-day count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPopup : MonoBehaviour {


	private static DailyRewardPopup instance = null;

	public ScrollRect scrollRect;

	public static DailyRewardPopup Instance
	{
		get {
			return instance;
		}
	}

	private void Awake()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}

		instance = this;
	}

	// Use this for initialization
	void Start () {
		// Maps the claimed-day count onto the 0–1 scroll range, for example 3 claimed days gives 3
		// / 6 = 0.5.
		scrollRect.horizontalNormalizedPosition = Config.GetDailyReward () / 6f;


	}

	void Update () {
		
	}

	public void TouchClose(){
		gameObject.SetActive (false);
	}
}

/*
 * One day slot of the daily-reward track, identified by indexDay. On claim it grants that day's
 * reward, advances the stored day counter, records the claim time and redraws itself.
 * ShowInfoReward compares indexDay with the counter and Config's time check to decide whether the
 * slot looks claimed, claimable or locked; it also runs on every OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyReward : MonoBehaviour {

	public int indexDay;

	public Button btnClaim;
	public Image imgBtnClaim;
	public Sprite spriteButtonActive;
	public Sprite spriteButtonDeActive;
	public Image bg;
	public Sprite bgActive;
	public Sprite bgDeActive;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable()
	{
		ShowInfoReward ();
	}

	public void TouchClaim(){
		Debug.Log ("TouchClaimTouchClaim:" + indexDay);

		// Indexes 0 to 6 each have their own reward branch; day 2 grants an item, and day 6 opens
		// a gold chest.
		if (indexDay == 0)
		{
			Config.GOLD += 5000;
			Toast.Instance.AddItem("5.000 Gold");
		}
		else if (indexDay == 1)
		{
			Config.GOLD += 10000;
			Toast.Instance.AddItem("10.000 Gold");
		}
		else if (indexDay == 2)
		{
			Item item = new Item();
			item.prototypeId = 13011;
			item.rank = 1;
			Config.AddItemToInventory(item);
			Toast.Instance.AddItem(item);
		}
		else if (indexDay == 3)
		{
			Config.GOLD += 15000;
			Toast.Instance.AddItem("15.000 Gold");
		}
		else if (indexDay == 4)
		{
			Config.GOLD += 20000;
			Toast.Instance.AddItem("20.000 Gold");
		}
		else if (indexDay == 5)
		{
			Config.GEM += 500;
			Toast.Instance.AddItem("500 Stick");
		}
		else if (indexDay == 6)
		{
			Config.OpenGoldChest();
		}

		// Advancing the counter and stamping the time make this slot show as claimed and leave the
		// next slot waiting for the time check.
		Config.SetDailyReward(Config.GetDailyReward() + 1);
		Config.SetDailyRewardLastTime();
		ShowInfoReward();
	}

	public void ShowInfoReward(){

		// Earlier days show the active background with a disabled, visible button.
		if (indexDay < Config.GetDailyReward ()) {
			
			bg.sprite = bgActive;
			imgBtnClaim.sprite = spriteButtonDeActive;
			btnClaim.gameObject.SetActive(true);
			btnClaim.interactable = false;
		}else if(indexDay == Config.GetDailyReward ()){

			// The current day can only be claimed when Config's time check passes; otherwise its
			// button is hidden.
			if (Config.CheckDailyRewardLastTime ()) {
				btnClaim.gameObject.SetActive(true);
				bg.sprite = bgActive;
				imgBtnClaim.sprite = spriteButtonActive;
			} else {
				btnClaim.gameObject.SetActive(false);
				bg.sprite = bgDeActive;
				imgBtnClaim.sprite = spriteButtonDeActive;
			}

		} else {

			btnClaim.gameObject.SetActive (false);
			bg.sprite = bgDeActive;
		}
	}
}

/*
 * Keeps one remove-ads popup reachable statically, starts the purchase through the shop popup, and
 * on ProcessPurchase disables buying, records the removal, grants currency and refreshes the story
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class RemoveAdsPopup : MonoBehaviour {
	static RemoveAdsPopup instance;

	public Button btnBuy;

	// Use this for initialization
	void Awake () {
		// A newer popup replaces the old one, whose object is destroyed.
		if (instance != null) {
			Destroy (instance.gameObject);
		}
		instance = this;
	}

	void Start () {
		
	}

	void Update () {
		
	}

	public static RemoveAdsPopup Instance {
		get {
			return instance;
		}
	}

	public void TouchRemoveAds() {
		ShopPopup.Instance.purchaser.BuyConsumable ("remove_ads");
	}

	public void ProcessPurchase(PurchaseEventArgs args) {
		btnBuy.interactable = false;
		Config.SetDayRemoveAds ();
        Story1Screen.Instance.RemoveAdsSuccess();

        Config.GOLD += 100000;
        Config.GEM += 1000;
        Story1Screen.Instance.SetAvatar();
        ThongBao.Instance.ShowInfo(LanguageManager.GetText("txtRemoveAdsSuccess"));
	}

	public void TouchClose () {
		this.gameObject.SetActive (false);
	}
}

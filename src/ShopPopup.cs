/*
 * Drives the in-game shop popup as a persistent singleton. On Awake it reads the shop catalogue
 * from JSON, registers every real-money SKU with the Purchaser and hides itself. Tabs are rebuilt
 * from that catalogue by instantiating one row prefab per entry. Buy requests either go to the
 * store, with rewards granted later in ProcessPurchase, or are paid at once from the GEM and GOLD
 * balances held in Config. After any change in currency, UpdateBalance refreshes whichever balance
 * views are open.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
public class ShopPopup : MonoBehaviour {
	private static ShopPopup instance;
	/// <summary>
	/// Holds the Time.time at which the popup was enabled, then is overwritten in OnDisable with
	/// how many seconds it stayed open.
	/// </summary>
	private float timeOpen = 0;
	public static ShopPopup Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Current tab (0 packs, 1 chests, 2 gold and gem); ProcessPurchase only completes a chest
	/// store purchase while this is 1.
	/// </summary>
	[HideInInspector]public int index = 0;

	public BetterToggleGroup  listTab;
	/// <summary>
	/// Parent transform that receives every instantiated shop row; ChangeTab empties it before
	/// refilling.
	/// </summary>
	public Transform listIapScrollViewPos;
	public IAPGame iapGamePrefab;
	public PackGame packGamePrefab;
    public ChestGame chestGamePrefab;
    private Shop shop;
    /// <summary>
    /// Chest waiting on a rewarded ad or a store purchase, so the matching callback knows which
    /// chest to open; cleared once used.
    /// </summary>
    private ChestGame lastChestGameClick;

	public Purchaser purchaser;
	public ScrollRect scrollView;

	public GameObject infoPopup;
	public Image iconChest;
	public Text nameChest;
	/// <summary>
	/// The arrays from here down are parallel by slot: slot i uses the icon, percent label and type
	/// label at index i.
	/// </summary>
	public Image[] listIconItemCanGet;
	public Text[] listPercentItemCanGet;
	public Text[] listTypeItemCanGet;
	void Awake () {
		
		// A second instance destroys its own GameObject so that only the first survives scene
		// loads.
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}

        string textJson = string.Empty;
        // The catalogue comes from the loaded asset bundle when there is one, otherwise from the
        // built-in Resources copy.
        if (Config.assetBundle != null)
        {
            textJson = Config.assetBundle.LoadAsset<TextAsset>("Assets/Kungfu/Bundle/Resources/data/shop.json").text;
        }
        else
        {
            textJson = Resources.Load<TextAsset>("data/shop").text;
        }

        shop = JsonUtility.FromJson<Shop>(textJson);

        // Collects every product the store must know about: all gold, gem and pack SKUs, plus only
        // those chests with a real-money price.
        List<string> listProduct = new List<string>();
        for (int i = 0; i < shop.listGold.Length; i++)
        {
            listProduct.Add(shop.listGold[i].SKU);
        }

        for (int i = 0; i < shop.listGem.Length; i++)
        {
            listProduct.Add(shop.listGem[i].SKU);
        }

        for (int i = 0; i < shop.listPack.Length; i++)
        {
            listProduct.Add(shop.listPack[i].SKU);
        }

        for (int i = 0; i < shop.listChest.Length; i++)
        {
            if (shop.listChest[i].priceS > 0)
            {
                listProduct.Add(shop.listChest[i].SKU);
            }
        }

        // Hero unlock SKUs are added only when Config returns a non-empty sku for that hero ID.
        string[] listHeroID = new string[] { "1001", "1002", "1006", "1022", "1023" };

        for (int i = 0; i < listHeroID.Length; i++)
        {
            InfoHeroUnlock heroInfo = Config.GetInfoHeroUnlock(listHeroID[i]);
            if (!heroInfo.sku.Equals(string.Empty))
            {
                listProduct.Add(heroInfo.sku);
            }
        }

        listProduct.Add("remove_ads");
        listProduct.Add("donate.newhero");
        // The product list is passed to the purchaser here, before the popup is ever shown.
        purchaser.SetIAP(listProduct);
        // The popup starts hidden and is shown by the Show*Tab methods.
        gameObject.SetActive(false);
	}
    void Start () {

	}
    void OnEnable()
    {
        // The start time recorded here is turned into a duration in OnDisable.
        timeOpen = Time.time;
    }

    void OnDisable()
    {
        // The duration is measured from enable to disable, so opening at 12.0 s and closing at
        // 47.5 s reports 35.5.
        timeOpen = Time.time - timeOpen;
        Debug.Log("normal " + timeOpen);
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_CLOSE_SHOP", "normal", timeOpen);
    }
    void Update () {
	
	}
    /// <summary>
    /// Rebuilds the scroll list for one tab from the catalogue; an index other than 0, 1 or 2 just
    /// clears the list.
    /// </summary>
    public void ChangeTab(int _index)
    {
        scrollView.horizontalNormalizedPosition = 0;
        // Old rows are destroyed first; Unity removes them at the end of the frame, so the new
        // rows are appended after them until then.
        foreach (Transform child in listIapScrollViewPos)
        {
            Destroy(child.gameObject);
        }
        index = _index;
        if (index == 0)
        {
            for (int i = 0; i < shop.listPack.Length; i++)
            {
                PackGame g = Instantiate(packGamePrefab);
                // Each row is reparented and reset to zero position and unit scale so the layout
                // places it regardless of where the prefab was spawned.
                g.transform.parent = listIapScrollViewPos;
                g.transform.localPosition = Vector3.zero;
				g.transform.localScale = new Vector3 (1, 1, 1);
                g.gameObject.SetActive(true);
                g.SetPackGame(shop.listPack[i]);
            }
        }
        else if (index == 1)
        {
            for (int i = 0; i < shop.listChest.Length; i++)
            {
                ChestGame g = Instantiate(chestGamePrefab);
                g.transform.parent = listIapScrollViewPos;
                g.transform.localPosition = Vector3.zero;
				g.transform.localScale = new Vector3 (1, 1, 1);
                g.gameObject.SetActive(true);
                g.SetChestGame(shop.listChest[i]);
            }
        }
        else if (index == 2)
        {
            for (int i = 0; i < shop.listGold.Length; i++)
            {
                IAPGame g = Instantiate(iapGamePrefab);
                g.transform.parent = listIapScrollViewPos;
                g.transform.localPosition = Vector3.zero;
				g.transform.localScale = new Vector3 (1, 1, 1);
                g.gameObject.SetActive(true);
                // The second argument marks the row's currency: 1 for gold entries, 2 for gem
                // entries, which share this tab.
                g.SetIapGame(shop.listGold[i],1);
            }
            for (int i = 0; i < shop.listGem.Length; i++)
            {
                IAPGame g = Instantiate(iapGamePrefab);
                g.transform.parent = listIapScrollViewPos;
                g.transform.localPosition = Vector3.zero;
				g.transform.localScale = new Vector3 (1, 1, 1);
                g.gameObject.SetActive(true);
                g.SetIapGame(shop.listGem[i],2);
            }
        }
    }

    /// <summary>
    /// Called when a rewarded ad finishes; does nothing unless BuyConsumable(ChestGame) remembered
    /// a free chest first.
    /// </summary>
    public void RewardAds_Receive()
    {
        if (lastChestGameClick == null)
            return;
        lastChestGameClick.OpenChest();
        // Stamping the last watch restarts that chest's cooldown, so the free open cannot be
        // repeated right away.
        lastChestGameClick.SetLastWatch();
        UpdateBalance();
        // Clearing the chest stops a second reward callback from opening it again.
        lastChestGameClick = null;
    }

    /// <summary>
    /// Hides the shop after replacing any open Equipment or Blacksmith popup with a fresh instance
    /// from Resources and refreshing balances.
    /// </summary>
    public void Close()
    {
        if (EquipmentPopup.Instance != null)
        {
            Destroy(EquipmentPopup.Instance.gameObject);
            Instantiate(Resources.Load("Popup/Equipment"));
        }
        if (BlacksmithPopup.Instance != null)
        {
            Destroy(BlacksmithPopup.Instance.gameObject);
            Instantiate(Resources.Load("Popup/Blacksmith"));
        }
		UpdateBalance ();
        // Deactivating triggers OnDisable, which sends the time-open analytics event.
        gameObject.SetActive(false);
        EnergyCount.Instance.ReHint();
    }
    /// <summary>
    /// A positive real-money price hands off to the store, and the reward arrives in
    /// ProcessPurchase; otherwise the item is paid in gems right here.
    /// </summary>
    public void BuyConsumable(InfoIAPItem iapItem)
    {
        if (iapItem.priceS > 0)
        {
            purchaser.BuyConsumable(iapItem.SKU);
        }
        else
        {
            if (Config.GEM >= iapItem.priceGem)
            {
                Config.GEM -= (int)iapItem.priceGem;
                // Only items whose name contains "Gold" add currency here; other gem-priced items
                // just take the gems and set the bought flag.
                if (iapItem.name.Contains("Gold")){
                    // The first purchase of a SKU (no "Buy"+SKU flag) adds the bonus percent:
                    // count 1000 at 20 percent gives 1000 + 200 = 1200, later buys give 1000.
                    if (PlayerPrefs.GetInt("Buy" + iapItem.SKU, 0) == 0)
                    {
                        Config.GOLD += iapItem.count + (int)(iapItem.count * iapItem.percent / 100.0f);
                    }
                    else
                    {
                        Config.GOLD += iapItem.count;
                    }
                    Toast.Instance.AddItem(iapItem.name);
                }

                PlayerPrefs.SetInt("Buy" + iapItem.SKU, 1);
                // Rebuilds the gold and gem tab while keeping the scroll position, so rows reflect
                // the now-set bought flag.
                RefeshTab(2);
                UpdateBalance();   
            }
            else
            {
                ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughStickPurchase"));
            }
        }
    }

    /// <summary>
    /// Packs are sold only for real money; a pack whose priceS is zero or less does nothing here.
    /// </summary>
    public void BuyConsumable(InfoPack pack)
    {
        if (pack.priceS > 0)
        {
            purchaser.BuyConsumable(pack.SKU);
        }
    }

    /// <summary>
    /// Chooses how to open a chest, in this order: real-money purchase, free chest via rewarded ad,
    /// free open after cooldown, then gem price, then gold price.
    /// </summary>
    public void BuyConsumable(ChestGame chestGame)
    {
        InfoChest chest = chestGame.chest;

        // Seconds elapsed since the chest's lastWatch Unix timestamp; with lastWatch 1000 and now
        // 1500 this is 500, which beats a timeToNext of 300.
        long timeChest = (long)((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds) - chestGame.lastWatch;
        if (chest.priceS > 0){
            lastChestGameClick = chestGame;
            purchaser.BuyConsumable(chest.SKU);
        }
        else if (chest.priceGem == 0 && chest.priceGold == 0){
            lastChestGameClick = chestGame;
            if (timeChest > chest.timeToNext)
            {
                AdsManager.Instance.ShowRewardedAds();
            }
        }
        else if (timeChest > chest.timeToNext){
            chestGame.OpenChest();
            chestGame.SetLastWatch();
            UpdateBalance();
        }
        else if (chest.priceGem > 0){
            lastChestGameClick = null;
            if (Config.GEM >= chest.priceGem)
            {
                Config.GEM -= (int)chest.priceGem;
                chestGame.OpenChest();
                UpdateBalance();
            }
            else
            {
                ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughStickPurchase"));
            }
        }else if (chest.priceGold > 0){
            lastChestGameClick = null;
            if (Config.GOLD >= chest.priceGold)
            {
                Config.GOLD -= (int)chest.priceGold;
                chestGame.OpenChest();
                UpdateBalance();
            }
            else
            {
                ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughGoldPurchase"));
            }
        }
    }
    /// <summary>
    /// Store callback: the product ID is matched against the gold, gem and pack lists in that
    /// order, and the first match grants its reward and returns.
    /// </summary>
    public void ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs args){
        for (int i = 0; i < shop.listGold.Length; i++)
        {
            if (args.purchasedProduct.definition.id.Equals(shop.listGold[i].SKU))
            {
                // Donation points are the floored real price plus one, so a price of 4.99 gives 5
                // and 0.99 gives 1.
                int countDonate = Mathf.FloorToInt(shop.listGold[i].priceS) + 1;
                Debug.Log("countDonate::::" + countDonate);
                Config.AddDonate_IAP_Ingame_Point(countDonate);
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // Same first-purchase bonus rule as the gem-paid path: the bonus percent applies
                // only while the "Buy"+SKU flag is unset.
                if (PlayerPrefs.GetInt("Buy" + shop.listGold[i].SKU, 0) == 0)
                {
                    Config.GOLD += shop.listGold[i].count + (int)(shop.listGold[i].count * shop.listGold[i].percent / 100.0f);
                }
                else
                {
                    Config.GOLD += shop.listGold[i].count;
                }

                PlayerPrefs.SetInt("Buy" + shop.listGold[i].SKU, 1);
                RefeshTab(2);
                Toast.Instance.AddItem(shop.listGold[i].name);
                UpdateBalance();   
                FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_SHOP_GOLD", shop.listGold[i].SKU, shop.listGold[i].name, "true");
                return;
            }
        }

        for (int i = 0; i < shop.listGem.Length; i++)
        {
            if (args.purchasedProduct.definition.id.Equals(shop.listGem[i].SKU))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                int countDonate = Mathf.FloorToInt(shop.listGem[i].priceS) + 1;
                Debug.Log("countDonate::::" + countDonate);
                Config.AddDonate_IAP_Ingame_Point(countDonate);
                if (PlayerPrefs.GetInt("Buy" + shop.listGem[i].SKU, 0) == 0)
                {
                    Config.GEM += shop.listGem[i].count + (int)(shop.listGem[i].count * shop.listGem[i].percent / 100.0f);
                }
                else
                {
                    Config.GEM += shop.listGem[i].count;
                }

                PlayerPrefs.SetInt("Buy" + shop.listGem[i].SKU, 1);
                RefeshTab(2);
                Toast.Instance.AddItem(shop.listGem[i].name);
                UpdateBalance();  
                FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_SHOP_GEM", shop.listGem[i].SKU, shop.listGem[i].name, "true"); 
                return;
            }
        }

        for (int i = 0; i < shop.listPack.Length; i++)
        {
            if (args.purchasedProduct.definition.id.Equals(shop.listPack[i].SKU))
            {
                int countDonate = Mathf.FloorToInt(shop.listPack[i].priceS) + 1;
                Debug.Log("countDonate::::" + countDonate);
                Config.AddDonate_IAP_Ingame_Point(countDonate);
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                Config.GEM += shop.listPack[i].gemCount;
                Config.GOLD += shop.listPack[i].goldCount;
                // Appending string.Empty turns heroId into the string key that SetHeroUnlock
                // takes.
                Config.SetHeroUnlock(shop.listPack[i].heroId + string.Empty);
                Config.AddItemToInventory(shop.listPack[i].listItem);
                PlayerPrefs.SetInt("Buy" + shop.listPack[i].SKU, 1);
                RefeshTab(0);
                Toast.Instance.AddItem(shop.listPack[i].name);
                UpdateBalance();   
                FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_SHOP_PACK", shop.listPack[i].SKU, shop.listPack[i].name, "true"); 
                return;
            }
        }

        // A chest bought with real money is opened only if the chest tab is still current and the
        // remembered chest's SKU matches the purchased ID.
        if (index == 1)
        {
            if (lastChestGameClick != null && args.purchasedProduct.definition.id.Equals(lastChestGameClick.chest.SKU))
            {
                lastChestGameClick.OpenChest();
                UpdateBalance();
                lastChestGameClick = null;
            }
        }
        Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
    }

    /// <summary>
    /// Rebuilds a tab without jumping the view: ChangeTab resets the scroll to 0, so the saved
    /// position is put back afterwards.
    /// </summary>
    private void RefeshTab(int _index)
    {
        float scrollPosition = scrollView.horizontalNormalizedPosition;
        ChangeTab(_index);
        scrollView.horizontalNormalizedPosition = scrollPosition;
    }

    /// <summary>
    /// Shows the popup and turns on the child toggle of listTab whose GameObject name is "2".
    /// </summary>
    public void ShowGoldTab()
    {
        gameObject.SetActive(true);
        foreach (Transform t in listTab.transform)
        {
            Toggle toggle = t.gameObject.GetComponent<Toggle>();
            if (toggle.name.Equals("2"))
            {
                toggle.isOn = true;
            }
        }
    }
    /// <summary>
    /// Turns on the same toggle, named "2", as ShowGoldTab.
    /// </summary>
    public void ShowGemTab()
    {
        gameObject.SetActive(true);
        foreach (Transform t in listTab.transform)
        {
            Toggle toggle = t.gameObject.GetComponent<Toggle>();
            if (toggle.name.Equals("2"))
            {
                toggle.isOn = true;
            }
        }
    }
    /// <summary>
    /// Shows the popup and turns on the toggle named "0", the index ChangeTab uses for packs.
    /// </summary>
    public void ShowPackTab()
    {
        gameObject.SetActive(true);
        foreach (Transform t in listTab.transform)
        {
            Toggle toggle = t.gameObject.GetComponent<Toggle>();
            if (toggle.name.Equals("0"))
            {
                toggle.isOn = true;
            }
        }
    }
    
    /// <summary>
    /// Shows the popup and turns on the toggle named "1", the index ChangeTab uses for chests.
    /// </summary>
    public void ShowChestTab()
    {
        gameObject.SetActive(true);
        foreach (Transform t in listTab.transform)
        {
            Toggle toggle = t.gameObject.GetComponent<Toggle>();
            if (toggle.name.Equals("1"))
            {
                toggle.isOn = true;
            }
        }
    }

    /// <summary>
    /// Fills the chest info panel: one slot per dash-separated ID in chest.listID, each with the
    /// matching entry of chest.listPercent turned into a share of their total.
    /// </summary>
    public void ShowInfoChest(InfoChest chest, Sprite iconChestSprite)
    {
        infoPopup.SetActive(true);
        iconChest.overrideSprite = iconChestSprite;
        iconChest.SetNativeSize();
        nameChest.text = chest.name;
        // Every slot's parent is hidden first, so slots left over from a chest with more items do
        // not stay visible.
        for (int i = 0; i < listIconItemCanGet.Length; i++)
        {
            listIconItemCanGet[i].transform.parent.gameObject.SetActive(false);
        }

        string[] listID = chest.listID.Split('-');
        string[] listPercent = chest.listPercent.Split('-');
        float totalPercent = 0.0f;
        // Percent entries are summed with int.Parse, so they must be whole numbers; listPercent
        // needs at least as many entries as listID, and listID no more entries than there are
        // slots.
        for (int i = 0; i < listPercent.Length; i++)
        {
            totalPercent += int.Parse(listPercent[i]);
        }
        
        for (int i = 0; i < listID.Length; i++)
        {
            int prototypeId = int.Parse(listID[i]);
            listIconItemCanGet[i].transform.parent.gameObject.SetActive(true);
            listIconItemCanGet[i].overrideSprite = Config.GetSpriteItemPrototype(prototypeId);
            listIconItemCanGet[i].SetNativeSize();
            // For these three prototype IDs the label shows the chest's gold amount, for 42000 its
            // steel amount, and for any other ID the prototype's type.
            if (prototypeId == 40101 || prototypeId == 40103 || prototypeId == 40107)
            {
                listTypeItemCanGet[i].text = chest.gold + string.Empty;
            }
            else if (prototypeId == 42000)
            {
                listTypeItemCanGet[i].text = chest.steel + string.Empty;
            }
            else
            {
                // A throwaway rank-1 Item is built only to read its prototype's type name.
                Item item = new Item();
                item.prototypeId = prototypeId;
                item.rank = 1;
                listTypeItemCanGet[i].text = item.itemPrototype.type;
            }
            // Each share is normalised against the total: "1-1-2" has a total of 4 and shows
            // 25.00%, 25.00% and 50.00%.
            listPercentItemCanGet[i].text = (float.Parse(listPercent[i]) * 100.0f / totalPercent).ToString("0.00") + "%";
        }
    }
    public void CloseInfoChest()
    {
        infoPopup.SetActive(false);
    }
    /// <summary>
    /// Pushes new balances to every view that is present: the Story1Screen avatar, the
    /// EquipmentPopup singleton and the BasicPopup found in the scene.
    /// </summary>
    private void UpdateBalance()
    {
        Story1Screen story = FindObjectOfType<Story1Screen>();
        if (story != null)
        {
            story.SetAvatar();
        };
        if (EquipmentPopup.Instance != null)
        {
            EquipmentPopup.Instance.UpdateBalance();
        }

        BasicPopup basicPopup = FindObjectOfType<BasicPopup>();
        if (basicPopup != null)
        {
            basicPopup.UpdateBalance();
        }
    }
}

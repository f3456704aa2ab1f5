/*
 * InitInfo fills the popup from one hero and keeps that hero's id, which the buy, purchase and try
 * handlers all use afterwards. Only one instance is kept, and a newer popup destroys the older
 * object. TouchBuy starts the store purchase, and ProcessPurchase unlocks the hero only when the
 * bought product id matches this hero's SKU.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// One hero's detail: a locked hero can be bought (IAP, SKU from Config.GetInfoHeroUnlock) or tried
/// out in the first story stage (Config.HERO_TRY, no energy, nothing saved).
/// </summary>
public class SelectCharacterDetailPopup : MonoBehaviour
{
    private static SelectCharacterDetailPopup instance;
    public static SelectCharacterDetailPopup Instance { get { return instance; } }

    public Text txtName, txtLevel, txtCombat;
    public GameObject btnBuy, btnTry;
    int heroId;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    public void InitInfo(MMInfoCharacter mmInfoCharacter)
    {
        heroId = mmInfoCharacter.infoCharacter.id;
        txtName.text = mmInfoCharacter.infoCharacter.GetName();
        // A stored level of 0 is shown as Lv.1.
        txtLevel.text = "Lv." + Mathf.Max(1, Config.GetLevelHero(heroId));
        txtCombat.text = "" + Config.GetCombatPointHero(heroId);
        bool unlock = Config.GetHeroUnlock("" + heroId);
        // Buy appears only for a locked hero with a non-empty SKU; Try appears for any locked
        // hero.
        btnBuy.SetActive(!unlock && !Config.GetInfoHeroUnlock("" + heroId).sku.Equals(string.Empty));
        btnTry.SetActive(!unlock);
    }

    public void TouchBuy()
    {
        ShopPopup.Instance.purchaser.BuyConsumable(Config.GetInfoHeroUnlock("" + heroId).sku);
    }

    public void ProcessPurchase(PurchaseEventArgs args)
    {
        // Any other product id returns with nothing changed.
        if (!args.purchasedProduct.definition.id.Equals(Config.GetInfoHeroUnlock("" + heroId).sku))
        {
            return;
        }
        Config.SetHeroUnlock("" + heroId);
        btnBuy.SetActive(false);
        btnTry.SetActive(false);
        // Refreshes the hero list so its rows show the new unlock.
        SelectCharacterPopup.Instance.InitInfo();
        Toast.Instance.AddItem(txtName.text);
    }

    public void TouchTry()
    {
        // While HERO_TRY is set, MMInfoCharacter gives the equipment bonus to this hero instead of
        // the current one.
        Config.HERO_TRY = heroId;
        Config.CURRENT_CHAPTER = 0;
        Config.CURRENT_LEVEL = 0;
        Config.CURRENT_MAP = 1;
        Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;
        SceneManager.LoadScene("LoadingGame");
    }

    public void TouchClose()
    {
        gameObject.SetActive(false);
    }
}

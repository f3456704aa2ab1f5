using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// "Donate for the next hero": buys the SKU donate.newhero; Purchaser routes the result here while
/// the popup is open.
/// </summary>
public class DonateNextHeroPopup : MonoBehaviour
{
    const string SKU = "donate.newhero";
    private static DonateNextHeroPopup instance;
    public static DonateNextHeroPopup Instance { get { return instance; } }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    public void TouchDonate()
    {
        ShopPopup.Instance.purchaser.BuyConsumable(SKU);
    }

    public void ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id.Equals(SKU))
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("ThankDonate"));
        }
    }

    public void TouchClose()
    {
        gameObject.SetActive(false);
    }
}

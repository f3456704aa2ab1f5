using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop row for a gold (type 1) or gem (type 2) item: real-money price when priceS > 0, else its gem
/// price; the first-buy bonus shows until the SKU was bought once (PlayerPrefs "Buy" + SKU).
/// </summary>
public class IAPGame : MonoBehaviour
{
    private InfoIAPItem iapItem;
    public Text name, count, bonus, price;
    public Image icon;
    public Sprite[] listIconToChoice;
    public GameObject iconGem;

    public void SetIapGame(InfoIAPItem _iapItem, int type)
    {
        iapItem = _iapItem;
        name.text = iapItem.name;
        count.text = string.Format("{0:#,0}", iapItem.count).Replace(",", ".");
        if (type - 1 < listIconToChoice.Length)
        {
            icon.overrideSprite = listIconToChoice[type - 1];
        }
        bool first = iapItem.percent > 0 && PlayerPrefs.GetInt("Buy" + iapItem.SKU, 0) == 0;
        bonus.gameObject.SetActive(first);
        bonus.text = first ? "+" + iapItem.percent + "%" : string.Empty;
        if (iapItem.priceS > 0)
        {
            price.text = "$" + iapItem.priceS;
            iconGem.SetActive(false);
        }
        else
        {
            price.text = string.Format("{0:#,0}", iapItem.priceGem).Replace(",", ".");
            iconGem.SetActive(true);
        }
    }

    public void Click()
    {
        ShopPopup.Instance.BuyConsumable(iapItem);
    }
}

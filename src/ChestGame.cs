/*
 * Displays one shop chest and updates its countdown every frame. SetChestGame fills in the name,
 * description, art and price from an InfoChest, and loads the chest's last-claim time from
 * PlayerPrefs under lastWatch plus its SKU. Update compares the seconds since that claim with
 * chest.timeToNext and shows either a ready state or the remaining time; a free chest is ready
 * only while a rewarded video is loaded. Click hands the chest to ShopPopup, SetLastWatch restarts
 * the timer, and OpenChest draws one reward by weighted random choice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChestGame : MonoBehaviour
{

    public InfoChest chest;
    public Text name;
    public Image bg;
    public Sprite[] listBgToChoice;
    public Image icon;
    public Sprite[] listIconToChoice;
    public Text description;
    public Text price;
    public GameObject iconGem;
    public GameObject iconGold;

    /// <summary>
    /// Unix seconds of the last claim; it is 0 when nothing is stored, so any positive wait already
    /// counts as elapsed.
    /// </summary>
    public long lastWatch;
    long temp;
    public Text timeFreeVip;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        long secondTotal = (long)(DateTime.UtcNow).Subtract(new DateTime(1970, 1, 1)).TotalSeconds - lastWatch;

        // neu loai hop konvip thi chi show thoi gian cho luot tiep theo:
        if (chest.timeToNext > 0)
        {
            // Chests with a timeToNext of 0 or less are not refreshed here and keep the label set
            // by SetChestGame. Once the wait has passed, a free chest shows FREE only if a
            // rewarded video is loaded, while a paid chest shows FREE and clears its vip timer
            // text.
            if (secondTotal > chest.timeToNext)
            {
                if (chest.priceGem == 0 && chest.priceGold == 0)
                {
                    if (AdsManager.Instance.IsRewardedVideoLoaded())
                    {
                        price.text = "FREE";
                        price.transform.localPosition = new Vector3(22.4f, -2f, 0f);
                        iconGem.SetActive(false);
                        iconGold.SetActive(false);
                    }
                    else
                    {
                        price.text = "Not ready";
                        price.transform.localPosition = new Vector3(2f, -2f, 0f);
                        iconGem.SetActive(false);
                        iconGold.SetActive(false);
                    }
                }
                else
                {
                    timeFreeVip.text = string.Empty;
                    price.text = "FREE";
                    price.transform.localPosition = new Vector3(22.4f, -2f, 0f);
                    iconGem.SetActive(false);
                    iconGold.SetActive(false);
                }
            }
            else
            {
                if (chest.priceGem == 0 && chest.priceGold == 0)
                {
                    price.transform.localPosition = new Vector3(12f, -2f, 0f);
                    // Example: 3725 seconds left gives 3725 / 3600 = 1 hour and phut = 125, then
                    // 125 / 60 = 2 minutes and 125 % 60 = 5 seconds, shown as 01:02:05.
                    long giay = chest.timeToNext - secondTotal;
                    long phut = giay % 3600;
                    price.text = (giay / 3600).ToString("00") + ":" + (phut / 60).ToString("00") + ":" + (phut % 60).ToString("00");
                }
                else
                {
                    // nguoc lai show thoi gian dc mua mien phi
                    long giay = chest.timeToNext - secondTotal;
                    long phut = giay % 3600;
                    timeFreeVip.text = (giay / 3600).ToString("00") + ":" + (phut / 60).ToString("00") + ":" + (phut % 60).ToString("00");
                    price.transform.localPosition = new Vector3(34f, -2f, 0f);
                    if (chest.priceGem > 0)
                    {
                        // Formats with thousands groups, then swaps commas for dots, so 12500
                        // becomes 12.500; if both prices are set, the gold text written next
                        // replaces this one.
                        price.text = string.Format("{0:#,0}", chest.priceGem).Replace(",", ".");
                        iconGem.SetActive(true);
                    }

                    if (chest.priceGold > 0)
                    {
                        price.text = string.Format("{0:#,0}", chest.priceGold).Replace(",", ".");
                        iconGold.SetActive(true);
                    }
                }
            }
        }

    }

    public void SetChestGame(InfoChest _chest)
    {
        chest = _chest;
        lastWatch = long.Parse(PlayerPrefs.GetString("lastWatch" + chest.SKU, "0"));
        name.text = chest.name;
        description.text = chest.description;
        // iconId indexes both sprite arrays, so each array needs an entry for every iconId in use.
        bg.overrideSprite = listBgToChoice[chest.iconId];
        bg.SetNativeSize();
        icon.overrideSprite = listIconToChoice[chest.iconId];
        icon.SetNativeSize();
        // A real-money price in priceS takes precedence over any gem or gold price.
        if (chest.priceS > 0)
        {
            price.text = chest.GetPriceLabel();
            price.transform.localPosition = new Vector3(20f, -2f, 0f);
            iconGem.SetActive(false);
            iconGold.SetActive(false);
        }
        else if (chest.priceGem == 0 && chest.priceGold == 0)
        {
            price.text = "FREE";
            price.transform.localPosition = new Vector3(22.4f, -2f, 0f);
            iconGem.SetActive(false);
            iconGold.SetActive(false);
        }
        else
        {
            price.transform.localPosition = new Vector3(34f, -2f, 0f);
            if (chest.priceGem > 0)
            {
                price.text = string.Format("{0:#,0}", chest.priceGem).Replace(",", ".");
                iconGem.SetActive(true);
            }

            if (chest.priceGold > 0)
            {
                price.text = string.Format("{0:#,0}", chest.priceGold).Replace(",", ".");
                iconGold.SetActive(true);
            }
        }

    }

    public void Click()
    {
        ShopPopup.Instance.BuyConsumable(this);
    }

    public void SetLastWatch()
    {

        lastWatch = (long)(DateTime.UtcNow).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        PlayerPrefs.SetString("lastWatch" + chest.SKU, lastWatch + string.Empty);
        PlayerPrefs.Save();
    }

    public void OpenChest()
    {
        // listID and listPercent are parallel dash-separated lists; listIDPercent turns the
        // weights into running totals.
        string[] listID = chest.listID.Split('-');
        string[] listPercent = chest.listPercent.Split('-');
        int[] listIDPercent = new int[listPercent.Length];
        int weight;
        int total = 0;
        for (int i = 0; i < listPercent.Length; i++)
        {
            weight = int.Parse(listPercent[i]);
            total += weight;
            listIDPercent[i] = total;
        }

        // Example: weights 50-30-20 give totals 50, 80 and 100, and Range(0, 100) returns 0..99,
        // so 0-49 picks id 0, 50-79 picks id 1 and 80-99 picks id 2.
        int random = UnityEngine.Random.Range(0, total);
        int id = 0;

        // Index 0 is tested separately because the loop compares each total with the one before
        // it.
        if (random >= 0 && random < listIDPercent[0])
        {
            id = 0;
        }
        else
        {
            for (int i = 1; i < listIDPercent.Length; i++)
            {
                if (random >= listIDPercent[i - 1] && random < listIDPercent[i])
                {
                    id = i;
                    break;
                }
            }
        }
        Item item = new Item();
        item.prototypeId = int.Parse(listID[id]);
        item.rank = 1;


        // These prototype ids grant the chest's gold amount and 42000 grants its steel amount
        // instead of an inventory item; every other id becomes a rank 1 item.
        if (item.prototypeId == 40101 || item.prototypeId == 40103 || item.prototypeId == 40107)
        {
            Config.GOLD += chest.gold;
            Toast.Instance.AddItem(chest.gold + " Gold");
        }
        else if (item.prototypeId == 42000)
        {
            Config.STEEL += chest.steel;
            Toast.Instance.AddItem(chest.steel + " Steel");
        }
        else
        {
            Config.AddItemToInventory(item);
            Toast.Instance.AddItem(item);
        }
    }

    public void Info()
    {
        ShopPopup.Instance.ShowInfoChest(chest, listIconToChoice[chest.iconId]);
    }
}

/*
 * Fills one shop pack card from an InfoPack and forwards clicks to the shop. A pack with items
 * shows the hero icon and one slot per item, each with icon, rank background and type text. A pack
 * without items shows a hero idol prefab instead. Gem and gold counts use dots as thousands
 * separators.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackGame : MonoBehaviour
{

    private InfoPack pack;
    public GameObject lar;
    public Text sale, name, gem, gold, price;
    public Image iconHero;
    public Image[] listIconItem;
    public Image[] listBgItem;
    public Text[] listTypeItem;
    public Transform positionIdol;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPackGame(InfoPack _pack)
    {
        pack = _pack;

        // The sale badge is only switched on here, never off.
        if (!pack.sale.Equals(string.Empty))
        {
            lar.SetActive(true);
            sale.text = pack.sale;
        }

        name.text = pack.name;

        // set Item
        if (pack.listItem != null && pack.listItem.Length > 0)
        {
            //set Icon hp
            iconHero.transform.parent.gameObject.SetActive(true);
            iconHero.overrideSprite = Resources.Load<Sprite>("avatar/hp_" + pack.heroId);
            iconHero.SetNativeSize();
            // set Item
            for (int i = 0; i < pack.listItem.Length; i++)
            {
                //iamge

                listIconItem[i].transform.parent.gameObject.SetActive(true);

                // The slot arrays must hold at least as many entries as listItem, since each is
                // indexed by i.
                listIconItem[i].overrideSprite = Config.GetSpriteItemPrototype(pack.listItem[i].prototypeId);
                listIconItem[i].SetNativeSize();

                listBgItem[i].overrideSprite = Resources.Load<Sprite>("rank/rank" + pack.listItem[i].rank);
                listBgItem[i].SetNativeSize();
                listTypeItem[i].text = pack.listItem[i].itemPrototype.type;

            }
        }
        else
        {
            positionIdol.gameObject.SetActive(true);

            GameObject idol = Instantiate(Resources.Load<GameObject>("Idol/Idol_" + pack.heroId));
            // Setting parent keeps the world position, so localPosition is then zeroed to put the
            // idol on positionIdol.
            idol.transform.parent = positionIdol;
            idol.transform.localPosition = Vector3.zero;
            idol.transform.localScale = new Vector3(0.62f, 0.62f, 1f);
        }

        // "{0:#,0}" groups thousands and the commas then become dots: 1234567 gives "1,234,567"
        // and then "1.234.567", with a culture that groups by comma.
        gem.text = string.Format("{0:#,0}", pack.gemCount).Replace(",", ".");
        gold.text = string.Format("{0:#,0}", pack.goldCount).Replace(",", ".");
        price.text = pack.GetPriceLabel();
    }

    public void Click()
    {
        // Uses the pack stored by SetPackGame, so that must run first.
        ShopPopup.Instance.BuyConsumable(pack);
    }
}

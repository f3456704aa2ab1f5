using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One equipment slot widget: the item's icon on its rank background, or the empty slot's own
/// background (firstBg). An empty slot holds an Item with prototypeId 0.
/// </summary>
public class EquipedGame : MonoBehaviour
{
    public Item item = new Item();
    public Sprite firstBg;
    public Image bg, icon;
    public Text txtName;

    public void SetItem(Item _item)
    {
        item = _item;
        bg.overrideSprite = Resources.Load<Sprite>("rank/rank" + item.rank);
        icon.overrideSprite = Config.GetSpriteItemPrototype(item.prototypeId);
        icon.gameObject.SetActive(true);
        txtName.text = item.itemPrototype.name;
    }

    public void Clear()
    {
        item = new Item();
        bg.overrideSprite = firstBg;
        icon.gameObject.SetActive(false);
        txtName.text = string.Empty;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class MMItemWinReward : MonoBehaviour
{
    public Image iconItem;
    public Text txtCount;

    [HideInInspector]
    public Item itemReward = new Item();
    [HideInInspector]
    public int countReward;

    public void SetItemReward(Item item, int count)
    {
        itemReward = item;
        countReward = count;
        iconItem.sprite = Config.GetSpriteItemPrototype(item.prototypeId);
        txtCount.text = "x" + count;
    }

    // Shows the multiplied steel after a watched ad; the count kept is the one dropped.
    public void SetXRewardSteel(int count)
    {
        txtCount.text = "x" + count;
        txtCount.color = new Color(1, 1, 0, 1);
    }
}

/*
 * Builds the whole inventory text once in Start, and destroys the popup when it is closed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory (Resources "Popup/Inventory"): every owned, unequipped item (PlayerPrefs "Equipment").
/// </summary>
public class InventoryPopup : MonoBehaviour
{
    public Text txtInventory;

    void Start()
    {
        // With nothing saved under "Equipment", the bundled data/chest asset is read instead; both
        // are wrapped arrays.
        string json = PlayerPrefs.GetString("Equipment", Resources.Load<TextAsset>("data/chest").text);
        Item[] items = JsonHelper.FromJsonWrapped<Item>(json);
        string inventory = string.Empty;
        for (int k = 0; k < items.Length; k++)
        {
            ItemPrototype p = items[k].itemPrototype;
            // COLOR_RANK counts from 0, so rank 1 takes its first colour. Each row is the coloured
            // name, then the type.
            inventory += "<color=" + Config.COLOR_RANK[items[k].rank - 1] + ">" + p.name + "</color> " + p.type + "\n";
        }
        txtInventory.text = inventory;
    }

    public void TouchClose()
    {
        Destroy(gameObject);
    }
}

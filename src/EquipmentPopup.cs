/*
 * Loads, shows and edits the current hero's gear. Nothing loads until basicPopup raises
 * choiceHero, when ChoiceHero reads the six slots and the inventory from PlayerPrefs and draws
 * them. Equip, Unequip and Merge change the equiped array and the items list in memory, then call
 * Save. Save writes both back, redraws, refreshes the gold balance and updates the red-dot hints.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The current hero's six equipment slots (PlayerPrefs hero + "Equiped", slot = ItemPrototype.slot)
/// and the shared inventory (PlayerPrefs "Equipment"). Equipping moves an item from the inventory to
/// its slot and the old one back; merging turns the equipped item and MAX_UNIT_TO_UPGRADE - 1 inventory
/// copies of the same rank into one of the next rank for that rank's upgradeprice gold.
/// </summary>
public class EquipmentPopup : MonoBehaviour
{
    static EquipmentPopup instance;
    public static EquipmentPopup Instance { get { return instance; } }

    public BasicPopup basicPopup;
    public EquipedGame[] equipedSlot;
    public Text txtInventory;
    Item[] equiped;
    List<Item> items;

    void Awake()
    {
        if (instance != null)
        {
            // When a second popup wakes, the older one that is still open is destroyed, not this
            // one.
            Destroy(instance.gameObject);
        }
        instance = this;
        // Every hero choice reloads the slots and the inventory; before the first choice, equiped
        // and items are null.
        basicPopup.choiceHero += ChoiceHero;
    }

    void ChoiceHero()
    {
        equiped = new Item[6];
        string equipJson = PlayerPrefs.GetString(Config.CURRENT_HERO + "Equiped", string.Empty);
        if (!equipJson.Equals(string.Empty))
        {
            Item[] saved = JsonHelper.FromJsonWrapped<Item>(equipJson);
            // Saved entries beyond six are ignored, and missing ones stay null until they are
            // filled below.
            for (int i = 0; i < saved.Length && i < equiped.Length; i++)
            {
                equiped[i] = saved[i];
            }
        }
        for (int i = 0; i < equiped.Length; i++)
        {
            // Null slots become fresh Items, so every later read of prototypeId has an object to
            // read.
            if (equiped[i] == null)
            {
                equiped[i] = new Item();
            }
        }
        // With no saved inventory, the list starts from the data/chest text asset.
        string json = PlayerPrefs.GetString("Equipment", Resources.Load<TextAsset>("data/chest").text);
        items = new List<Item>(JsonHelper.FromJsonWrapped<Item>(json));
        Show();
    }

    void Show()
    {
        for (int i = 0; i < equipedSlot.Length && i < equiped.Length; i++)
        {
            if (equiped[i].prototypeId != 0)
            {
                equipedSlot[i].SetItem(equiped[i]);
            }
            else
            {
                equipedSlot[i].Clear();
            }
        }
        string inventory = string.Empty;
        for (int k = 0; k < items.Count; k++)
        {
            ItemPrototype p = items[k].itemPrototype;
            // The leading k is the index that Equip takes.
            inventory += k + ". " + p.name + " (" + p.type + ", rank " + items[k].rank + ", slot " + p.slot + ")\n";
        }
        txtInventory.text = inventory;
    }

    void Save()
    {
        // Slots are stored per hero, while the inventory key is shared by all heroes.
        PlayerPrefs.SetString(Config.CURRENT_HERO + "Equiped", JsonHelper.ToJson(equiped));
        PlayerPrefs.SetString("Equipment", JsonHelper.ToJson(items.ToArray()));
        PlayerPrefs.Save();
        Show();
        UpdateBalance();
        EnergyCount.Instance.ReHint();
    }

    /// <summary>
    /// index is the item's position in the inventory list shown.
    /// </summary>
    public void Equip(int index)
    {
        if (index < 0 || index >= items.Count)
        {
            return;
        }
        Item item = items[index];
        int slot = item.itemPrototype.slot - 1;
        Item old = equiped[slot];
        equiped[slot] = item;
        // The taken item leaves the inventory, and the replaced item, if there is one, is appended
        // at the end, so later indices shift.
        items.RemoveAt(index);
        if (old.prototypeId != 0)
        {
            items.Add(old);
        }
        Save();
    }

    /// <summary>
    /// slot is 1-based, as ItemPrototype.slot.
    /// </summary>
    public void Unequip(int slot)
    {
        if (equiped[slot - 1].prototypeId == 0)
        {
            return;
        }
        items.Add(equiped[slot - 1]);
        equiped[slot - 1] = new Item();
        Save();
    }

    public void Merge(int slot)
    {
        Item equipItem = equiped[slot - 1];
        if (equipItem.prototypeId == 0)
        {
            return;
        }
        if (equipItem.rank >= Config.COLOR_RANK.Length)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("MaxRank"));
            return;
        }
        // The equipped item counts as one unit, so with MAX_UNIT_TO_UPGRADE 3 two same-rank
        // inventory copies are needed.
        int need = EnergyCount.Instance.configUI.MAX_UNIT_TO_UPGRADE - 1;
        List<Item> copies = items.FindAll(x => x.prototypeId == equipItem.prototypeId && x.rank == equipItem.rank);
        if (copies.Count < need)
        {
            ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("MergeNeed"), need));
            return;
        }
        Item next = new Item();
        next.prototypeId = equipItem.prototypeId;
        next.rank = equipItem.rank + 1;
        // All checks come before any change, so a refusal leaves the items, the gold and the slot
        // as they were.
        int price = next.itemPrototype.upgradeprice;
        if (Config.GOLD < price)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughGold"));
            return;
        }
        for (int i = 0; i < need; i++)
        {
            // Only the first need copies are removed; any surplus copies stay in the inventory.
            items.Remove(copies[i]);
        }
        Config.GOLD -= price;
        equiped[slot - 1] = next;
        Save();
    }

    public void UpdateBalance()
    {
        basicPopup.UpdateBalance();
    }
}

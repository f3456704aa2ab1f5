/*
 * Runs the blacksmith screen, where each equipment slot of the current hero has its own upgrade
 * level that raises the stats of the item in that slot. When the linked basic popup raises its
 * hero-choice event, ChoiceHero reloads the slot levels from PlayerPrefs, spawns the hero's idol
 * model and restores the equipped items from saved JSON. It then draws the stats and the selected
 * slot. The currentLevel array and the 1-based index field are the shared state that every display
 * and upgrade method reads. An upgrade costs steel plus either gold or gem, saves the new level
 * and redraws the slot and the stats.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using System;

public class BlacksmithPopup : MonoBehaviour
{
    /// <summary>
    /// Singleton reference; Awake replaces any earlier instance with the newest one.
    /// </summary>
    static BlacksmithPopup instance;
    public static BlacksmithPopup Instance { get { return instance; } }

    public BasicPopup basicPopup;

    public Text nameText;
    public Text levelText;

    public Text hpText, damageText, armorText, breakArmorText, baokichText, khangbaokichText;

    [HideInInspector]
    public GameObject currentIdol;
    public Transform positionIdol;
    /// <summary>
    /// Set by ChoiceHero; ShowPlayerInfo reads it, so ChoiceHero must have run first.
    /// </summary>
    InfoCharacter infoCurrentCharacter;

    /// <summary>
    /// Position i lines up with currentLevel[i], slot[i], hint[i] and saved item i.
    /// </summary>
    public EquipedGame[] equipedSlot;
    public BetterToggleGroup listSlot;

    public Image bgSlotChoice;
    public Image slotChoice;

    public Text itemSlotChoiceName;
    public Text itemSlotNextName;

    public Text itemSlotChoiceInfo;
    public Text itemSlotNextInfo;

    public Text[] slot;

    /// <summary>
    /// Upgrade level per slot, loaded from PlayerPrefs with a default of 1; ChoiceHero fills as
    /// many entries as slot has.
    /// </summary>
    int[] currentLevel = new int[6];

    /// <summary>
    /// Selected slot number, 1-based; every method subtracts 1 before indexing arrays, and slot 1
    /// is shown first.
    /// </summary>
    int index = 1;

    /// <summary>
    /// Per-slot markers that ReHint turns on when that slot can be upgraded with steel and gold
    /// right now.
    /// </summary>
    public GameObject[] hint;

    public Text steel;
    public Text priceUpgrade;
    public Text priceGemUpgrade;
    public Text upgradeLabel;

    void Awake()
    {
        // First we check if there is an existing instance
        if (instance != null)
        {
            // If that is the case, we destroy it
            Destroy(instance.gameObject);
        }

        // Here we save our singleton instance
        instance = this;

        // Hooking the event here makes the popup rebuild itself each time a hero is chosen.
        basicPopup.choiceHero += ChoiceHero;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the popup for Config.CURRENT_HERO; the order matters because ShowPlayerInfo and
    /// ShowSlot read the levels, the character data and the equipped items set up here.
    /// </summary>
    void ChoiceHero()
    {
        // Slots are cleared first so that the previous hero's items do not remain when the new
        // hero has no saved equipment.
        for (int i = 0; i < equipedSlot.Length; i++)
        {
            equipedSlot[i].Clear();
        }
        if (currentIdol != null)
        {
            Destroy(currentIdol);
        }
        for (int i = 0; i < slot.Length; i++)
        {
            // Levels are stored per hero and per slot under hero + "SlotLevel" + i; a missing key
            // gives level 1.
            currentLevel[i] = PlayerPrefs.GetInt(Config.CURRENT_HERO + "SlotLevel" + i, 1);
            slot[i].text = "" + currentLevel[i];
        }

        infoCurrentCharacter = Config.GetInfoCharacter();
        nameText.text = infoCurrentCharacter.GetName();
        levelText.text = "Lv." + Config.GetLevelHero();

        // The idol prefab is loaded from Resources by hero name and parented to positionIdol with
        // zero local position and unit scale, so it sits on the anchor.
        currentIdol = Instantiate(Resources.Load<GameObject>("Idol/Idol_" + Config.CURRENT_HERO));
        currentIdol.transform.parent = positionIdol;
        currentIdol.transform.localPosition = Vector3.zero;
        currentIdol.transform.localScale = Vector3.one;

        // Equipped items are saved per character id as wrapped JSON; an empty string means nothing
        // was saved, so the slots stay cleared.
        string itemEquipedData = PlayerPrefs.GetString(infoCurrentCharacter.id + "Equiped", string.Empty);
        if (!itemEquipedData.Equals(string.Empty))
        {
            Item[] arrItems = JsonHelper.FromJsonWrapped<Item>(itemEquipedData);
            for (int i = 0; i < equipedSlot.Length; i++)
            {
                // A prototypeId of 0 marks an empty saved slot.
                if (arrItems[i].prototypeId != 0)
                {
                    equipedSlot[i].SetItem(arrItems[i]);
                }
            }
        }

        ShowPlayerInfo();
        ShowSlot();
    }

    /// <summary>
    /// Each base stat grows linearly with hero level as base + perLevel × (level − 1), so level 1
    /// shows the base value. Each equipped item then adds its stat scaled by (1 + percentAdd ×
    /// (slotLevel − 1)); for example, attack 10 in a level 3 slot with percentAdd 0.1 adds 10 × 1.2
    /// = 12.
    /// </summary>
    public void ShowPlayerInfo()
    {
        int level = Config.GetLevelHero();
        float hp = infoCurrentCharacter.hp + infoCurrentCharacter.addHpPerLevel * (level - 1);
        float damage = infoCurrentCharacter.damage + infoCurrentCharacter.addDamagePerLevel * (level - 1);
        float armor = infoCurrentCharacter.armor + infoCurrentCharacter.addArmorPerLevel * (level - 1);
        float breakArmor = infoCurrentCharacter.breakArmor + infoCurrentCharacter.breakArmorPerLevel * (level - 1);
        float baokich = infoCurrentCharacter.baokich + infoCurrentCharacter.baokichPerLevel * (level - 1);
        float khangbaokich = infoCurrentCharacter.khangbaokich + infoCurrentCharacter.khangbaokichPerLevel * (level - 1);

        float percentAdd = EnergyCount.Instance.configUI.percentAdd;
        for (int i = 0; i < equipedSlot.Length; i++)
        {
            // Empty slots add nothing, whatever their upgrade level.
            if (equipedSlot[i].item.prototypeId != 0)
            {
                int currLevel = currentLevel[i];
                ItemPrototype equipItem = equipedSlot[i].item.itemPrototype;
                hp += equipItem.hp * (1 + percentAdd * (currLevel - 1));
                damage += equipItem.attack * (1 + percentAdd * (currLevel - 1));
                armor += equipItem.armor * (1 + percentAdd * (currLevel - 1));
                breakArmor += equipItem.armorpierce * (1 + percentAdd * (currLevel - 1));
                baokich += equipItem.critical * (1 + percentAdd * (currLevel - 1));
                khangbaokich += equipItem.criticalblock * (1 + percentAdd * (currLevel - 1));
            }
        }

        hpText.text = "" + hp;
        damageText.text = "" + damage;
        armorText.text = "" + armor;
        breakArmorText.text = "" + breakArmor;
        baokichText.text = "" + baokich;
        khangbaokichText.text = "" + khangbaokich;
    }

    /// <summary>
    /// The active toggle's GameObject name is parsed as the 1-based slot number, so the toggles
    /// must be named with digits; a non-numeric name makes int.Parse throw.
    /// </summary>
    public void ChoiceSlot()
    {
        index = int.Parse(listSlot.Active().name);
        ShowSlot();
    }

    /// <summary>
    /// Draws the selected slot: its level, the current and next-level bonus of each nonzero item
    /// stat, the three prices and the upgrade label colour.
    /// </summary>
    private void ShowSlot()
    {
        int index_0 = index - 1;
        slot[index_0].text = "" + currentLevel[index_0];
        Item item = equipedSlot[index_0].item;
        int level = currentLevel[index_0];
        // For an empty slot only the levels are shown, and both images fall back to the slot's
        // firstBg sprite.
        if (item.prototypeId == 0)
        {
            itemSlotChoiceName.text = "                 Lv." + level;
            itemSlotNextName.text = "Lv." + (level + 1);
            itemSlotChoiceInfo.text = "";
            itemSlotNextInfo.text = "";
            bgSlotChoice.overrideSprite = equipedSlot[index_0].firstBg;
            slotChoice.overrideSprite = equipedSlot[index_0].firstBg;
        }
        else
        {
            ItemPrototype equipItem = item.itemPrototype;
            // Rank indexes COLOR_RANK starting from 1, so rank 1 uses entry 0.
            itemSlotChoiceName.text = "<color=" + Config.COLOR_RANK[equipItem.rank - 1] + ">" + equipItem.name + "</color> Lv." + level;
            itemSlotNextName.text = "Lv." + (level + 1);
            itemSlotChoiceInfo.text = "";
            itemSlotNextInfo.text = "";
            float percentAdd = EnergyCount.Instance.configUI.percentAdd;
            // The next-level value uses level where the current one uses level − 1; for example,
            // hp 50 at level 2 with percentAdd 0.1 shows +55 now and +60 next.
            if (equipItem.hp > 0)
            {
                itemSlotChoiceInfo.text += LanguageManager.GetText("HP") + " +" + equipItem.hp * (1 + percentAdd * (level - 1)) + "\n";
                itemSlotNextInfo.text += "+" + equipItem.hp * (1 + percentAdd * level) + "\n";
            }
            if (equipItem.attack > 0)
            {
                itemSlotChoiceInfo.text += LanguageManager.GetText("Attack") + " +" + equipItem.attack * (1 + percentAdd * (level - 1)) + "\n";
                itemSlotNextInfo.text += "+" + equipItem.attack * (1 + percentAdd * level) + "\n";
            }
            if (equipItem.armor > 0)
            {
                itemSlotChoiceInfo.text += LanguageManager.GetText("Armor") + " +" + equipItem.armor * (1 + percentAdd * (level - 1)) + "\n";
                itemSlotNextInfo.text += "+" + equipItem.armor * (1 + percentAdd * level) + "\n";
            }
            if (equipItem.armorpierce > 0)
            {
                itemSlotChoiceInfo.text += LanguageManager.GetText("Break Armor") + " +" + equipItem.armorpierce * (1 + percentAdd * (level - 1)) + "\n";
                itemSlotNextInfo.text += "+" + equipItem.armorpierce * (1 + percentAdd * level) + "\n";
            }
            if (equipItem.critical > 0)
            {
                itemSlotChoiceInfo.text += LanguageManager.GetText("Critical") + " +" + equipItem.critical * (1 + percentAdd * (level - 1)) + "\n";
                itemSlotNextInfo.text += "+" + equipItem.critical * (1 + percentAdd * level) + "\n";
            }
            if (equipItem.criticalblock > 0)
            {
                itemSlotChoiceInfo.text += LanguageManager.GetText("Reduce Critical") + " +" + equipItem.criticalblock * (1 + percentAdd * (level - 1)) + "\n";
                itemSlotNextInfo.text += "+" + equipItem.criticalblock * (1 + percentAdd * level) + "\n";
            }
            // The background comes from rank/rank{rank} and the icon from the item's prototype
            // sprite.
            bgSlotChoice.overrideSprite = Resources.Load<Sprite>("rank/rank" + item.rank);
            slotChoice.overrideSprite = Config.GetSpriteItemPrototype(item.prototypeId);
        }
        // Both images are resized to their new sprites after the swap.
        bgSlotChoice.SetNativeSize();
        slotChoice.SetNativeSize();

        // Steel price is 2 + priceBlacksmithSteel × level; for example, a rate of 3 at level 4
        // costs 14. The owned amount shows green when it covers the price and red when it does
        // not. UpdateOne, ClickUpdateByGem and ReHint use the same price formulas, so they must
        // change together.
        int priceSteelUpgrade = 2 + EnergyCount.Instance.configUI.priceBlacksmithSteel * level;
        string priceStringColor = "<color=#00ff00ff>";
        if (Config.STEEL < priceSteelUpgrade)
        {
            priceStringColor = "<color=#ff0000ff>";
        }
        steel.text = priceStringColor + Config.STEEL + "/</color><color=#ffff00ff>" + priceSteelUpgrade + "</color>";

        // Gold price is 100 + gold rate × level; gem price is 2 + gem rate × level.
        priceUpgrade.text = "" + (100 + EnergyCount.Instance.configUI.priceBlacksmithGold * level);
        priceGemUpgrade.text = "" + (2 + EnergyCount.Instance.configUI.priceBlacksmithGem * level);

        // Red means the slot is still below the hero level and can be raised with gold; gray means
        // it has reached that cap.
        if (currentLevel[index_0] < Config.GetLevelHero())
        {
            upgradeLabel.color = Color.red;
        }
        else
        {
            upgradeLabel.color = Color.gray;
        }
    }

    /// <summary>
    /// Gold upgrade of the selected slot. Steel is checked first, then gold, then the cap that a
    /// slot may not go above the hero level. Each failure shows a message and advances the tutorial
    /// without spending anything or changing the level.
    /// </summary>
    public void UpdateOne()
    {
        int index_0 = index - 1;
        int priceStickUpgrade = 2 + EnergyCount.Instance.configUI.priceBlacksmithSteel * currentLevel[index_0];
        int priceUpgrade = 100 + EnergyCount.Instance.configUI.priceBlacksmithGold * currentLevel[index_0];
        if (Config.STEEL < priceStickUpgrade)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughSteel"));
            MMTutorial.Instance.FinishCur_Touch_None_Continue();
            return;
        }
        if (Config.GOLD < priceUpgrade)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughGold"));
            MMTutorial.Instance.FinishCur_Touch_None_Continue();
            return;
        }
        int levelHero = Config.GetLevelHero();
        if (currentLevel[index_0] >= levelHero)
        {
            ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("BlacksmithMustLevel"), currentLevel[index_0] + 1));
            MMTutorial.Instance.FinishCur_Touch_None_Continue();
            return;
        }

        // The new level is saved under the same key that ChoiceHero and ReHint read.
        currentLevel[index_0]++;
        DailyQuestPopup.QUEST_BLACKSMITH++;
        PlayerPrefs.SetInt(Config.CURRENT_HERO + "SlotLevel" + index_0, currentLevel[index_0]);

        Config.STEEL -= priceStickUpgrade;
        Config.GOLD -= priceUpgrade;
        // Redrawing after the level rise shows the next level's prices and bonuses.
        ShowSlot();
        ShowPlayerInfo();

        basicPopup.UpdateBalance();

        int itemPrototypeId = 0;
        if (equipedSlot[index_0].item != null)
        {
            itemPrototypeId = equipedSlot[index_0].item.prototypeId;
        }
        
        // The event logs the new slot level and the 1-based slot number; an empty slot logs item
        // id 0.
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_EVENT_EQUPGRADE", Config.CURRENT_HERO, Config.GetLevelHero(), itemPrototypeId, currentLevel[index_0], index_0 + 1);
        
        MMTutorial.Instance.FinishCur_Touch();

        // Hints are refreshed because the balances just changed.
        EnergyCount.Instance.ReHint();
    }

    /// <summary>
    /// Only opens a confirmation; ClickUpdateByGem runs as that dialog's confirm callback.
    /// </summary>
    public void UpdateByGem()
    {
        ThongBao.Instance.ShowInfo(LanguageManager.GetText("ByStick"), LanguageManager.GetText("Confirm"), ClickUpdateByGem);
    }

    /// <summary>
    /// Works like UpdateOne but spends gem instead of gold. It has no hero-level cap check and
    /// makes no tutorial calls.
    /// </summary>
    public void ClickUpdateByGem()
    {
        int index_0 = index - 1;
        int priceStickUpgrade = 2 + EnergyCount.Instance.configUI.priceBlacksmithSteel * currentLevel[index_0];
        int priceGemUpgrade = 2 + EnergyCount.Instance.configUI.priceBlacksmithGem * currentLevel[index_0];
        if (Config.STEEL < priceStickUpgrade)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughSteel"));
            return;
        }
        if (Config.GEM < priceGemUpgrade)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughStick"));
            return;
        }

        currentLevel[index_0]++;
        DailyQuestPopup.QUEST_BLACKSMITH++;
        PlayerPrefs.SetInt(Config.CURRENT_HERO + "SlotLevel" + index_0, currentLevel[index_0]);

        Config.STEEL -= priceStickUpgrade;
        Config.GEM -= priceGemUpgrade;
        ShowSlot();
        ShowPlayerInfo();

        basicPopup.UpdateBalance();

        int itemPrototypeId = 0;
        if (equipedSlot[index_0].item != null)
        {
            itemPrototypeId = equipedSlot[index_0].item.prototypeId;
        }

        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_EVENT_EQUPGRADE", Config.CURRENT_HERO, Config.GetLevelHero(), itemPrototypeId, currentLevel[index_0], index_0 + 1);
        EnergyCount.Instance.ReHint();
    }

    /// <summary>
    /// Reads each level from PlayerPrefs rather than currentLevel, so it follows saved data for the
    /// current hero. A hint shows when steel and gold both cover the price and the hero level is
    /// above the slot level, the same conditions UpdateOne checks; gem affordability is not
    /// considered.
    /// </summary>
    public void ReHint()
    {
        for (int i = 0; i < slot.Length; i++)
        {
            int level = PlayerPrefs.GetInt(Config.CURRENT_HERO + "SlotLevel" + i, 1);
            int priceSteelUpgrade = 2 + EnergyCount.Instance.configUI.priceBlacksmithSteel * level;
            int priceUpgrade = 100 + EnergyCount.Instance.configUI.priceBlacksmithGold * level;
            if (Config.STEEL >= priceSteelUpgrade && Config.GOLD >= priceUpgrade && Config.GetLevelHero() > level)
            {
                hint[i].SetActive(true);
            }
            else
            {
                hint[i].SetActive(false);
            }
        }
    }
}

// Issue 6: the main menu's shop and purchases, equipment, blacksmith, skills, talents, settings, rate and links.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopAndUpgradeTests : GameTest
{
    /// <summary>
    /// Text of the notice popup while it is shown, else null, so an assert can check both a message
    /// and that none appeared.
    /// </summary>
    static string Message => ThongBao.Instance.popup.activeSelf ? ThongBao.Instance.txtInfo.text : null;
    /// <summary>
    /// Fills a localized text from the language table with the given arguments, to compare with
    /// messages in the current language.
    /// </summary>
    static string Text(string key, params object[] args) => string.Format(LanguageManager.GetText(key), args);
    /// <summary>
    /// Sets the current hero's saved EXP to the start of a level, 50 × level × (level − 1): 100 for
    /// level 2, 1000 for level 5.
    /// </summary>
    static void SetLevel(int level) => PlayerPrefs.SetInt(Config.CURRENT_HERO + "Exp", 50 * level * (level - 1));

    // The buttons that open the shop on its packs, chests and gold/gem tabs.
    static void Shop(int tab) => Tap(tab == 0 ? "Footer.Shop" : tab == 1 ? "Footer.ShopChest" : "Story1Screen.AddGold");

    [Fact]
    public void ShopListsItsDataSellsGoldForGemsAndTheUnpaidStoreGrantsNothing()
    {
        StartToMenu();
        Shop(0);
        // Packs are listed in the order of their data.
        Assert.Equal(new[] { "Starter Pack", "Master Pack" }, Array.ConvertAll(ShopPopup.Instance.listIapScrollViewPos.GetComponentsInChildren<PackGame>(), p => p.name.text));
        Tap("PackGame.Click");
        Shop(2);
        // The gem pack (#3) is tapped without payment.
        Tap("IAPGame#3.Click");
        // With no payment, neither the pack nor the gems change the balance.
        Assert.Equal((5000, 100), (Config.GOLD, Config.GEM));
        // No first-buy flag is set either, so the first-buy bonuses stay available.
        Assert.Equal(0, PlayerPrefs.GetInt("Buypack_starter") + PlayerPrefs.GetInt("Buygem_1"));

        Tap("IAPGame.Click"); // 50000 gold for 100 gems, +20 % the first time
        // 50000 × 1.2 = 60000 is added to 5000, and all 100 gems are spent.
        Assert.Equal((65000, 0), (Config.GOLD, Config.GEM));
        // The menu header updates at once.
        Assert.Equal("65000", Find<Story1Screen>().gold.text);
        Tap("IAPGame.Click");
        // A second exchange with 0 gems is refused, and gold stays the same.
        Assert.Equal(Text("NotEnoughStickPurchase"), Message);
        Assert.Equal(65000, Config.GOLD);
        Restart();
        Assert.Equal(65000, Config.GOLD);
    }

    [Fact]
    public void ChestsOpenFreeAfterTheirCooldownAndAreOtherwisePaidOrRefused()
    {
        StartToMenu();
        Shop(1);
        string inventory = PlayerPrefs.GetString("Equipment", "");
        int gold = Config.GOLD, steel = Config.STEEL;
        Tap("ChestGame.Click"); // free chest: a rewarded ad, then the roll
        // The roll may give gold, steel or an item, so a change in any one of them is enough.
        Assert.True(Config.GOLD > gold || Config.STEEL > steel || PlayerPrefs.GetString("Equipment", "") != inventory);
        gold = Config.GOLD; steel = Config.STEEL; inventory = PlayerPrefs.GetString("Equipment", "");
        Tap("ChestGame.Click");
        // Opened again right away, the chest is on cooldown and changes nothing.
        Assert.Equal((gold, steel, inventory), (Config.GOLD, Config.STEEL, PlayerPrefs.GetString("Equipment", "")));
        Wait(0.1f);
        // The button then shows the time left as hh:mm:ss, between 03:00:00 and 04:59:59.
        Assert.Matches(@"^0[34]:[0-5]\d:[0-5]\d$", Find<ChestGame>().price.text);

        Tap("ChestGame#3.Click"); // the gem chest is free once, then costs 100 gems
        Config.GEM = 99;
        // 99 gems is one short of the 100 price.
        Tap("ChestGame#3.Click");
        Assert.Equal((Text("NotEnoughStickPurchase"), 99), (Message, Config.GEM));
        Config.GEM = 100;
        // Exactly 100 is enough and leaves 0.
        Tap("ChestGame#3.Click");
        Assert.Equal(0, Config.GEM);
        Tap("ChestGame#2.Click"); // the gold chest: free once, then 20000 gold
        Config.GOLD = 19999;
        Tap("ChestGame#2.Click");
        // One gold short of 20000: refused with the gold message, and nothing is spent.
        Assert.Equal((Text("NotEnoughGoldPurchase"), 19999), (Message, Config.GOLD));

        Tap("ChestGame#2.Info");
        Assert.True(ShopPopup.Instance.infoPopup.activeSelf);
        // The info popup shows the gold chest's name, its first entry's chance and its second
        // entry's type text.
        Assert.Equal(("Purple Chest", "30.00%", "50"), (ShopPopup.Instance.nameChest.text, ShopPopup.Instance.listPercentItemCanGet[0].text, ShopPopup.Instance.listTypeItemCanGet[1].text));
        Tap("ShopPopup.CloseInfoChest");
        Assert.False(ShopPopup.Instance.infoPopup.activeSelf);
    }

    [Fact]
    public void RemoveAdsAndDonateReachTheStoreAndUnpaidGrantNothing()
    {
        StartToMenu();
        Tap("Story1Screen.TouchRemoveAdsPopup");
        Tap("RemoveAdsPopup.TouchRemoveAds");
        Tap("Story1Screen.TouchDonateNewHeroPopup");
        Tap("DonateNextHeroPopup.TouchDonate");
        // Without payment the store grants nothing, remove-ads is not active and no notice is
        // shown.
        Assert.Equal((5000, 100, false, null), (Config.GOLD, Config.GEM, Config.CheckDayRemoveAds(), Message));
        // The remove-ads offer stays visible and can still be bought.
        Assert.True(Find<Story1Screen>().removeAdsButton.activeSelf);
        Assert.True(RemoveAdsPopup.Instance.btnBuy.interactable);
    }

    [Fact]
    public void EquipmentShowsTheHerosItemsEquippingMovesOneAndTheHintFollows()
    {
        StartToMenu();
        var footer = Find<Footer>();
        // The hint is on at the start; it goes off once the inventory's items are equipped below.
        Assert.True(footer.equipmentHint.activeSelf);
        Tap("Footer.Equipment");
        var popup = EquipmentPopup.Instance;
        Assert.Contains("Iron Sword", popup.txtInventory.text);
        // Moves the first inventory row to its slot.
        Tap("EquipmentPopup.Equip 0");
        Tap("EquipmentPopup.Equip 5"); // no such row: nothing moves
        Assert.Equal("Iron Sword", popup.equipedSlot[0].txtName.text);
        Assert.DoesNotContain("Iron Sword", popup.txtInventory.text);
        // Merging needs two of the same item, and the message names that count.
        Tap("EquipmentPopup.Merge 1");
        Assert.Equal(Text("MergeNeed", 2), Message);
        // The item now in row 0 is equipped, which empties the inventory and turns the hint off.
        Tap("EquipmentPopup.Equip 0");
        Assert.False(footer.equipmentHint.activeSelf);
        Tap("Footer.Inventory");
        Assert.Equal("", Find<InventoryPopup>().txtInventory.text);
        // Opening another popup closes the equipment popup.
        Assert.Null(Find<EquipmentPopup>()); // one popup open at a time
        Restart();
        // The first equipped slot is saved under the hero's key and holds prototype 11011 after a
        // restart.
        Assert.Equal(11011, JsonHelper.FromJsonWrapped<Item>(PlayerPrefs.GetString("1001Equiped"))[0].prototypeId);
    }

    [Fact]
    public void BlacksmithUpgradesASlotForTheShownGoldAndSteelUpToTheHeroLevel()
    {
        StartToMenu();
        // At hero level 2, a slot can rise to level 2 only.
        SetLevel(2);
        Tap("Footer.Equipment");
        Tap("EquipmentPopup.Equip 0");
        Tap("Footer.Blacksmith");
        var b = BlacksmithPopup.Instance;
        // A level 1 slot costs 200 gold and 4 steel; the steel need is the last number in the
        // colored text.
        Assert.Equal("200", b.priceUpgrade.text);
        Assert.EndsWith(">4</color>", b.steel.text);
        float damage = float.Parse(b.damageText.text);
        Tap("BlacksmithPopup.UpdateOne");
        // 5000 − 200 = 4800 gold and 50 − 4 = 46 steel.
        Assert.Equal(("2", 4800, 46), (b.slot[0].text, Config.GOLD, Config.STEEL));
        Assert.True(float.Parse(b.damageText.text) > damage);
        Tap("BlacksmithPopup.UpdateOne");
        // The slot level now equals the hero level, so the next step asks for hero level 3.
        Assert.Equal(Text("BlacksmithMustLevel", 3), Message);

        Tap("2/Toggle.set_isOn true"); // the slot 2 tab
        Config.STEEL = 3;
        // 3 steel is below the 4 needed.
        Tap("BlacksmithPopup.UpdateOne");
        Assert.Equal(Text("NotEnoughSteel"), Message);
        Config.STEEL = 50; Config.GOLD = 199;
        Tap("BlacksmithPopup.UpdateOne");
        // Steel is enough but 199 gold is one short, so the slot stays at 1.
        Assert.Equal(Text("NotEnoughGold"), Message);
        Assert.Equal("1", b.slot[1].text);

        Tap("BlacksmithPopup.UpdateByGem");
        // Paying with gems waits for the confirm, so nothing is spent yet.
        Assert.Equal(100, Config.GEM);
        Tap("ThongBao.TouchOk"); // the confirm: 2 + 5 gems and 4 steel
        // 100 − 7 = 93 gems, 50 − 4 = 46 steel, and level 2 saved for the second slot.
        Assert.Equal(("2", 93, 46, 2), (b.slot[1].text, Config.GEM, Config.STEEL, PlayerPrefs.GetInt("1001SlotLevel1")));
    }

    [Fact]
    public void SkillsUpgradeForTheShownGoldUpToTheHeroLevelAndUpgradeAllSpendsRoundThem()
    {
        StartToMenu();
        SetLevel(2);
        Tap("Footer.Skill");
        var s = SkillPopup.Instance;
        Tap("SkillPopup.Click 4");
        // R, the fourth skill (index 3), costs 1140 at level 1.
        Assert.Equal("1140", s.priceUpgrade.text);
        Tap("SkillPopup.UpdateOne");
        // 5000 − 1140 = 3860, with level 2 saved.
        Assert.Equal(("R (Lv.2)", 3860, 2), (s.skill[3].text, Config.GOLD, PlayerPrefs.GetInt("1001SkilLevel3")));
        Tap("SkillPopup.UpdateOne");
        Assert.Equal(Text("SkillMustLevel", 3), Message);
        Tap("SkillPopup.Click 1");
        Config.GOLD = 599;
        // Q costs 600 at level 1, so 599 is refused.
        Tap("SkillPopup.UpdateOne");
        Assert.Equal((Text("NotEnoughGold"), "Q (Lv.1)"), (Message, s.skill[0].text));
        Tap("SkillPopup.UpdateByGem");
        Tap("ThongBao.TouchOk");
        // The gem route also needs the confirm and costs 7 gems, 100 → 93.
        Assert.Equal(("Q (Lv.2)", 93), (s.skill[0].text, Config.GEM));

        SetLevel(5);
        // Exactly the three costs that can be met, 1900, so all gold is spent.
        Config.GOLD = 600 + 600 + 700;
        Tap("SkillPopup.UpdateAll"); // Q 700, W 600, E 600, then nothing is affordable
        Assert.Equal(("Q (Lv.3)", "W (Lv.2)", "E (Lv.2)", "R (Lv.2)", 0), (s.skill[0].text, s.skill[1].text, s.skill[2].text, s.skill[3].text, Config.GOLD));
        Restart();
        // Q's saved level survives a restart.
        Assert.Equal(3, PlayerPrefs.GetInt("1001SkilLevel0"));
    }

    [Fact]
    public void TalentsUnlockAtTheirLevelCostPointsAndGoldAndTheFightReadsThem()
    {
        StartToMenu();
        Tap("Footer.Talent");
        Tap("TalentGame#2.ShowTalent");
        // The second talent needs the first one before it.
        Assert.Equal(Text("TalentNeed"), TalentPopup.Instance.txtInfo.text);
        Tap("TalentGame.ShowTalent");
        // The first talent opens at hero level 5.
        Assert.Equal(Text("TalentMustLevel", 5), TalentPopup.Instance.txtInfo.text);

        SetLevel(5);
        Tap("Footer.Talent");
        Tap("TalentGame.ShowTalent");
        Assert.Equal("100", TalentPopup.Instance.txtPrice.text);
        Tap("TalentPopup.UpdateOne");
        // The first level costs 100 gold and one point, leaving 7 points and 4900 gold.
        Assert.Equal(("1/10", "7", 4900), (TalentPopup.Instance.listTalent[0].levelLabel.text, TalentPopup.Instance.txtPoint.text, Config.GOLD));
        Config.GOLD = 299;
        Tap("TalentPopup.UpdateOne");
        // The second level costs more than 299.
        Assert.Equal(Text("NotEnoughGold"), Message);
        Config.GOLD = 100000;
        for (int i = 0; i < 8; i++) Tap("TalentPopup.UpdateOne");
        // 7 points allow 7 more levels, reaching level 8, and then the point message shows.
        Assert.Equal((Text("NotEnoughPoint"), 8), (Message, PlayerPrefs.GetInt("1001TalentLevel0")));

        var fighter = new GameObject("fighter").AddComponent<MMInfoTalent_1001>();
        // A new fighter component reads the saved talent level: level 8 picks entry 7 of the
        // talent's value list.
        Assert.Equal(Config.GetCharacterTalent(1001).listTalent[0].value[7], fighter.GetAdd_Attack_A());
    }

    [Fact]
    public void SettingsSaveSoundAndMusicAndTheLanguageRewritesTheScreen()
    {
        StartToMenu();
        var menu = Find<Story1Screen>();
        // The first language-bound label reads "Tower" in English.
        Assert.Equal("Tower", menu.listLanguageChangeUpdate[0].GetComponent<UnityEngine.UI.Text>().text);
        Tap("Story1Screen.TouchSetup");
        Tap("btnSound/Toggle.set_isOn false"); // each switch saves itself
        Tap("btnMusic/Toggle.set_isOn false");
        Tap("SettingPopup.TouchLanguage vn");
        // Choosing Vietnamese rewrites the registered labels at once.
        Assert.Equal("Thap", menu.listLanguageChangeUpdate[0].GetComponent<UnityEngine.UI.Text>().text);
        // The notice text is rebuilt from config in the new language.
        Assert.Equal(Config.GetInfoNotify(), menu.txtNotify.text);
        Assert.StartsWith("Chao", menu.txtNotify.text);
        Restart();
        // All three settings are read back from saved prefs after a restart.
        Assert.Equal((false, false, Config.LANGUAGE_ENUM.vn), (Config.GetSound(), Config.GetMusic(), Config.GetLanguage()));
    }

    [Fact]
    public void RateShowsAfterTheNamedWinsUntilRatedAndTheLinksOpen()
    {
        StartToMenu();
        // The game logs each URL it opens to standard output; capturing it lets the links be
        // checked.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Tap("Story1Screen.TouchFB");
            Tap("Footer.ComingSoon");
            Assert.Equal(Text("ComingSoon"), Message);
            SetLevel(5);
            Tap("Story1Screen.ChoicePage_Gold");
            // Waits up to 10 seconds for the fight screen to appear.
            WaitUntil(() => Find<GameScreen>() != null, 10);
            Wait(1);
            ConfigGame.countWin = 1; // the second win: no popup
            Tap("GameScreen.SetGameWin");
            Assert.False(Rate5Popup.Instance.gameObject.activeSelf);
            ConfigGame.countWin = 3; // the fourth win
            Tap("GameScreen.SetGameWin");
            Assert.True(Rate5Popup.Instance.gameObject.activeSelf);
            Tap("Rate5Popup.TouchRate5");
            // After rating, a flag is saved, so later wins show no popup, as with the seventh win
            // below.
            Tap("Rate5Popup.Ok");
            ConfigGame.countWin = 6;
            Tap("GameScreen.SetGameWin");
            Assert.False(Rate5Popup.Instance.gameObject.activeSelf);
        }
        finally { Console.SetOut(console); }
        // The social page and the store page each left their URL in the log.
        Assert.Contains("OpenURL: https://www.facebook.com/", output.ToString());
        Assert.Contains("OpenURL: market://details?id=com.example.game", output.ToString());
        // Rating saves 1 under the popup's key.
        Assert.Equal(1, PlayerPrefs.GetInt(Rate5Popup.RATE5));
    }

    [Fact]
    public void PaidPurchasesGrantTheirContentsAndFirstBuyBonusesOnlyOnce()
    {
        StartToMenu();
        Shop(0);
        // Marks the next store purchase as paid; each paid purchase below gets its own call.
        StandInStore.PayNextPurchase();
        Tap("PackGame.Click");
        // The pack adds 20000 gold and 200 gems, unlocks hero 1002 and adds item 11021.
        Assert.Equal((25000, 300, true), (Config.GOLD, Config.GEM, Config.GetHeroUnlock("1002")));
        Assert.Contains("11021", PlayerPrefs.GetString("Equipment"));
        Shop(2);
        StandInStore.PayNextPurchase();
        Tap("IAPGame#3.Click");
        // The first gem buy adds 1000 and the second only 500, so the first-buy bonus applies
        // once.
        Assert.Equal(1300, Config.GEM);
        StandInStore.PayNextPurchase();
        Tap("IAPGame#3.Click");
        Assert.Equal(1800, Config.GEM);
        Tap("IAPGame.Click");
        Tap("IAPGame.Click");
        // The first exchange gives 60000 with its bonus and the second 50000; 1800 gems are enough
        // for both.
        Assert.Equal(25000 + 60000 + 50000, Config.GOLD);

        Shop(1);
        int gold = Config.GOLD, steel = Config.STEEL;
        string inventory = PlayerPrefs.GetString("Equipment");
        StandInStore.PayNextPurchase();
        // The paid chest (#4) opens at once.
        Tap("ChestGame#4.Click");
        Assert.True(Config.GOLD > gold || Config.STEEL > steel || PlayerPrefs.GetString("Equipment") != inventory);

        Tap("ShopPopup.Close");
        Tap("Story1Screen.TouchRemoveAdsPopup");
        StandInStore.PayNextPurchase();
        Tap("RemoveAdsPopup.TouchRemoveAds");
        Assert.True(Config.CheckDayRemoveAds());
        // A paid remove-ads hides the menu button and shows the success notice.
        Assert.False(Find<Story1Screen>().removeAdsButton.activeSelf);
        Assert.Equal(Text("txtRemoveAdsSuccess"), Message);
        Tap("RemoveAdsPopup.TouchClose");
        Tap("Story1Screen.TouchDonateNewHeroPopup");
        StandInStore.PayNextPurchase();
        Tap("DonateNextHeroPopup.TouchDonate");
        // A paid donation shows the thanks notice.
        Assert.Equal(Text("ThankDonate"), Message);
    }

    [Fact]
    public void AChestRollPicksOnlyWeightedEntriesAndItsCooldownIsKeptPerChest()
    {
        StartToMenu();
        Shop(1);
        // Opening the gold chest for free starts its cooldown, which is kept across the restart.
        Tap("ChestGame#2.Click");
        Restart(false);
        StartToMenu();
        Shop(1);
        Config.GOLD = 0;
        // Still cooling down, so the chest asks for gold, and 0 is not enough.
        Tap("ChestGame#2.Click");
        Assert.Equal(Text("NotEnoughGoldPurchase"), Message);
        // Moves the saved open time back 86401 s, one day and a second, which ends the cooldown.
        PlayerPrefs.SetString("lastWatchchest_purple", "" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86401));
        Shop(0);
        Shop(1); // the chests' list is made again and reads the saved time
        Tap("ThongBao.TouchClose");
        // Free again: no notice shows, and the saved time is reset to now.
        Tap("ChestGame#2.Click");
        Assert.Null(Message);
        Assert.True(long.Parse(PlayerPrefs.GetString("lastWatchchest_purple")) > DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60);

        Config.GOLD = 5000;
        Config.STEEL = 50;
        PlayerPrefs.DeleteKey("Equipment");
        var chest = new GameObject("chest").AddComponent<ChestGame>();
        // Three entries weighted 0, 1 and 0: only the middle one can be picked.
        chest.chest = new InfoChest { SKU = "t", gold = 7, steel = 9, listID = "40101-42000-11011", listPercent = "0-1-0" };
        for (int i = 0; i < 20; i++) chest.OpenChest();
        // Twenty rolls of the steel entry give 20 × 9 = 180 steel and no gold.
        Assert.Equal((5000, 50 + 180), (Config.GOLD, Config.STEEL));
        chest.chest.listPercent = "0-0-3";
        chest.OpenChest();
        // With only the third entry weighted, one open leaves three items in the emptied equipment
        // list.
        Assert.Equal(3, JsonHelper.FromJsonWrapped<Item>(PlayerPrefs.GetString("Equipment")).Length);
    }
}

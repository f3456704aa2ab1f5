// Issue 5: the main menu's jobs (heroes, chapters and stages, energy, rewards, tower) and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the main menu by tapping named handlers and then checks saved values in PlayerPrefs,
/// static Config fields, the active scene and the visible UI. It covers hero choice, chapter and
/// difficulty unlocking, stage energy costs, star chests, energy refill and gem purchases, the
/// tower's tickets and floor claims, daily rewards and a few other popups. Most tests write
/// PlayerPrefs before calling Menu, so the menu starts from that state. Tests that call
/// Restart(false) and then check again are confirming that a value comes back from what was saved.
/// The helpers at the end seed chapter progress or find one row, tab, tile, chest or day.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void ChooseHeroMakesAnUnlockedOneCurrentAndShowsLockedOnesLocked()
    {
        // Unlocks hero 1002 before the menu loads, so it can be selected while hero 1005 is still
        // expected to show as locked.
        PlayerPrefs.SetInt("HeroUnlock1002", 1);
        Menu();
        Tap("Story1Screen.TouchHeros");
        Assert.True(Config.isSelectHeros);
        var locked = Row("1005");
        Assert.True(locked.lockObj.activeSelf);
        Assert.False(locked.unlockObj.activeSelf); // its select button sits in here, so it can't be tapped
        // Selecting 1002 should make it current, change the menu header to that hero's name and
        // move the selection mark off the default hero 1001.
        Tap("Hero1002/ItemSelectCharacter.SetSelectCharacter");
        Assert.Equal(1002, Config.CURRENT_HERO);
        Assert.Equal("Tran Vu", Find<Story1Screen>().name.text);
        Assert.True(Row("1002").selectObj.activeSelf);
        Assert.False(Row("1001").selectObj.activeSelf);
        // Details can still be opened for a locked hero; the popup then offers only the try
        // button.
        Tap("Hero1005/ItemSelectCharacter.TouchShowDetailHero");
        var detail = Find<SelectCharacterDetailPopup>();
        Assert.Equal("Bach Lien", detail.txtName.text);
        Assert.True(detail.btnTry.activeSelf && !detail.btnBuy.activeSelf); // no product to buy it with
        // The current hero is checked straight after the restart, so the choice must have been
        // persisted and not held only in memory.
        Restart(false);
        Assert.Equal(1002, Config.CURRENT_HERO);
    }

    [Fact]
    public void AChapterAndADifficultyOpenOnlyAfterTheOneBeforeIsCleared()
    {
        Menu();
        // On a fresh save chapter 2 is locked, so the tap only raises the info message and the
        // chapter's second panel stays hidden.
        Tap("Story1Screen.ClickChapter 2");
        Assert.Equal("Clear chapter 1 on Normal to unlock this chapter.", Info());
        Assert.False(Find<Story1Screen>().story2.activeSelf);
        Tap("Story1Screen.ClickChapter 1");
        // Chapter 1 lists ten stage tiles; Tile(i) later reads this same list by position.
        Assert.Equal(10, Find<Story1Screen>().listPage.childCount);
        // Setting isOn and stepping once lets the toggle's change handler run; it refuses Hard and
        // switches the Normal tab back on.
        Tab("Hard").isOn = true;
        Engine.Step();
        Assert.Equal("Clear this chapter on Normal to unlock Hard.", Info());
        Assert.True(Tab("Normal").isOn);
        Assert.Equal("Normal", Config.CURRENT_DIFFICULT);

        // Marks all ten Normal stages of chapter 1 as cleared with three stars. The restart and
        // second Menu make the menu read the new save.
        Cleared("Normal", 1, 10);
        Restart(false);
        Menu();
        Tap("Story1Screen.ClickChapter 2");
        Assert.Equal("Page 2-1", Tile(0).label.text);
        Tap("Story1Screen.ClickChapter 1");
        Assert.Equal("Hard", Config.CURRENT_DIFFICULT); // the first difficulty not yet cleared
        Tab("Normal").isOn = true;
        Engine.Step();
        // The fifth tile is within the ten stages that Cleared set to three stars.
        Assert.Equal(3, Tile(4).star.Count(s => s.activeSelf));
        // Ten stages at three stars each give 30; the total shown is 120.
        Assert.Equal("30/120", Find<Story1Screen>().star[0].text);
    }

    [Fact]
    public void PlayingAStageTakesItsEnergyAndLoadsTheFightUnlessEnergyOrLevelIsShort()
    {
        // Three energy is below a story stage's cost, so Play is refused and the scene stays on
        // Story1.
        PlayerPrefs.SetInt("Energy", 3);
        Menu();
        Tap("Story1Screen.ClickChapter 1");
        Tap("PageGame.ChoicePage");
        Tap("SelectCharacterPopup.TouchPlay");
        Assert.Equal("Not enough energy.", Info());
        Assert.Equal("Story1", SceneManager.GetActiveScene().name);
        Tap("SelectCharacterPopup.TouchClose");

        // This brings energy to 60 and clears stages 1 to 4. Stage 5 is then open by progress but
        // is still refused on player level, and no character popup opens.
        EnergyCount.Instance.AddEnergy(57);
        Cleared("Normal", 1, 4);
        Tap("Story1Screen.ClickChapter 1");
        Tap("PageGame#5.ChoicePage");
        Assert.Equal("Your level must be 2 to play this stage.", Info());
        Assert.Null(Find<SelectCharacterPopup>());
        Tap("PageGame#2.ChoicePage");
        Tap("SelectCharacterPopup.TouchPlay");
        // Play takes 60 − 55 = 5 energy and records chapter 1 in CURRENT_LEVEL and stage 2 in
        // CURRENT_MAP before the loading scene.
        Assert.Equal(55, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(1, Config.CURRENT_LEVEL);
        Assert.Equal(2, Config.CURRENT_MAP);
        Assert.Equal("LoadingGame", SceneManager.GetActiveScene().name);
        // The loading scene must hand over to Game within five seconds.
        WaitUntil(() => SceneManager.GetActiveScene().name == "Game", 5);
    }

    [Fact]
    public void AChapterStarChestGivesItsRewardOnce()
    {
        // Cleared runs before Menu, so the chapter reads these three stages on its first load.
        Cleared("Normal", 1, 3);
        Menu();
        Tap("Story1Screen.ClickChapter 1");
        Assert.False(Box(1).enabled); // 9 stars: under every threshold

        // This time the save is rewritten without a restart; reopening the chapter must re-read it
        // for chests 1 and 3 to become enabled.
        Cleared("Normal", 1, 10);
        Tap("Story1Screen.ClickChapter 1");
        Assert.True(Box(1).enabled && Box(3).enabled);
        Tap("Story1Screen.OpenLootBox1");
        Tap("Story1Screen.OpenLootBox3");
        Wait(0.1f);
        Assert.Equal("+5000 Gold", Find<Toast>().txtToast.text);
        // The toast shows the last chest's reward. After both chests, gold is 10000 and energy is
        // 90.
        Assert.Equal(10000, Config.GOLD);
        Assert.Equal(90, EnergyCount.energy);
        Assert.False(Box(1).enabled);

        // After the restart the opened chests stay disabled, so their opened state comes from the
        // save; chest 2 shows as enabled.
        Restart(false);
        Menu();
        Tap("Story1Screen.ClickChapter 1");
        Assert.False(Box(1).enabled);
        Assert.True(Box(2).enabled);
        Assert.False(Box(3).enabled);
    }

    [Fact]
    public void GoldAndSteelStagesNeedTenEnergy()
    {
        // Nine energy is one short of the ten a gold or steel stage costs. The refusal leaves it
        // untouched.
        PlayerPrefs.SetInt("Energy", 9);
        Menu();
        Tap("Story1Screen.ChoicePage_Steel");
        Assert.Equal("Not enough energy.", Info());
        Assert.Equal(9, EnergyCount.energy);
        EnergyCount.Instance.AddEnergy(1);
        Tap("Story1Screen.ChoicePage_Gold");
        // With exactly ten, the gold stage spends all of it and is entered as level 1000.
        Assert.Equal(0, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(1000, Config.CURRENT_LEVEL);
        Assert.Equal("LoadingGame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EnergyRefillsOverTimeAndIsBoughtWithGemsAtTheCurrentTier()
    {
        PlayerPrefs.SetInt("Energy", 50);
        // The last refill was 650 s ago. That is 650 / 300 = 2 whole periods, so energy goes from
        // 50 to 52.
        PlayerPrefs.SetString("Energy_LastTime", (Now() - 650) + "");
        PlayerPrefs.SetInt("Gem", 120);
        Menu();
        var screen = Find<Story1Screen>();
        Assert.Equal("52/60", screen.energy.text); // two whole periods of 300 s, the 50 s left carry over
        // The 50 s left over count toward the next point, so the countdown starts at 300 − 50 =
        // 250 s, shown as 04:10.
        Assert.StartsWith("04:", screen.energyNextTime.text);
        var buy = EnergyCount.Instance.buyEnergy;
        Tap("Story1Screen.AddEnergy");
        Wait(0.1f);
        // The first buy costs 50 gems: 120 − 50 = 70 gems and 52 + 30 = 82 energy. The second
        // price, 100, is above 70, so that buy is refused and nothing changes.
        Assert.Equal("50", buy.gem.text);
        Tap("BuyEnergy.Buy");
        Assert.Equal(70, Config.GEM);
        Assert.Equal(82, EnergyCount.energy);
        Tap("Story1Screen.AddEnergy");
        Wait(0.1f);
        Assert.Equal("100", buy.gem.text);
        Tap("BuyEnergy.Buy");
        Assert.Equal("You do not have enough stick to update.", Info());
        Assert.Equal(70, Config.GEM);
        Assert.Equal(82, PlayerPrefs.GetInt("Energy"));
    }

    [Fact]
    public void EnergyStopsAtItsCapAndThePriceTierResetsADayAfterTheFirstBuy()
    {
        PlayerPrefs.SetInt("Energy", 10);
        // A hundred periods would be far more than 60; the refill stops at the cap, and the
        // countdown text is empty while energy is at the cap.
        PlayerPrefs.SetString("Energy_LastTime", (Now() - 100 * 300) + "");
        PlayerPrefs.SetInt("Gem", 1000);
        Menu();
        Assert.Equal(60, EnergyCount.energy);
        Assert.Equal("", Find<Story1Screen>().energyNextTime.text);
        var buy = EnergyCount.Instance.buyEnergy;
        // Prices climb 50, 100, 200, 300 and then stay at 300. That spends 950 of 1000 gems,
        // leaving 50, and five buys of 30 take energy from 60 to 210.
        foreach (string price in new[] { "50", "100", "200", "300", "300" })
        {
            Tap("Story1Screen.AddEnergy");
            Wait(0.1f);
            Assert.Equal(price, buy.gem.text);
            Tap("BuyEnergy.Buy");
        }
        Assert.Equal(50, Config.GEM);
        Assert.Equal(210, EnergyCount.energy); // bought energy goes over the cap
        // Moving the first buy 25 hours back, with no restart, is read when the buy dialog next
        // opens, and the price returns to the first tier.
        PlayerPrefs.SetString("lastBuyEnergy", (Now() - 25 * 3600) + "");
        Tap("Story1Screen.AddEnergy");
        Wait(0.1f);
        Assert.Equal("50", buy.gem.text);
    }

    [Fact]
    public void TowerOpensWithItsTicketsAndPlayTakesTicketAndEnergy()
    {
        Menu();
        Tap("Story1Screen.TouchTower");
        var tower = Find<TowerPopup>();
        // A fresh save starts with a full 3 of 3 tickets.
        Assert.Equal("3/3", tower.txtTicket.text);
        // The floor reward is shown with a dot as the thousands separator, as the daily reward
        // toast also is.
        Assert.Equal("2.000", tower.listItemTowers[0].txtValue.text);
        Tap("TowerPopup.TouchPlay");
        // Play spends one ticket (3 to 2), leaves energy at 50 and enters the tower fight as level
        // 2000.
        Assert.Equal(50, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(2, Config.GetTicketTower());
        Assert.Equal(2000, Config.CURRENT_LEVEL);
        Assert.Equal("LoadingGame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TowerChecksClaimsThenTicketThenEnergyAndFloorsAreClaimedOnce()
    {
        // Two floors reached and unclaimed, no tickets and five energy, so each of the three
        // checks fails in turn.
        PlayerPrefs.SetInt("Tower", 2);
        PlayerPrefs.SetInt("Tower_Ticket", 0);
        PlayerPrefs.SetInt("Energy", 5);
        Menu();
        Tap("Story1Screen.TouchTower");
        Tap("TowerPopup.TouchPlay");
        Assert.Equal("Claim all floor rewards first.", Info());
        Tap("listItemTowers_0/ItemTower.TouchClaim");
        Tap("listItemTowers_1/ItemTower.TouchClaim");
        // A second claim on floor 1 and a claim on the unreached floor 3 add nothing. The 7000
        // gold and 100 gems come from floors 1 and 2 once each.
        Tap("listItemTowers_0/ItemTower.TouchClaim");
        Tap("listItemTowers_2/ItemTower.TouchClaim"); // floor 3 not reached
        Assert.Equal(7000, Config.GOLD);
        Assert.Equal(100, Config.GEM);
        Tap("TowerPopup.TouchPlay");
        Assert.Equal("Not enough tickets.", Info());
        // The free ticket brings the count to 1/3.
        Tap("TowerPopup.TouchGetFreeTicket");
        Assert.Equal("1/3", Find<TowerPopup>().txtTicket.text);
        Tap("TowerPopup.TouchPlay");
        Assert.Equal("Not enough energy.", Info());
        // A refusal for energy keeps the ticket and stays on the menu scene.
        Assert.Equal(1, Config.GetTicketTower());
        Assert.Equal("Story1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TicketsRefillOneAnHourUpToTheCap()
    {
        PlayerPrefs.SetInt("Tower_Ticket", 1);
        // The last refill was 3700 s ago: one hour adds a ticket (1 to 2), and the 100 s left over
        // make the next one due in 3500 s, shown as 58:20.
        PlayerPrefs.SetString("Tower_Ticket_LastTime", (Now() - 3700) + "");
        Menu();
        Tap("Story1Screen.TouchTower");
        Wait(0.1f);
        Assert.Equal("2/3", Find<TowerPopup>().txtTicket.text);
        Assert.StartsWith("58:", Find<TowerPopup>().txtTicketTime.text);
        // Five hours would add five tickets, but the count stops at 3. At the cap the stored last
        // time is reset to "0".
        PlayerPrefs.SetString("Tower_Ticket_LastTime", (Now() - 5 * 3600) + "");
        Restart(false);
        Menu();
        Tap("Story1Screen.TouchTower");
        Assert.Equal("3/3", Find<TowerPopup>().txtTicket.text);
        Assert.Equal("0", PlayerPrefs.GetString("Tower_Ticket_LastTime"));
    }

    [Fact]
    public void DailyRewardIsClaimedOnceAndTomorrowsIsOfferedAfterADay()
    {
        Menu();
        Tap("Story1Screen.TouchDailyRewardPopup");
        // On a fresh save only day 0 offers a claim button.
        Assert.True(Day(0).btnClaim.gameObject.activeSelf);
        Assert.False(Day(1).btnClaim.gameObject.activeSelf);
        Tap("Day0/ItemDailyReward.TouchClaim");
        Wait(0.1f);
        Assert.Equal("+5.000 Gold", Find<Toast>().txtToast.text);
        Assert.Equal(10000, Config.GOLD);
        Assert.Equal(1, Config.GetDailyReward());
        // The claimed day's button stays visible but is no longer interactable, and the claim
        // counter moves to 1.
        Assert.False(Day(0).btnClaim.interactable);
        Tap("DailyRewardPopup.TouchClose");
        Tap("Story1Screen.TouchDailyRewardPopup");
        Assert.False(Day(1).btnClaim.gameObject.activeSelf);

        // Moving the last claim back 86400 s, one day, makes the next opening of the popup offer
        // day 1; the popup is closed and reopened so it reads the value again.
        PlayerPrefs.SetString("DailyRewardLastTime", (Now() - 86400) + "");
        Tap("DailyRewardPopup.TouchClose");
        Tap("Story1Screen.TouchDailyRewardPopup");
        Assert.True(Day(1).btnClaim.gameObject.activeSelf);
    }

    [Fact]
    public void ProfileOnlineRewardDailyQuestsAndDonateOpenTheirPopups()
    {
        Menu();
        Tap("Story1Screen.TouchInfoPlayerPopup");
        // An empty name is refused with the NameEmpty text; a valid name replaces the menu header.
        Tap("InfoPlayerPopup.SetName \"\"");
        Assert.Equal(LanguageManager.GetText("NameEmpty"), Info());
        Tap("InfoPlayerPopup.SetName Hoang");
        Assert.Equal("Hoang", Find<Story1Screen>().name.text);
        Tap("Story1Screen.TouchOnlineRewardPopup");
        Assert.True(Find<OnlineRewardPopup>().isActiveAndEnabled);
        // The static quest count is shown as the popup's skill text when it opens.
        DailyQuestPopup.QUEST_SKILL = 2;
        Tap("Story1Screen.DailyQuest");
        Assert.Equal("2", Find<DailyQuestPopup>().txtSkill.text);
        Tap("Story1Screen.TouchDonateNewHeroPopup");
        Assert.True(Find<DonateNextHeroPopup>().isActiveAndEnabled);
    }

    // The menu reached as the host reaches it. The engine reset leaves the game's statics blank, so the
    // difficulty that a new process starts with is set here.
    void Menu()
    {
        Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;
        StartToMenu();
    }

    static void Cleared(string difficult, int chapter, int stages)
    {
        // Loads the chapter's saved data and rewrites it under the key difficult + "Chapter" +
        // chapter, for example NormalChapter1.
        var c = Story1Screen.GetDataSaveChapter(difficult, chapter);
        // Only pages whose index is at most stages change. Cleared("Normal", 1, 4) leaves pages 5
        // to 10 as they were.
        foreach (var p in c.listPage.Where(p => p.index <= stages)) { p.unlock = true; p.star = 3; }
        PlayerPrefs.SetString(difficult + "Chapter" + chapter, JsonUtility.ToJson(c));
    }

    /// <summary>
    /// Unix seconds, the unit the tests write into the *_LastTime and lastBuyEnergy keys.
    /// </summary>
    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    static string Info() => Find<ThongBao>().txtInfo.text;
    /// <summary>
    /// First throws if no row has that id, so an absent hero fails the test here.
    /// </summary>
    static ItemSelectCharacter Row(string id) => Object.FindObjectsOfType<ItemSelectCharacter>().First(r => r.idHero == id);
    static Toggle Tab(string name) => Find<Story1Screen>().difficultTab.transform.Find(name).GetComponent<Toggle>();
    static PageGame Tile(int i) => Find<Story1Screen>().listPage.GetChild(i).GetComponent<PageGame>();
    /// <summary>
    /// Any k other than 1 or 2 selects chest 3.
    /// </summary>
    static Button Box(int k) => (k == 1 ? Find<Story1Screen>().lootBox1Icon : k == 2 ? Find<Story1Screen>().lootBox2Icon : Find<Story1Screen>().lootBox3Icon).GetComponent<Button>();
    static ItemDailyReward Day(int i) => Object.FindObjectsOfType<ItemDailyReward>().First(d => d.indexDay == i);
}

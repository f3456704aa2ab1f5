// Issue 8: the fight's HUD and results (pause, win, ×N reward, lose, tower floors) and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class ResultTests : GameTest
{
    /// <summary>
    /// The single game screen of the running fight; each check in this class reads the HUD and
    /// popups through it.
    /// </summary>
    static GameScreen G => GameScreen.Instance;
    /// <summary>
    /// Name of the active scene, used to tell the fight ("Game") from the menu ("Story1").
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void PauseFreezesTheFightAndContinueReplayBackAndTheSwitchesWork()
    {
        Stage("Story1Screen.ChoicePage_Gold");
        Tap("GameScreen.ShowPausePopup");
        // The clock text is taken right after pausing, so the two-second wait can show that it no
        // longer moves.
        string clock = G.mmTime.txtTime.text;
        Wait(2);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(clock, G.mmTime.txtTime.text);
        // The toggle is set off first and its handler tapped after, so the game applies the new
        // state; the assert below checks that both stay off.
        G.pausePopup.btnMusic.isOn = false;
        Tap("PausePopup.TouchMusic");
        G.pausePopup.btnSound.isOn = false;
        Tap("PausePopup.TouchSound");
        Assert.True(G.pausePopup.btnMusic.isOn == false && G.pausePopup.btnSound.isOn == false);
        // With music off, the in-fight track "ingame" is expected not to play.
        Assert.False(SoundManager.Instance.isSoundPlay("ingame"));
        Tap("PausePopup.TouchContinue");
        Wait(2);
        Assert.False(G.pausePopup.gameObject.activeSelf);
        // After continue, the clock runs again, so two seconds later it differs from the text
        // taken at pause.
        Assert.NotEqual(clock, G.mmTime.txtTime.text);

        Tap("GameScreen.ShowPausePopup");
        Tap("PausePopup.TouchReplay");
        Wait(3);
        // Each Gold start takes 10 energy (see the energy rule test), so the first start and this
        // replay leave 40.
        Assert.Equal(40, EnergyCount.energy);
        Assert.Equal("Game", Scene);
        Assert.False(SoundManager.Instance.isSoundPlay("ingame")); // the switch holds in the next fight
        Tap("GameScreen.ShowPausePopup");
        Tap("PausePopup.TouchBack");
        Wait(1);
        Assert.Equal("Story1", Scene);
        // Going back from pause grants no experience: hero 1001's saved EXP stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("1001Exp"));

        // Restart reloads from saved prefs, so the switches and the energy must have been stored,
        // not only held in memory.
        Restart();
        Assert.False(Config.GetSound());
        Assert.False(Config.GetMusic());
        Assert.Equal(40, PlayerPrefs.GetInt("Energy"));
    }

    [Fact]
    public void WinShowsAndSavesTheFightsRewardsAndNextPlaysTheNextStage()
    {
        Stage();
        // Level 2 starts at 50 × 2 × 1 = 100 EXP, so 90 is ten short, and the stage's EXP reward
        // brings up the level-up panel.
        PlayerPrefs.SetInt("1001Exp", 90); // 10 EXP short of level 2
        // Two identical drops are added so the win popup must stack them into one entry counted
        // "x2" and hide the second slot.
        G.AddReward(new Item { prototypeId = 13011, rank = 1 });
        G.AddReward(new Item { prototypeId = 13011, rank = 1 });
        Wait(2);
        Tap("GameScreen.SetPreGameWin");
        var win = G.winPopup;
        var mission = MMDataMission.Instance;
        Assert.True(win.gameObject.activeSelf);
        Assert.Equal(mission.goldReceive.ToString(), win.txtGold.text);
        Assert.Equal(mission.expReceive.ToString(), win.txtExp.text);
        Assert.Equal(G.mmTime.txtTime.text, win.txtTime.text);
        // Three stars: the fight is won in time at full HP; in the stars rule test, losing 60 % HP
        // costs one.
        Assert.Equal(3, win.listStars.Count(s => s.gameObject.activeSelf));
        Assert.Equal("x2", win.listItemWinRewards[0].txtCount.text);
        Assert.False(win.listItemWinRewards[1].gameObject.activeSelf);
        Assert.True(G.mmLevelUp.gameObject.activeSelf);
        // The panel reads the level reached once the stage's EXP is added to the 90 set above.
        Assert.Equal("Lv 2", G.mmLevelUp.txtLevel.text);
        int gold = mission.goldReceive, exp = mission.expReceive;

        Tap("WinPopup.TouchNext");
        Wait(3);
        Assert.Equal("Game", Scene);
        // Next plays the following stage of the chapter: the level index moves from 0 to 1.
        Assert.Equal(1, Config.CURRENT_LEVEL);
        // A normal story stage and its next take 5 energy each: 55 after the first start (see the
        // energy rule test), 50 after next.
        Assert.Equal(50, EnergyCount.energy);

        Restart();
        Assert.Equal(5000 + gold, Config.GOLD);
        Assert.Equal(90 + exp, PlayerPrefs.GetInt("1001Exp"));
        // Splitting the saved equipment string on "13011" gives one more piece than there are
        // matches, so two drops give three pieces.
        Assert.Equal(2, PlayerPrefs.GetString("Equipment").Split("13011").Length - 1);
        var pages = Story1Screen.GetDataSaveChapter("Normal", 1).listPage;
        // The won first page saves its 3 stars and its unlock; the second page was only entered,
        // not won, so it stays locked.
        Assert.True(pages[0].unlock && pages[0].star == 3 && !pages[1].unlock);
    }

    [Fact]
    public void AWatchedAdMultipliesTheGoldAndNoGoesOnWithout()
    {
        Stage("Story1Screen.ChoicePage_Gold");
        Tap("GameScreen.SetPreGameWin");
        var win = G.winPopup;
        // The base gold and the random multiplier the ad would apply are read before any tap.
        int gold = win.goldReceive, n = win.randomxReward;
        // The base gold is saved as soon as the win shows, before the ad choice.
        Assert.Equal(5000 + gold, Config.GOLD);
        Tap("WinPopup.TouchNext");
        Assert.True(win.xRewardPopup.gameObject.activeSelf);
        // The ad popup offers the multiplied total, gold × n.
        Assert.Equal((gold * n).ToString(), win.xRewardPopup.txtValue.text);
        Tap("XRewardPopup.TouchOk");
        // Accepting adds (n − 1) × gold on top of the base already saved, a total gain of n ×
        // gold; e.g. gold 100 and n 3 give 5300.
        Assert.Equal(5000 + n * gold, Config.GOLD);
        Assert.Equal((gold * n).ToString(), win.txtGold.text);
        Assert.False(win.btnx2Gold.interactable); // one ad per win: next now goes on
        Tap("WinPopup.TouchRePlay");
        Wait(3);
        Assert.Equal("Game", Scene);
        // After an accepted ad, replay goes straight to a new fight and charges the Gold stage's
        // 10 energy, leaving 40.
        Assert.Equal(40, EnergyCount.energy);

        Tap("GameScreen.SetPreGameWin");
        Tap("WinPopup.TouchRePlay");
        // On a win whose ad was not taken, replay first opens the ad popup; "No" goes on with the
        // base reward only.
        Tap("XRewardPopup.TouchNo");
        Wait(3);
        // The second replay charges another 10, 40 → 30.
        Assert.Equal(30, EnergyCount.energy);
        // The second win's base gold is added to the first win's n × gold, giving 5000 + (n + 1) ×
        // gold.
        Assert.Equal(5000 + (n + 1) * gold, Config.GOLD);
    }

    [Fact]
    public void OnTheSteelStageTheAdMultipliesTheDroppedSteel()
    {
        Stage("Story1Screen.ChoicePage_Steel");
        G.AddReward(new Item { prototypeId = 42000, rank = 1 });
        G.AddReward(new Item { prototypeId = 42000, rank = 1 });
        Tap("GameScreen.SetPreGameWin");
        var win = G.winPopup;
        // 50 steel before the fight plus the two dropped steel items, one each.
        Assert.Equal(52, Config.STEEL);
        Assert.Equal(2, win.GetSteelReward());
        Tap("WinPopup.TouchNext");
        Assert.Equal((2 * win.randomxReward).ToString(), win.xRewardPopup.txtValue.text);
        Tap("XRewardPopup.TouchOk");
        // Accepting turns the plain steel reward into 2 × n in all; e.g. with n 3 the balance is
        // 56.
        Assert.Equal(50 + 2 * win.randomxReward, Config.STEEL);
        Tap("WinPopup.TouchNext");
        Wait(1);
        Assert.Equal("Story1", Scene); // no next stage after a resource stage
        int steel = Config.STEEL;
        Restart();
        // The multiplied steel is already saved and survives a restart.
        Assert.Equal(steel, Config.STEEL);
    }

    [Fact]
    public void LosingOffersSaveMeOnceThenRetryAndBack()
    {
        Stage("Story1Screen.ChoicePage_Gold");
        var lose = G.losePopup;
        Die();
        // A death pauses the game behind the lose popup.
        Assert.Equal(0, Time.timeScale);
        Assert.True(lose.popup1_btnSaveMe.interactable);
        Tap("LosePopup.TouchSaveMe");
        Assert.False(lose.gameObject.activeSelf);
        // Save me restores full HP, closes the popup and lets time run again.
        Assert.Equal(G._kungfu_mmHPPlayer.MAXHP, G._kungfu_mmHPPlayer.GetHP());
        Assert.Equal(1, Time.timeScale);

        Wait(1);
        Die();
        // A second death in the same fight leaves save me disabled: it works once per fight.
        Assert.False(lose.popup1_btnSaveMe.interactable);
        Tap("LosePopup.TouchDontSaveMe_1");
        // Declining moves from the lose popup's first page to its second, which holds retry and
        // back.
        Assert.True(lose.popup_2.activeSelf && !lose.popup_1.activeSelf);
        Tap("LosePopup.TouchRetry");
        Wait(3);
        Assert.Equal("Game", Scene);
        // Retry starts the Gold stage again and charges its 10 energy.
        Assert.Equal(40, EnergyCount.energy);
        Die();
        Tap("LosePopup.TouchBack");
        Wait(1);
        Assert.Equal("Story1", Scene);
    }

    [Fact]
    public void TowerFloorsGoOnThroughTheNextFloorPopupAndTheFinishSavesTheTower()
    {
        Tower();
        // The tower starts on floor 1; each cleared floor opens the next floor popup, named for
        // the floor to come.
        Assert.Equal("Tower 1", G.towerInfo.txtTower.text);
        ClearWave();
        Assert.True(G.nextFloorPopup.gameObject.activeSelf);
        Assert.Equal("Tower 2", G.nextFloorPopup.txtFloor.text);
        // Time is stopped while the next floor popup waits for a tap.
        Assert.Equal(0, Time.timeScale);
        Tap("NextFloorPopup.TouchNext");
        Wait(1);
        Assert.Equal("Tower 2", G.towerInfo.txtTower.text);
        Die();
        Assert.True(G.finishFloorPopup.gameObject.activeSelf);
        Assert.Equal("Tower 2", G.finishFloorPopup.txtFloor.text);
        Tap("FinishFloorPopup.TouchOk");
        Wait(1);
        Assert.Equal("Story1", Scene);
        // Finishing returns to the menu with the tower popup open again.
        Assert.True(Find<TowerPopup>().gameObject.activeSelf);
        Restart();
        // The floor reached, 2, is saved as the tower progress.
        Assert.Equal(2, Config.GetTower());
    }

    [Fact]
    public void TheHudShowsTheClockTheEnemiesLeftAndTheAutoNotice()
    {
        Stage("Story1Screen.ChoicePage_Gold");
        string clock = G.mmTime.txtTime.text;
        Wait(2);
        Assert.NotEqual(clock, G.mmTime.txtTime.text);
        // The counter shows enemies left over the stage's total; one reported kill lowers the left
        // count by one.
        Assert.Equal("8/8", G.mmCountEnemy.txtCount.text);
        Tap("GameScreen.SetEnemyDie_2");
        Assert.Equal("7/8", G.mmCountEnemy.txtCount.text);
        Assert.True(G.mmAutoNtotification.gameObject.activeSelf); // resource stages start on auto
        G.SetAuto(false);
        Assert.False(G.mmAutoNtotification.gameObject.activeSelf);
    }

    // Rules

    [Fact]
    public void StarsAndRewardsComeFromTheMissionDataAndAStageKeepsItsBestStars()
    {
        Stage();
        var mission = MMDataMission.Instance;
        // Total enemies of stage index 0: each checkpoint's enemy count, summed over all its
        // checkpoints.
        int enemies = Enumerable.Range(0, ConfigGame.GetMaxCheckPoint_Level(0)).Sum(c => ConfigGame.GetMaxCountEnemy_CheckPoint_Level(0, c));
        // The second mission is the time goal: 30 seconds plus 6 per enemy; e.g. 8 enemies give
        // 78.
        Assert.Equal(30 + 6 * enemies, mission.requestMission[1].value);
        // Losing 60 % of max HP leaves under half, which costs the HP star.
        G._kungfu_mmHPPlayer.SubHP((int)(G._kungfu_mmHPPlayer.MAXHP * 0.6f));
        Wait(0.1f);
        Tap("GameScreen.SetPreGameWin");
        Assert.Equal(2, G.winPopup.listStars.Count(s => s.gameObject.activeSelf)); // won in time, under half HP
        Assert.Equal(2, Story1Screen.GetDataSaveChapter("Normal", 1).listPage[0].star);

        Tap("WinPopup.TouchRePlay");
        Tap("XRewardPopup.TouchNo");
        Wait(4);
        G._kungfu_mmHPPlayer.SubHP((int)(G._kungfu_mmHPPlayer.MAXHP * 0.6f));
        Wait(0.1f);
        // One second past the time goal costs the time star too, leaving one star.
        G.mmTime.time = MMDataMission.Instance.requestMission[1].value + 1;
        Tap("GameScreen.SetPreGameWin");
        Assert.Equal(1, G.winPopup.listStars.Count(s => s.gameObject.activeSelf));
        Assert.Equal(2, Story1Screen.GetDataSaveChapter("Normal", 1).listPage[0].star); // the best stays
    }

    [Fact]
    public void ReplayAndNextNeedTheStagesEnergyElseGoHome()
    {
        Stage(); // 55 left
        // Leaves 4 energy, below what a replay needs.
        EnergyCount.Instance.MinusEnergy(51);
        Tap("GameScreen.ShowPausePopup");
        Tap("PausePopup.TouchReplay");
        Wait(1);
        Assert.Equal("Story1", Scene);
        // The refused replay goes home and charges nothing.
        Assert.Equal(4, EnergyCount.energy);

        Tap("Story1Screen.ChoicePage_Gold");
        Assert.Equal("Story1", Scene); // refused: 10 needed
        EnergyCount.Instance.AddEnergy(20); // 24
        Tap("Story1Screen.ChoicePage_Gold");
        Wait(4);
        Tap("GameScreen.SetPreGameWin");
        Tap("WinPopup.TouchRePlay");
        Tap("XRewardPopup.TouchNo");
        Wait(3);
        Assert.Equal(4, EnergyCount.energy); // 10 for the Gold stage, 10 for its replay
        // A third Gold fight would need 10, but only 4 are left.
        Tap("GameScreen.SetPreGameWin");
        Tap("WinPopup.TouchRePlay");
        Tap("XRewardPopup.TouchNo");
        Wait(1);
        Assert.Equal("Story1", Scene);
        // Refused, so the player is back home with the 4 untouched.
        Assert.Equal(4, EnergyCount.energy);
    }

    [Fact]
    public void TowerFloorsComeInOrderWithAnInterstitialEveryThirdAndTheLastFloorFinishes()
    {
        Tower();
        var floors = new System.Collections.Generic.List<string>();
        // The game logs ad calls to standard output; capturing it shows which floors played an
        // interstitial.
        var ads = new System.IO.StringWriter();
        var stdout = System.Console.Out;
        System.Console.SetOut(ads);
        try
        {
            for (int i = 0; i < 9; i++)
            {
                ClearWave();
                // Each entry is the next floor's label, plus " ad" when an ad was logged since the
                // previous floor.
                floors.Add(G.nextFloorPopup.txtFloor.text + (ads.ToString().Contains("[Ads] show video") ? " ad" : ""));
                // Clearing the buffer keeps the ad check per floor.
                ads.GetStringBuilder().Clear();
                Tap("NextFloorPopup.TouchNext");
                Wait(1);
            }
            ClearWave();
            // The tenth floor's clear opens the finish popup instead of a next floor popup.
            Wait(3);
        }
        finally { System.Console.SetOut(stdout); }
        // Ads play when going to floors 3, 6 and 9, that is, after every third clear.
        Assert.Equal(new[] { "Tower 2", "Tower 3 ad", "Tower 4", "Tower 5", "Tower 6 ad", "Tower 7", "Tower 8", "Tower 9 ad", "Tower 10" }, floors);
        Assert.True(G.finishFloorPopup.gameObject.activeSelf);
        Assert.Equal("Tower 10", G.finishFloorPopup.txtFloor.text);
    }

    // Helpers: a story stage (chapter 1, stage 1) or a menu button that starts a stage; the tower; a wave's kills.
    void Stage(string button = null)
    {
        Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL; // GameTest's static reset leaves it null
        StartToMenu();
        if (button != null) Tap(button);
        else
        {
            // With no button, the helper plays chapter 1's first page with the selected hero.
            Tap("Story1Screen.ClickChapter 1");
            Tap("PageGame.ChoicePage");
            Tap("SelectCharacterPopup.TouchPlay");
        }
        // Four seconds cover the scene load into the fight.
        Wait(4);
        Assert.Equal("Game", Scene);
    }

    void Tower()
    {
        StartToMenu();
        Tap("Story1Screen.TouchTower");
        Tap("TowerPopup.TouchPlay");
        Wait(5);
    }

    static void ClearWave()
    {
        // Up to 20 rounds, stopping as soon as either floor popup shows; with 0.2 s waits, one
        // wave gets about four seconds at most.
        for (int i = 0; i < 20 && !G.nextFloorPopup.gameObject.activeSelf && !G.finishFloorPopup.gameObject.activeSelf; i++)
        {
            foreach (Transform e in G.enemysTranform) Object.Destroy(e.gameObject); // the wave's kills
            Tap("GameScreen.SetEnemyDie_2");
            Wait(0.2f);
        }
    }

    // The hero's death as the fight reports it (the fight itself is issue 7's).
    static void Die()
    {
        // Damage far above max HP empties the bar before the lose popup is opened.
        G._kungfu_mmHPPlayer.SubHP(1000000);
        Tap("GameScreen.ShowLosePopup");
    }
}

// Issue 4: start-up (download, language, menu header) and the rules it rests on.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartupTests : GameTest
{
    /// <summary>
    /// The asset bundles the first start downloads into the data folder.
    /// </summary>
    static readonly string[] Bundles = { "config", "player_1001", "player_1002", "player_1005", "player_1006", "player_1022", "player_1023", "enemy" };

    [Fact]
    public void StartUpDownloadsEveryBundleAndOpensTheMenu()
    {
        StartToMenu();
        // A missing file names itself in the failed assert.
        foreach (string b in Bundles) Assert.True(File.Exists(Path.Combine(dataPath, b)), b);
        Assert.NotNull(Config.assetBundle);
        Assert.NotNull(Config.GetPlayer_AssetBundle(1001));
        Assert.Equal("Story1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ASecondStartDownloadsNothingNewAndWithTheServerDownFallsBackToTheCacheAfter20s()
    {
        StartToMenu();
        // The config bundle's write time shows whether a later start rewrote it.
        DateTime written = File.GetLastWriteTimeUtc(Path.Combine(dataPath, "config"));
        Restart();
        Tap("LoadScene_AllLayer.Finish_AllLayer_Animation");
        // Waits up to 20 seconds for the touch-to-start prompt.
        WaitUntil(() => Find<LoadScene>().touchToStart.activeSelf, 20);
        Assert.Equal(written, File.GetLastWriteTimeUtc(Path.Combine(dataPath, "config")));

        // Points the game at a closed local port so no download can reach a server.
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        try
        {
            Restart();
            Tap("LoadScene_AllLayer.Finish_AllLayer_Animation");
            Wait(19);
            // At 19 s the loader is still waiting on the server.
            Assert.False(Find<LoadScene>().touchToStart.activeSelf);
            Wait(2);
            // By 21 s it has given up and opened with the cached bundles.
            Assert.True(Find<LoadScene>().touchToStart.activeSelf);
            Assert.NotNull(Config.assetBundle);
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); }
    }

    [Fact]
    public void ABundleNameThatWouldLeaveTheDataFolderIsRefused()
    {
        GameSetup.Start();
        // A name with ".." would resolve outside the data folder, and the save must not write it
        // there.
        Find<LoadScene>().SaveFileBundle_ItemBundle(new byte[] { 1 }, "../escaped");
        Assert.False(File.Exists(Path.Combine(dataPath, "../escaped")));
    }

    [Fact]
    public void FirstRunTakesTheDeviceLanguage()
    {
        // On the first run, the device language is read from this variable.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Vietnamese");
        try
        {
            GameSetup.Start();
            Assert.Equal(Config.LANGUAGE_ENUM.vn, Config.GetLanguage());
            Find<LoadScene>().StartCheckVersion_2();
            Assert.StartsWith(LanguageManager.GetText("txtLoading"), Find<LoadScene>().txtChecking.text);
            // The loading text must be a real translation, not the key itself.
            Assert.NotEqual("txtLoading", LanguageManager.GetText("txtLoading"));
        }
        finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
        Restart();
        // The language chosen on the first run is saved.
        Assert.Equal(Config.LANGUAGE_ENUM.vn, Config.GetLanguage());
    }

    [Fact]
    public void TheMenuHeaderShowsTheSavedProfileAfterARestart()
    {
        StartToMenu();
        Config.GOLD += 1234;
        int gold = Config.GOLD;
        Restart();
        Tap("LoadScene_AllLayer.Finish_AllLayer_Animation");
        WaitUntil(() => Find<LoadScene>().touchToStart.activeSelf, 20);
        Tap("LoadScene.TouchToStart");
        Wait(2);
        var menu = Find<Story1Screen>();
        Assert.Equal("" + gold, menu.gold.text);
        Assert.Equal("" + Config.GEM, menu.gem.text);
        Assert.Equal("" + Config.GetLevelHero(), menu.lv.text);
        Assert.Equal("" + Config.GetCombatPointHero(Config.CURRENT_HERO), menu.combatText.text);
        // The header's energy text equals the counter's own info text.
        Assert.Equal(EnergyCount.Instance.countTimeInfo, menu.energy.text);
    }

    [Fact]
    public void HeroLevelFollowsTheExpCurveAndOnlySavedExpCounts()
    {
        GameSetup.Start();
        // With 99 EXP saved the hero is still level 1, since level 2 starts at 100.
        Config.AddToCurrentHeroEXP(99);
        Config.SaveCurrentHeroEXP();
        Assert.Equal(1, Config.GetLevelHero());
        Config.AddToCurrentHeroEXP(1);
        // The extra 1 is dropped, not saved.
        Config.NotSaveCurrentHeroEXP();
        Assert.Equal(1, Config.GetLevelHero());
        Config.AddToCurrentHeroEXP(201);
        Config.SaveCurrentHeroEXP();
        // 99 + 201 = 300 = 50 × 3 × 2, the start of level 3.
        Assert.Equal(3, Config.GetLevelHero());
    }

    [Fact]
    public void AStageUnlocksOnlyWhenWonAndKeepsItsBestStars()
    {
        GameSetup.Start();
        Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;
        Config.CURRENT_CHAPTER = 0;
        Config.CURRENT_LEVEL = 9;
        // Level index 9 of chapter 0 is locked before any win.
        Assert.False(Config.GetUnlockChapter(Config.CURRENT_DIFFICULT_NORMAL, 0, 9));
        Config.SaveStarToChapter(3);
        // A lower result does not overwrite the 3 stars.
        Config.SaveStarToChapter(1);
        Assert.True(Config.GetUnlockChapter(Config.CURRENT_DIFFICULT_NORMAL, 0, 9));
        // Unlocks are kept per difficulty.
        Assert.False(Config.GetUnlockChapter(Config.CURRENT_DIFFICULT_HARD, 0, 9));
        // Chapter 0's data is read back under chapter number 1.
        Assert.Equal(3, Story1Screen.GetDataSaveChapter(Config.CURRENT_DIFFICULT_NORMAL, 1).listPage[9].star);
    }
}

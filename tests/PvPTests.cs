// Issue 9: the PvP arena, the match, the fight, rank rewards, the leaderboard, bots and analytics; and their rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Firebase.Database;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Exercises the PvP arena from the menu through a fight and back, against Firebase Database nodes
/// (PvP, PvPBot, LeaderBoard, EventAnalytics) and Remote Config values. OpenArena waits for the
/// list, ToFight goes on to a started fight, Db reads a node's children and Rows turns a shown list
/// into "name value" strings. Seed and Leader write other players' entries straight into the
/// database, so lists and matching have known content. Said captures console output for the
/// analytics and rank API checks. The tests under Rules call popup methods directly to fix matching
/// windows, streak changes, season resets, reward steps and list ordering.
/// </summary>
public class PvPTests : GameTest
{

    [Fact]
    public void ArenaRegistersThePlayerAndListsPlayersBotsOwnRankAndSeasonTimeOnASharedDatabase()
    {
        StartToMenu();
        Config.SetPlayerName("Anna");
        OpenArena();
        // Opening the arena writes exactly one PvP entry, holding this device's id and the
        // starting 4000 rank points.
        var me = Db("PvP").Single();
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, me.Child("uid").Value);
        Assert.Equal(4000L, me.Child("rankPoint").Value);
        PvPPopup arena = Find<PvPPopup>();
        string[] rows = Rows(arena.listPvPScrollViewPos);
        // Eleven rows: the player first, at 4000, and the ten bots the list adds.
        Assert.Equal((11, "Anna 4000"), (rows.Length, rows[0]));
        Assert.Equal("1", arena.txtIndexRank.text);
        Assert.Matches(@"^\d+:\d\d:\d\d:\d\d$", arena.txtTimeEnd.text); // the settings file's season is open

        // A different data path plus a restart gives a second save with its own name and rank
        // points, while the database is still shared with the first.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dataPath, "phone2")); // a second phone, same process
        Restart(false);
        StartToMenu();
        Config.SetPlayerName("Bea");
        // Setting the unit time to the current season start keeps the arena's season check from
        // resetting the 4050 points.
        Config.Set_PvPUnitTime(FirebaseRemoteConfig.Instance.pvp_start_time);
        Config.SetPlayerRankPoint(4050);
        OpenArena();
        Assert.Equal(2, Db("PvP").Length);
        // The 4050 entry sorts above 4000 and so takes rank 1.
        Assert.Equal(new[] { "Bea 4050", "Anna 4000" }, Rows(Find<PvPPopup>().listPvPScrollViewPos).Take(2));
        Assert.Equal("1", Find<PvPPopup>().txtIndexRank.text);
    }

    [Fact]
    public void FindMatchChargesEnergyAndLoadsTheFightAgainstTheOpponentsStrongestHero()
    {
        StartToMenu();
        OpenArena();
        int energy = EnergyCount.energy;
        Tap("PvPPopup.TouchFindMatch");
        Assert.True(Find<PvPPopup>().lockSceneFindMatch.activeSelf);
        // Waits up to 20 s for the fight scene to place the opponent.
        WaitUntil(() => GameScreen.Instance != null && GameScreen.Instance._enemyPvPPlayer != null, 20);
        // A match costs five energy and is played online as level 1002.
        Assert.Equal(energy - 5, EnergyCount.energy);
        Assert.True(Config.online);
        Assert.Equal(1002, Config.CURRENT_LEVEL);
        // Of the opponent's heroes, the one with the highest combat point is chosen.
        Assert.Equal(Config.opponentPvPEntry.user.listHero.Heroes.Max(h => h.combatPoint), Config.opponentHero.combatPoint);
        GameObject foe = GameScreen.Instance._enemyPvPPlayer;
        Assert.Equal("Enemy", foe.tag);
        Assert.Equal(Config.opponentHero.baseId + "", foe.GetComponent<MMInfoCharacter>().characterID);
    }

    [Fact]
    public void FindMatchSaysWhenTheSeasonHasEndedOrNoOpponentIsThereAndClosesTheOverlay()
    {
        StartToMenu();
        Story1Screen.Instance.TouchPvpArena();
        PvPPopup arena = Find<PvPPopup>();
        // Called before the list and its bots arrive, it finds nobody, reports PvPNotMatch and
        // leaves the overlay off.
        arena.TouchFindMatch(); // before the list (and its bots) arrived
        Assert.Equal(LanguageManager.GetText("PvPNotMatch"), Info());
        Assert.False(arena.lockSceneFindMatch.activeSelf);

        Wait(0.5f);
        string shipped = RemoteConfigService.settingsFile;
        try
        {
            // The season starts 8 days ago and runs 604800 s, seven days, so it ended one day ago.
            RemoteConfigService.settingsFile = Path.Combine(dataPath, "remoteconfig.json"); // the operator ended the season a day ago
            File.WriteAllText(RemoteConfigService.settingsFile, "{\"pvp_start_time\": " + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 8 * 24 * 3600) + ", \"pvp_end_time\": 604800}");
            // The timer is checked right after the fetch, so the new values must already apply.
            FirebaseRemoteConfig.Instance.FetchDataAsync(); // as the menu does when it opens
            Assert.Equal("--------", arena.txtTimeEnd.text);
            Tap("PvPPopup.TouchFindMatch");
            Assert.Equal(LanguageManager.GetText("PvPTimeExpired"), Info());
        }
        finally { RemoteConfigService.settingsFile = shipped; }
        // Five seconds later the scene is still Story1, so an expired season loads no fight.
        Wait(5);
        Assert.Equal("Story1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheFightRunsBothSidesAndTheFirstAtZeroHpLosesThenOkSavesThePointsAndReturnsToTheArena()
    {
        StartToMenu();
        ToFight();
        GameObject hero = GameScreen.Instance._kungfuPlayer, foe = GameScreen.Instance._enemyPvPPlayer;
        Assert.False(GameScreen.Instance.startPvPPopup.gameObject.activeSelf);
        // The opponent is driven by EnemyPlayerAI unless its hero is 1022.
        Assert.True(foe.GetComponent<EnemyPlayerAI>() != null || Config.opponentHero.baseId == 1022);
        Wait(2);
        // After two seconds the opponent has moved toward the player, below x = 3.
        Assert.True(foe.transform.position.x < 3f, "the opponent comes at the player");
        MMHPPlayer foeHp = foe.GetComponent<MMHPPlayer>();
        float full = foeHp.GetHP();
        Hit(hero, foe);
        Assert.True(foeHp.GetHP() < full);
        // One HP left makes the next hit end the fight as a win.
        foeHp.curHP = 1;
        Hit(hero, foe);
        WaitUntil(() => GameScreen.Instance.finishPvPPopup.gameObject.activeSelf, 10);
        FinishPvPPopup result = GameScreen.Instance.finishPvPPopup;
        Assert.True(result.winGroup.activeSelf);
        int won = int.Parse(result.txtRankPoint.text);
        // A win gives between 10 and 30 points, added to the starting 4000 and saved.
        Assert.InRange(won, 10, 30);
        Assert.Equal(4000 + won, Config.GetPlayerRankPoint());
        Tap("FinishPvPPopup.TouchOk");
        // OK goes back to the arena, whose rank text must show the new total.
        WaitUntil(() => Find<PvPPopup>() != null && Find<PvPPopup>().listPvPScrollViewPos.childCount > 0, 10);
        Assert.Equal("" + (4000 + won), Find<PvPPopup>().txtRankPoint2.text);
    }

    [Fact]
    public void ReachingTheNextRewardsRankPointsGivesItsChestOnceAndTheRewardPopupOpensAndCloses()
    {
        StartToMenu();
        Config.Set_PvPUnitTime(FirebaseRemoteConfig.Instance.pvp_start_time);
        Config.SetPlayerRankPoint(4150);
        // The loot string is snapshotted so any change in gold, steel or equipment shows up as a
        // difference.
        string before = Loot();
        OpenArena();
        // 4150 passes the first step at 4100, so one chest is given and the progress shows toward
        // 4200.
        Assert.Equal(1, Config.GetPvPReward());
        Assert.NotEqual(before, Loot());
        Assert.Equal("4150/4200", Find<PvPPopup>().txtRankPoint.text);
        Tap("PvPPopup.TouchShowPopupReward");
        Assert.True(Find<PvPPopup>().pvPPopupReward.gameObject.activeSelf);
        Tap("PvPPopupReward.TouchClose");
        Assert.False(Find<PvPPopup>().pvPPopupReward.gameObject.activeSelf);
    }

    [Fact]
    public void LeaderboardAsksForANameSubmitsThePlayerAndShowsThreeOrderedTabsWithOwnRankAndTheRankApiAnswers()
    {
        StartToMenu();
        Tap("Story1Screen.TouchRankPopup");
        // Without a name, the rank button opens the name popup in place of the leaderboard.
        Assert.True(Story1Screen.Instance.infoPlayerPopup.gameObject.activeSelf);
        Assert.False(Story1Screen.Instance.rankPopup.gameObject.activeSelf);
        Tap("InfoPlayerPopup.SetName Anna");
        Tap("InfoPlayerPopup.TouchClose");
        Tap("Story1Screen.TouchRankPopup");
        RankPopup rank = Find<RankPopup>();
        WaitUntil(() => rank.listRankScrollViewPos.childCount > 0, 5);
        var me = Db("LeaderBoard").Single();
        Assert.Equal("Anna", me.Child("name").Value);
        // The submitted entry carries the chosen name and the player's total combat point.
        Assert.Equal(Config.GetAllCombatPoint(), me.Child("combatPoint").Value);
        Assert.Equal(10, Rows(rank.listRankScrollViewPos).Length); // the bots; this phone never entered the arena
        // "---" because this player has no PvP entry.
        Assert.Equal("---", rank.myRank_txtIndex.text);

        Tap("RankPopup.TouchLeaderBoardCombatPoint");
        Assert.Equal(new[] { "Anna " + Config.GetAllCombatPoint() }, Rows(rank.listRankScrollViewPos));
        Assert.Equal("1", rank.myRank_txtIndex.text);
        Tap("RankPopup.TouchLeaderBoardLevel");
        Assert.Equal("1", rank.myRank_txtIndex.text);
        Tap("RankPopup.TouchRankPVP");
        Assert.Equal("4000", rank.myRank_txtCombatPoint.text); // the rank points, not the level tab's combat power

        // Opening the rank API logs its request; the logged body must include the username field.
        string said = Said(() => { Tap("RankPopup.TouchRank"); Wait(1); });
        Assert.Contains("\"username\": \"testuser\"", said);
    }

    [Fact]
    public void InitBotWritesBotsUnderPvPBot()
    {
        StartToMenu();
        OpenArena();
        Tap("PvPPopup.TouchInitBot");
        Wait(7);
        var bots = Db("PvPBot");
        // Two bot entries are written; the second one's uid is the device id with "1" appended.
        Assert.Equal(2, bots.Length);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier + "1", bots[1].Child("uid").Value);
    }

    [Fact]
    public void AnalyticsEventsReachTheStandInAndClickEventsAreStoredUnderEventAnalytics()
    {
        // Starting the menu logs the analytics user id for this device.
        string said = Said(StartToMenu);
        Assert.Contains("[Analytics] user id " + SystemInfo.deviceUniqueIdentifier, said);
        // Closing the shop must store a PLAYER_CLOSE_SHOP event.
        Tap("Footer.Shop");
        Tap("ShopPopup.Close");
        ToFight();
        // Backing out of the fight logs the map event with zero Q clicks and stores it as
        // MAP_LOSE.
        said = Said(() => { Tap("GameScreen.ShowPausePopup"); Tap("PausePopup.TouchBack"); });
        Assert.Contains("[Analytics] event Map_1_1003 Click_Q=0", said);
        var stored = Db("EventAnalytics");
        string[] events = stored.Select(x => x.Child("EventName").Value + " " + x.Child("ContentData").Value).ToArray();
        Assert.Contains(events, e => e.StartsWith("PLAYER_CLOSE_SHOP normal-"));
        Assert.Contains(events, e => e.StartsWith("MAP_LOSE 1-1003-0-"));
        // Every stored event carries this device's id.
        Assert.All(stored, x => Assert.Equal(SystemInfo.deviceUniqueIdentifier, x.Child("UserId").Value));
    }

    // Rules

    [Fact]
    public void MatchingFollowsRankPointsAndStreaksAndResultsMoveTheStreaks()
    {
        StartToMenu();
        // Five of the seven seeded players lie in 4030 to 4100; 4101 and 4029 fall just outside.
        foreach (int rp in new[] { 4030, 4060, 4070, 4090, 4100, 4101, 4029 }) Seed("p" + rp, rp);
        OpenArena();
        PvPPopup arena = Find<PvPPopup>();
        // With a losing streak of 2 the window lies below the player: 3961 is accepted, while 3960
        // and 4001 are refused.
        Config.SetPVP_Lose_Add(2);
        Assert.True(arena.CheckPvPbyRankPoint(4000, 3961));
        Assert.False(arena.CheckPvPbyRankPoint(4000, 3960));
        Assert.False(arena.CheckPvPbyRankPoint(4000, 4001));
        Config.SetPVP_Lose_Add(0);
        // With a winning streak of 2, an equal 4000 is refused.
        Config.SetPVP_Win_Add(2);
        Assert.False(arena.CheckPvPbyRankPoint(4000, 4000));
        arena.FindMatch(); // five seeded players lie in 4030..4100: no bots are added
        Assert.InRange(Config.opponentPvPEntry.rankPoint, 4030, 4100);
        Assert.Equal(2, Config.opponentHero.level); // the stronger of the two heroes

        WaitUntil(() => GameScreen.Instance != null, 20);
        FinishPvPPopup result = GameScreen.Instance.finishPvPPopup;
        result.InitInfo(true, -20);
        Assert.Equal((4030L, 3), (Config.GetPlayerRankPoint(), Config.GetPVP_Win_Add())); // +20 capped at 30
        // A loss with 3 takes 4030 to 4012, 18 points, resets the win streak and starts a losing
        // streak of 1.
        result.InitInfo(false, 3);
        Assert.Equal((4012L, 0, 1), (Config.GetPlayerRankPoint(), Config.GetPVP_Win_Add(), Config.GetPVP_Lose_Add()));
    }

    [Fact]
    public void ANewSeasonResetsRankPointsTheSameSeasonKeepsThemAndAnUnloadedConfigIsFetchedBeforeMatching()
    {
        StartToMenu();
        FirebaseRemoteConfig rc = FirebaseRemoteConfig.Instance;
        long start = rc.pvp_start_time;
        // A unit time one week before the current start counts as an older season. Opening resets
        // the points to 4000, the win streak to 0 and the unit time to the start.
        Config.Set_PvPUnitTime(start - 7 * 24 * 3600);
        Config.SetPlayerRankPoint(4321);
        Config.SetPVP_Win_Add(3);
        OpenArena();
        Assert.Equal((4000L, 0, start), (Config.GetPlayerRankPoint(), Config.GetPVP_Win_Add(), Config.Get_PvPUnitTime()));

        // Within the same season, reopening keeps 4321.
        Config.SetPlayerRankPoint(4321);
        Tap("PvPPopup.TouchClose");
        OpenArena();
        Assert.Equal(4321, Config.GetPlayerRankPoint());

        // Zeroed season times make Find Match fetch the config first; the start comes back and the
        // search goes ahead with the overlay on.
        rc.pvp_start_time = rc.pvp_end_time = 0;
        Tap("PvPPopup.TouchFindMatch");
        Assert.Equal(start, rc.pvp_start_time);
        Assert.True(Find<PvPPopup>().lockSceneFindMatch.activeSelf);
    }

    [Fact]
    public void The1001OpponentRunsWhereItsAiSaysAndItsSkillsWaitTheCooldownsOfItsData()
    {
        StartToMenu();
        ToFight(1001);
        GameObject foe = GameScreen.Instance._enemyPvPPlayer;
        // The AI's private timeReady array is read by reflection; once a skill is used, its entry
        // holds the time it is ready again.
        float[] ready = (float[])typeof(EnemyPlayerAI).GetField("timeReady", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(foe.GetComponent<EnemyPlayerAI>());
        InfoCharacter data = foe.GetComponent<MMInfoCharacter>().infoCharacter;
        // Ordered Q, W, E, F to match timeReady; F uses its reload time.
        float[] coolDowns = { data.attack_Q.timeSkill, data.attack_W.timeSkill, data.attack_E.timeSkill, data.attack_F.timeReload };
        WaitUntil(() => foe.transform.localScale.x < 0, 5); // the AI runs it left, at the player
        ButtonController.Instance.TouchFirstRunRight(); // the player's run button points the other way
        // Entering the run state must not turn the opponent to the player's running direction.
        new RunStateMachineAnimator().OnStateEnter(foe.GetComponent<Animator>(), default, 0); // as Unity's animator enters the run state
        Assert.True(foe.transform.localScale.x < 0);

        WaitUntil(() => ready.Any(t => t > 0), 20);
        int used = Array.FindIndex(ready, t => t > 0);
        // Compared to three decimal places.
        Assert.Equal(Time.time + coolDowns[used], ready[used], 3);
    }

    [Fact]
    public void EveryAttackBoxOfA1005OpponentHitsAsTheEnemys()
    {
        StartToMenu();
        ToFight(1005);
        Transform foe = GameScreen.Instance._enemyPvPPlayer.transform;
        foreach (string eff in new[] { "1005_eff", "1005_eff_2", "1005_eff_3", "1005_eff_4", "1005_eff_5", "1005_eff_6" })
        {
            // Each of the six effect children holds a 1005_atk box; eff is in the tuple so a
            // failure names the child.
            GameObject box = foe.Find(eff + "/1005_atk").gameObject;
            Assert.Equal((eff, "AttackEnemy", LayerMask.NameToLayer("AttackEnemy")), (eff, box.tag, box.layer));
        }
    }

    [Fact]
    public void The1023OpponentsJumpBulletsFlyTheWayItFaces()
    {
        StartToMenu();
        ToFight(1023);
        GameObject foe = GameScreen.Instance._enemyPvPPlayer;
        WaitUntil(() => foe.transform.localScale.x < 0, 5); // it faces left, at the player, who faces right
        // Calling the clip event directly spawns the bullets under EffectTransform. Their x is
        // recorded, then each must have decreased 0.2 s later.
        Tap("KungfuPlayer_1023.setAttack_J_A3_Bullet_start"); // its third jump attack's clip event
        var bullets = GameScreen.Instance.EffectTransform.GetComponentsInChildren<KungfuPlayer_1023_Bullet>();
        float[] x = bullets.Select(b => b.transform.position.x).ToArray();
        Wait(0.2f);
        Assert.True(bullets.Length == 3 && bullets.Select((b, i) => b.transform.position.x - x[i]).All(dx => dx < 0), "the bullets fly left");
    }

    [Fact]
    public void ListsAreOrderedAndShowTheOwnRank()
    {
        StartToMenu();
        Config.SetPlayerName("Anna");
        Seed("hi", 4100);
        Seed("lo", 3990);
        OpenArena();
        string[] rows = Rows(Find<PvPPopup>().listPvPScrollViewPos);
        // The seeded 4100 and 3990 entries sit on either side of the player's 4000, giving rank 2.
        Assert.Equal(new[] { "hi 4100", "Anna 4000", "lo 3990" }, rows.Take(3));
        Assert.Equal(rows.OrderByDescending(r => int.Parse(r.Split(' ')[1])), rows);
        Assert.Equal("2", Find<PvPPopup>().txtIndexRank.text);
        Seed("mid", 3995); // the list changes while it is shown: it is read afresh, not added to
        Wait(0.1f);
        Assert.Equal(rows.Length + 1, Rows(Find<PvPPopup>().listPvPScrollViewPos).Length);
        // Four entries: the player, hi, lo and mid; the ten bots are not counted here.
        Assert.Equal(4, Config.listInfoPvpServer.Count);
        Tap("PvPPopup.TouchClose");

        long mine = Config.GetAllCombatPoint();
        // Two entries above the player's combat point and one below, with levels 2, 5 and 9 for
        // the level tab.
        Leader("x", mine + 100, 2);
        Leader("y", mine + 100, 5);
        Leader("z", mine - 100, 9);
        Tap("Story1Screen.TouchRankPopup");
        RankPopup rank = Find<RankPopup>();
        WaitUntil(() => rank.listRankScrollViewPos.childCount > 0, 5);
        Assert.Equal("2", rank.myRank_txtIndex.text);
        Seed("mid2", 3994);
        Wait(0.1f);
        // After mid2 is seeded, the redrawn list shows hi, lo, mid, mid2 and the player, plus the
        // bots, with no duplicates.
        Assert.Equal(15, Rows(rank.listRankScrollViewPos).Length); // 5 players and 10 bots, once each
        Tap("RankPopup.TouchLeaderBoardCombatPoint");
        // On the combat tab the tie at mine + 100 is shown as y before x.
        Assert.Equal(new[] { "y", "x", "Anna", "z" }, Rows(rank.listRankScrollViewPos).Select(r => r.Split(' ')[0]));
        Assert.Equal("3", rank.myRank_txtIndex.text);
        Seed("late", 3900); // the PvP tab, left, no longer redraws the list
        Wait(0.1f);
        Assert.Equal(new[] { "y", "x", "Anna", "z" }, Rows(rank.listRankScrollViewPos).Select(r => r.Split(' ')[0]));
        // A leaderboard entry added while the combat tab is open appears in its sorted place.
        Leader("w", mine - 200, 1);
        Wait(0.1f);
        Assert.Equal(new[] { "y", "x", "Anna", "z", "w" }, Rows(rank.listRankScrollViewPos).Select(r => r.Split(' ')[0]));
        Tap("RankPopup.TouchLeaderBoardLevel");
        // The level tab orders by uLevel: z at 9, y at 5, x at 2, then the player and w at 1.
        Assert.Equal(new[] { "z", "y", "x", "Anna", "w" }, Rows(rank.listRankScrollViewPos).Select(r => r.Split(' ')[0]));
        Assert.Equal("4", rank.myRank_txtIndex.text);
    }

    [Fact]
    public void RewardsComeEveryHundredPointsFrom4100UpToTenAndNotBelowTheThreshold()
    {
        StartToMenu();
        Config.Set_PvPUnitTime(FirebaseRemoteConfig.Instance.pvp_start_time);
        // 4099 is one point short of 4100, so no reward is given.
        Config.SetPlayerRankPoint(4099);
        OpenArena();
        PvPPopup arena = Find<PvPPopup>();
        Assert.Equal(0, Config.GetPvPReward());
        Config.SetPlayerRankPoint(4150);
        // A second check at the same points gives nothing more.
        arena.CheckReward();
        arena.CheckReward();
        Assert.Equal(1, Config.GetPvPReward());
        Assert.Equal("4150/4200", arena.txtRankPoint.text);
        Config.SetPlayerRankPoint(4200);
        arena.CheckReward();
        Assert.Equal(2, Config.GetPvPReward());
        // From nine rewards, 9999 points give the tenth and no more.
        Config.SetPvPReward(9);
        Config.SetPlayerRankPoint(9999);
        arena.CheckReward();
        arena.CheckReward(); // the tenth was the last
        Assert.Equal(10, Config.GetPvPReward());
    }

    [Fact]
    public void ALeaderboardEntryTheTransactionCannotReadSaysNoConnectAfter10s()
    {
        StartToMenu();
        Config.SetPlayerName("Anna");
        // The combatPoint is stored as 1.5, a double, which the transaction cannot read.
        FirebaseDatabase.DefaultInstance.GetReference("LeaderBoard/0").SetValueAsync(new Dictionary<string, object> { { "uid", "x" }, { "combatPoint", 1.5 } });
        Tap("Story1Screen.TouchRankPopup");
        // At nine seconds no NoConnect message has appeared; by 10.5 s it has, and the lock
        // overlay is off.
        Wait(9);
        Assert.NotEqual(LanguageManager.GetText("NoConnect"), Info());
        Wait(1.5f);
        Assert.Equal(LanguageManager.GetText("NoConnect"), Info());
        Assert.False(Find<RankPopup>().lockScene.activeSelf);

        Tap("ThongBao.TouchOk");
        Tap("RankPopup.TouchRankPVP"); // a tab that loads, then one that cannot read the entry
        Tap("RankPopup.TouchLeaderBoardCombatPoint");
        Wait(10.5f);
        Assert.Equal(LanguageManager.GetText("NoConnect"), Info());
        Assert.False(Find<RankPopup>().lockScene.activeSelf);
    }

    // Helpers

    void OpenArena()
    {
        Tap("Story1Screen.TouchPvpArena");
        // Waits up to five seconds for the list's first rows.
        WaitUntil(() => Find<PvPPopup>().listPvPScrollViewPos.childCount > 0, 5);
    }

    void ToFight(int opponent = 0)
    {
        OpenArena();
        Tap("PvPPopup.TouchFindMatch");
        // The override is set after the tap but before the fight scene loads, so that scene uses
        // the forced hero.
        if (opponent != 0) Config.opponentHero.baseId = opponent;
        Wait(4.5f);
        WaitUntil(() => GameScreen.Instance != null && GameScreen.Instance.startPvPPopup.gameObject.activeSelf, 20);
        Wait(1); // the popup's clip runs while the fighters' bars come up; its last frame calls FinishStartPvPPopup
        Tap("StartPvPPopup.FinishStartPvPPopup");
    }

    // A hit as the attacker's clip makes it: the attack box turns on for a moment while the other stands close.
    static void Hit(GameObject attacker, GameObject target)
    {
        GameObject box = attacker.transform.Find("collider/attack").gameObject;
        // Moving the target onto the attacker puts it inside the attack box when the box turns on.
        target.transform.position = attacker.transform.position;
        box.SetActive(true);
        Wait(0.05f);
        box.SetActive(false);
        // Each wait gives the engine time to register the box's enter and exit.
        Wait(0.05f);
    }

    /// <summary>
    /// Null while the popup is hidden, so NotEqual checks pass with no message showing.
    /// </summary>
    static string Info() => ThongBao.Instance.popup.activeSelf ? ThongBao.Instance.txtInfo.text : null;
    static string Loot() => Config.GOLD + "/" + Config.STEEL + "/" + PlayerPrefs.GetString("Equipment", "");

    /// <summary>
    /// Each row becomes "name value"; callers split on the first space.
    /// </summary>
    static string[] Rows(Transform list) => list.Cast<Transform>().Select(t => t.GetComponent<MMItemRank>()).Select(r => r.txtName.text + " " + r.txtCombatPoint.text).ToArray();

    /// <summary>
    /// Blocks on Result, so the read is finished before the snapshot is used.
    /// </summary>
    static DataSnapshot[] Db(string node) => FirebaseDatabase.DefaultInstance.GetReference(node).GetValueAsync().Result.Children.ToArray();

    // Another player's entry in the list, as its own visit would have written it (its user has a level-1 and a level-2 hero).
    static void Seed(string name, long rankPoint)
    {
        // Starts from bot data and gives the user a level-2 hero as well.
        User user = Config.GetUserBotDataJson(1);
        user.username = name;
        user.listHero.Heroes = new[] { user.listHero.Heroes[0], Config.GetUserBotDataJson_PVP(1, 2).listHero.Heroes[0] };
        // The next index is the current child count, so each seeded entry is added after the
        // existing ones.
        FirebaseDatabase.DefaultInstance.GetReference("PvP/" + Db("PvP").Length).SetValueAsync(new Dictionary<string, object>
            { { "uid", name }, { "rankPoint", rankPoint }, { "userJson", JsonUtility.ToJson(user) } });
    }

    static void Leader(string name, long combat, int level) =>
        FirebaseDatabase.DefaultInstance.GetReference("LeaderBoard/" + Db("LeaderBoard").Length).SetValueAsync(new Dictionary<string, object>
            { { "uid", name }, { "combatPoint", combat }, { "name", name }, { "currHeroID", 1001L }, { "uLevel", (long)level } });

    static string Said(Action act)
    {
        // Console.Out is restored even if act throws, and the captured text is returned.
        var was = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { act(); } finally { Console.SetOut(was); }
        return sw.ToString();
    }
}

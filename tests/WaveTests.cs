// Issue 7, jobs 4, 5, 7: checkpoints and waves, the enemies' AI, the end of a fight; and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a stage through GameTest's taps, waits and frame steps, then reads GameScreen's
/// live fields, popups and effect children. This checks checkpoints, waves, enemy behaviour, the
/// end of a fight and the drop rules.
/// </summary>
public class WaveTests : GameTest
{
    static GameScreen G => GameScreen.Instance;
    static GameObject Hero => G._kungfuPlayer;
    /// <summary>
    /// ToArray takes a fresh snapshot on every use, so after a kill the next read of Enemies[0] can
    /// be a different enemy.
    /// </summary>
    static Transform[] Enemies => G.enemysTranform.Cast<Transform>().ToArray();

    [Fact]
    public void ACheckpointLocksTheArenaSpawnsItsWaveAndFreesTheWayWhenItsLastEnemyDies()
    {
        PlayStage();
        RunRightTo(8);
        Assert.True(G.isPlayerEnterCheckPoint);
        Assert.True(G.map.AreaBlockObject.activeSelf);
        var cam = Find<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();
        // The camera's bounds are centred on 8 and widened by 6 plus 1.85 on each side, giving
        // 0.15 and 15.85, compared to three decimals.
        Assert.Equal(8 - 6 - 1.85f, cam.LeftBoundary, 3);
        Assert.Equal(8 + 6 + 1.85f, cam.RightBoundary, 3);
        Assert.False(GogoEffect.Instance.txtGogo.gameObject.activeSelf);
        // The wave arrives within this second: two enemies, each with its own MonsterOut effect
        // under EffectTransform.
        Wait(1);
        Assert.Equal(2, Enemies.Length);
        Assert.Equal(2, G.EffectTransform.GetComponentsInChildren<MonsterOut>().Length);
        // The counter reads enemies left over the checkpoint's total; it drops to "1/2" after one
        // kill while the arena stays locked.
        Assert.Equal("2/2", G.mmCountEnemy.txtCount.text);
        Kill(Enemies[0]);
        Wait(0.1f);
        Assert.Equal("1/2", G.mmCountEnemy.txtCount.text);
        Assert.True(G.map.AreaBlockObject.activeSelf);
        Kill(Enemies[0]);
        // After the last kill, 1.1 s is enough for the checkpoint to clear: Gogo shows, the block
        // goes and the checkpoint flag resets.
        Wait(1.1f);
        Assert.Equal("0/2", G.mmCountEnemy.txtCount.text);
        Assert.True(GogoEffect.Instance.txtGogo.gameObject.activeSelf);
        Assert.False(G.map.AreaBlockObject.activeSelf);
        Assert.False(G.isPlayerEnterCheckPoint);
    }

    [Fact]
    public void ClearingTheLastWaveWinsAfterASlowMotion()
    {
        PlayStage();
        ClearLastCheckpoint();
        // Slow motion starts at the last kill. The win popup is still hidden at 3 s but shows by
        // 3.5 s, and time scale is then back to 1.
        Assert.Equal(0.3f, Time.timeScale);
        Wait(3);
        Assert.False(G.winPopup.gameObject.activeSelf);
        Wait(0.5f);
        Assert.True(G.winPopup.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10, ConfigGame.stateGame);
        Assert.False(G.losePopup.gameObject.activeSelf);
    }

    [Fact]
    public void TheHeroAtZeroHPShowsTheLosePopup()
    {
        PlayStage();
        MMHPPlayer hp = Hero.GetComponent<MMHPPlayer>();
        // This leaves the hero with about one HP, so the first enemy blow at the checkpoint can
        // end the fight within the 8 s Until allows.
        hp.SubHP((int)hp.MAXHP - 1);
        RunRightTo(8);
        Until(() => G.losePopup.gameObject.activeSelf, 8);
        Assert.Equal(0, hp.GetHP());
        // A loss freezes time at 0 and sets stateGame to 11, where a win sets 10.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(11, ConfigGame.stateGame);
        Assert.False(G.winPopup.gameObject.activeSelf);
    }

    [Fact]
    public void ATrialHerosClearOpensThePausePopupInsteadOfTheWin()
    {
        // This must be set before PlayStage, because the hero is built during the stage's start;
        // the next line checks that the hero is 1002.
        Config.HERO_TRY = 1002;
        PlayStage();
        Assert.Equal("1002", Hero.GetComponent<MMInfoCharacter>().characterID);
        ClearLastCheckpoint();
        Assert.True(G.pausePopup.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Four seconds is past the 3.5 s a normal win takes, yet no win popup appears.
        Wait(4);
        Assert.False(G.winPopup.gameObject.activeSelf);
    }

    // Frees checkpoint 0 as its clear does (ActiveCamera), then plays the last checkpoint (x 22): its two waves, 2 then 3 enemies.
    void ClearLastCheckpoint()
    {
        Tap("GameScreen.ActiveCamera");
        RunRightTo(22);
        // The two waves of 2 and 3 make up the 5 shown as "5/5" by the last test.
        foreach (int count in new[] { 2, 3 })
        {
            Until(() => Enemies.Length == count, 3);
            Wait(0.1f);
            // The loop walks the snapshot array, so enemies leaving enemysTranform during the
            // kills do not disturb it.
            foreach (Transform e in Enemies) Kill(e);
            Wait(0.1f);
        }
    }

    // Enemy 2001 fights by its own AI (walk, A chain with its hitbox). The others' clips turn their hitbox on: tapped
    // here as the clip's event would; 2003 walks when its clip calls setEnemyRun(1).
    [Fact]
    public void EachEnemyTypeComesAtTheHeroAttacksInRangeAndTakesHitsAndA2012BulletHitsTheHero()
    {
        PlayStage();
        MMHPPlayer hp = Hero.GetComponent<MMHPPlayer>();
        float x = Hero.transform.position.x;
        Transform e = Spawn("Enemy_2001", x + 5);
        // The enemy spawns 5 to the right and must close to within 3 by itself within 3 s; it must
        // then hurt the hero.
        Until(() => e.position.x < x + 3, 3, "2001 comes");
        Until(() => hp.GetHP() < hp.MAXHP, 3);
        UnityEngine.Object.Destroy(e.gameObject);
        // Walkers start 1.5 apart from x + 5. For i = 2 that is x + 8, and it must end left of x +
        // 7.5, so each must move at least 0.5 in about 2 s.
        Transform[] walkers = new[] { "Enemy_2003", "Enemy_2005", "Enemy_2006", "Enemy_2049", "Enemy_2330" }.Select((n, i) => Spawn(n, x + 5 + 1.5f * i)).ToArray();
        Wait(0.1f);
        Tap("Enemy2003.setEnemyRun 1");
        Wait(1.9f);
        for (int i = 0; i < walkers.Length; i++) Assert.True(walkers[i].position.x < x + 4.5f + 1.5f * i, walkers[i].name + " comes");
        foreach (Transform w in walkers) UnityEngine.Object.Destroy(w.gameObject);
        foreach (string name in new[] { "Enemy_2003", "Enemy_2005", "Enemy_2006", "Enemy_2012", "Enemy_2013", "Enemy_2048", "Enemy_2049", "Enemy_2302", "Enemy_2330" })
        {
            hp.SavePlayer();
            x = Hero.transform.position.x;
            // At 0.7 to the right, each enemy spawns already within reach of the hero.
            e = Spawn(name, x + 0.7f);
            Wait(0.3f);
            Animator anim = e.GetComponent<Animator>();
            // An animator state of 2 or more counts as attacking; Enemy_2005 and enemies without
            // an Animator skip this check.
            if (anim != null && name != "Enemy_2005") Assert.True(anim.GetInteger("state") >= 2, name + " attacks");
            // The tap turns on the attack hitbox's GameObject as the clip's event would; the next
            // line also enables its Collider2D directly.
            Tap("GameScreen/enemysTranform/" + e.name + "/collider/attack/GameObject.SetActive true");
            e.Find("collider/attack").GetComponent<Collider2D>().enabled = true;
            Until(() => hp.GetHP() < hp.MAXHP, 3, name + " hurts");
            MMHPPlayer ehp = e.GetComponent<MMHPPlayer>();
            Hit(e, 50);
            Wait(0.1f);
            bool guard = name == "Enemy_2006" && anim.GetInteger("state") == 4; // 2006 takes no hit in its attack state 4
            // Apart from 2006's guard, the 50 damage must lower HP without killing, so the enemy
            // stays for the Destroy below.
            Assert.True(guard ? ehp.GetHP() == ehp.MAXHP : ehp.GetHP() < ehp.MAXHP && ehp.GetHP() > 0, name + " is hit");
            UnityEngine.Object.Destroy(e.gameObject);
        }
        hp.SavePlayer();
        Wait(1);
        Spawn("Enemy_2012", Hero.transform.position.x + 4);
        Wait(0.2f);
        Tap("Enemy_2012.shoot_SKill1");
        Until(() => hp.GetHP() < hp.MAXHP, 1, "the bullet");
        // The bullet that hurt the hero no longer exists once the hit lands.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet_2012>());
    }

    // Enemy 2302 (DragonBones: each clip lasts 0.5 s) picks its next move when a clip ends.
    [Fact]
    public void Enemy2302TurnsToTheHeroWhoCrossesItWithinRange()
    {
        PlayStage();
        Transform e = Spawn("Enemy_2302", Hero.transform.position.x + 2);
        Wait(0.3f);
        // A negative x scale means the enemy faces left.
        Assert.True(e.localScale.x < 0, "faces the hero on its left");
        Hero.transform.position = e.position + new Vector3(2, 0, 0); // the hero is now on its right, still in range
        // 0.6 s is longer than one 0.5 s clip, so a clip ends and the enemy picks its next move
        // with the hero on its right.
        Wait(0.6f);
        Assert.True(e.localScale.x > 0, "turns before its next attack");
    }

    [Fact]
    public void ABossShowsItsBarAndExplodesInCoins()
    {
        PlayStage();
        RunRightTo(8);
        Transform boss = Spawn("Enemy_2330", Hero.transform.position.x + 5);
        Wait(0.1f);
        Assert.True(G.mmInfoBoss.gameObject.activeSelf);
        Assert.Equal("x7", G.mmInfoBoss.txtNumberHpBoss.text);
        MMHPPlayer bhp = boss.GetComponent<MMHPPlayer>();
        Hit(boss, 100);
        Wait(0.1f);
        Assert.True(bhp.GetHP() < bhp.MAXHP && G.mmInfoBoss.gameObject.activeSelf);
        // The bar count is the remaining share of HP in sevenths, cut to an integer, plus one. At
        // half HP, 3.5 becomes 3 and then "x4".
        Assert.Equal("x" + ((int)(bhp.GetHP() * 7 / bhp.MAXHP) + 1), G.mmInfoBoss.txtNumberHpBoss.text);
        Assert.Empty(G.EffectTransform.GetComponentsInChildren<CoinExplosion>());
        Kill(boss);
        Wait(0.1f);
        Assert.False(G.mmInfoBoss.gameObject.activeSelf);
        // The boss's death adds exactly one CoinExplosion, where there was none before it.
        Assert.Single(G.EffectTransform.GetComponentsInChildren<CoinExplosion>());
    }

    [Fact]
    public void DropsGainTheDifficultysRankUpTo4AndAreNotDroppedTwice()
    {
        PlayStage();
        // Reflection returns the live private list, so items added by later AddRewardEnemyDie
        // calls show up in it.
        var got = (List<Item>)typeof(GameScreen).GetField("listRewardItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(G);
        MMInfoCharacter enemy = Spawn("Enemy_2001", 20).GetComponent<MMInfoCharacter>();
        // Normal to Hell raise rank 1 to 1, 2, 3 and 4 for 12011. Hell with rank 3 and Hard with
        // rank 2 then give 4 and 3, which it already has, so it gets nothing more. 42000 keeps its
        // own rank every time. 40101 gets 1 once, skips the repeated 1s, then gets 3 and 2.
        foreach (var (difficult, rank) in new[] { ("Normal", 1), ("Hard", 1), ("Insane", 1), ("Hell", 1), ("Hell", 3), ("Hard", 2) })
        {
            Config.CURRENT_DIFFICULT = difficult;
            // rewardsBox and rewards are both reset each round, so every call reads the three
            // drops built on the next line.
            enemy.infoCharacter.rewardsBox = null;
            enemy.infoCharacter.rewards = new[] { new InfoRewardMap { map = 1001, reward = new[] { Drop(12011, rank), Drop(42000, rank), Drop(40101, rank) } } };
            G.AddRewardEnemyDie(enemy);
        }
        Assert.Equal(new[] { 1, 2, 3, 4 }, got.Where(i => i.prototypeId == 12011).Select(i => i.rank));
        Assert.Equal(new[] { 1, 1, 1, 1, 3, 2 }, got.Where(i => i.prototypeId == 42000).Select(i => i.rank));
        Assert.Equal(new[] { 1, 3, 2 }, got.Where(i => i.prototypeId == 40101).Select(i => i.rank));
        // Each item in the list has one MMItemReward effect shown.
        Assert.Equal(got.Count, G.EffectTransform.GetComponentsInChildren<MMItemReward>().Length);
    }

    [Fact]
    public void AWaveFollowsOnlyWhenTheLastOneIsDeadAndTheArenaStaysLockedUntilTheCheckpointIsClear()
    {
        PlayStage();
        Wait(1);
        // No enemy exists before a checkpoint is reached.
        Assert.Empty(Enemies);
        Tap("GameScreen.ActiveCamera");
        RunRightTo(22);
        Until(() => Enemies.Length == 2, 3);
        Assert.Equal("5/5", G.mmCountEnemy.txtCount.text);
        Kill(Enemies[0]);
        Wait(1);
        Assert.Single(Enemies);
        Kill(Enemies[0]);
        // Wave two is not there 0.4 s after the first wave dies. One enemy appears by 0.6 s and
        // all three by 1.6 s.
        Wait(0.4f);
        Assert.Empty(Enemies);
        Wait(0.2f);
        Assert.Single(Enemies);
        Wait(1);
        Assert.Equal(3, Enemies.Length);
        Assert.Equal("3/5", G.mmCountEnemy.txtCount.text);
        Assert.True(G.map.AreaBlockObject.activeSelf && G.isPlayerEnterCheckPoint);
        Assert.False(GogoEffect.Instance.txtGogo.gameObject.activeSelf);
    }

    // Start-up, Story1, chapter 1, stage 1-1's tile and its hero pick's Play, then the fight, until the hero takes the run button.
    void PlayStage()
    {
        StartToMenu();
        Tap("Story1Screen.ClickChapter 1");
        Tap("PageGame.ChoicePage");
        Tap("SelectCharacterPopup.TouchPlay");
        // Waits until the GameScreen and the hero's HP component exist and stateGame reads 1; the
        // extra 1.5 s lets the fight settle.
        WaitUntil(() => GameScreen.Instance != null && G._kungfu_mmHPPlayer != null && ConfigGame.stateGame == 1, 20);
        Wait(1.5f);
    }

    // Runs the hero right with the button until it passes x, then lets go.
    void RunRightTo(float x)
    {
        Tap("ButtonController.TouchFirstRunRight");
        Until(() => Hero.transform.position.x >= x, 10, "the hero");
        Tap("ButtonController.TouchReleaseRunRight");
    }

    static InfoRewardCharacter Drop(int id, int rank) => new InfoRewardCharacter { item = new Item { prototypeId = id, rank = rank }, percent = 100 };

    // An enemy of the bundle put in the fight as GameScreen puts its waves in.
    static Transform Spawn(string name, float x)
    {
        // Every spawn uses the same ground y and depth; only x varies.
        GameObject e = UnityEngine.Object.Instantiate(Config.GetEnemy_AssetBundle(name), new Vector3(x, -1.15f, 500), Quaternion.identity);
        // Parenting to enemysTranform makes the spawned enemy part of Enemies.
        e.transform.parent = G.enemysTranform;
        e.GetComponent<EnemyStart>().SetInitStartEnemy();
        return e.transform;
    }

    // Runs frames until the condition holds, at most the given seconds of game time.
    static void Until(Func<bool> condition, float seconds, string what = "")
    {
        // Game time advances by Engine.FrameTime per step. The loop stops as soon as the condition
        // holds, and the final check passes if it held on the last frame.
        for (float t = 0; !condition() && t < seconds; t += Engine.FrameTime) Engine.Step();
        Assert.True(condition(), what + " not within " + seconds + " s of game time");
    }

    // A blow of the hero that no armour stops.
    static void Kill(Transform enemy) => Hit(enemy, 1e7f);
    /// <summary>
    /// ICanTakeDamage is looked up by type, so any component that implements it takes the blow,
    /// credited to the hero's MMInfoCharacter.
    /// </summary>
    static void Hit(Transform enemy, float damage) => ((ICanTakeDamage)enemy.GetComponent(typeof(ICanTakeDamage)))
        .TakeDamge(new ItemDamage(damage, 0, 1e6f, 0, 0), Vector2.zero, SkillType.SKILL_A, G._kungfu_mmInfoCharacter);
}

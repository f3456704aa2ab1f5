// Issue 7, jobs 1-3 and 6: a hero in the Game scene (spawn, move/jump/dash, attack and skills, auto), then the fight's rules.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FightTests : GameTest
{
    /// <summary>
    /// Hero ids the spawn test walks through in order. The first is started from the menu with
    /// Play; each later one uses Replay, which first leaves the running fight through the pause
    /// popup.
    /// </summary>
    static readonly int[] Heroes = { 1001, 1002, 1005, 1006, 1022, 1023 };
    /// <summary>
    /// This is read afresh on each access, so after Replay it points at the newly spawned hero, not
    /// the one from the previous fight.
    /// </summary>
    GameObject Hero => GameScreen.Instance._kungfuPlayer;
    static float Y(GameObject go) => go.transform.position.y;

    /// <summary>
    /// For every hero it checks full HP, the HP bar and the skill buttons. It then holds run-right
    /// for 1.5 s and checks that the camera ends up over the hero.
    /// </summary>
    [Fact]
    public void EachHeroSpawnsWithItsBarsAndButtonsAndTheCameraFollowsIt()
    {
        foreach (int id in Heroes)
        {
            if (id != Heroes[0]) Replay(id); else Play(id);
            // characterID is compared as text, so the int id is joined with "" to turn it into a
            // string.
            Assert.Equal(id + "", Hero.GetComponent<MMInfoCharacter>().characterID);
            var hp = Hero.GetComponent<MMHPPlayer>();
            Assert.True(hp.MAXHP > 0 && hp.curHP == hp.MAXHP, id + " HP");
            var bar = GameScreen.Instance.mmInfoPlayer;
            Assert.True(bar.gameObject.activeInHierarchy, id + " HP bar");
            // With HP full, the bar image's width must be exactly 200.
            Assert.Equal(200, bar.imgHP.rectTransform.sizeDelta.x);
            var b = ButtonController.Instance;
            Assert.True(b.buttonSkill_Q.TimeDelaySkill > 0 && b.buttonSkill_R.MAX_POINT > 0 && b.buttonSkill_F.gameObject.activeInHierarchy, id + " buttons");
            Tap("ButtonController.TouchFirstRunRight");
            Wait(1.5f);
            float x = Hero.transform.position.x;
            Assert.True(x > 2, id + " runs");
            // xUnit rounds both values to one decimal place before comparing. For example, a hero
            // at 3.42 and a camera at 3.38 both round to 3.4 and pass.
            Assert.Equal(x, Camera.main.transform.position.x, 1);
        }
    }

    [Fact]
    public void TheRunButtonsMoveAndStopTheHeroJumpLandsAndADoubleTapDashes()
    {
        // With waitPlaying false, Play returns as soon as the hero exists. The first run tap
        // therefore lands before play begins, and x stays at 0.
        Play(1001, waitPlaying: false);
        Tap("ButtonController.TouchFirstRunRight"); // not yet playing: nothing moves
        Wait(0.3f);
        Assert.Equal(0, Hero.transform.position.x);
        // By the next tap, 1.5 s have passed since Play returned, which is past the 1 s start, so
        // this press does move the hero.
        Wait(1.2f);
        Tap("ButtonController.TouchFirstRunRight");
        Wait(1);
        Tap("ButtonController.TouchReleaseRunRight");
        float x = Hero.transform.position.x;
        // One second of running from x 0 must end between 2 and 4.
        Assert.InRange(x, 2, 4);
        Wait(0.5f);
        // Half a second after the release, x must be unchanged to two decimals, so the release
        // stops the hero rather than letting it drift.
        Assert.Equal(x, Hero.transform.position.x, 2);
        Tap("ButtonController.TouchFirstRunLeft");
        Wait(0.5f);
        Tap("ButtonController.TouchReleaseRunLeft");
        // Running left lowers x, and the negative localScale.x shows that the hero turned to face
        // left.
        Assert.True(Hero.transform.position.x < x && Hero.transform.localScale.x < 0);

        Tap("ButtonController.Touch_Jump");
        Wait(0.3f);
        // After 0.3 s the hero must be above -0.5; after 1.5 s more it must be back down at -1.15,
        // to two decimals.
        Assert.True(Y(Hero) > -0.5f, "jumps");
        Wait(1.5f);
        Assert.Equal(-1.15f, Y(Hero), 2);
        Tap("Control_1001.setIdleState"); // the landing clip's end

        var f = ButtonController.Instance.buttonSkill_F;
        Wait(0.5f);
        // Two run-right presses with no release between them count as the double tap. The hero
        // must then be in the ATTACK_F state, and the F button's counter must read "1".
        Tap("ButtonController.TouchFirstRunRight");
        Tap("ButtonController.TouchFirstRunRight");
        Assert.Equal(MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_F, Hero.GetComponent<MMPlayer>().animtorState);
        Assert.Equal("1", f.txtCounActive.text);
    }

    /// <summary>
    /// ReachFirstCheckpoint brings the hero face to face with the nearest enemy. The test then
    /// starts the A combo and lets one step's hitbox land on that enemy.
    /// </summary>
    [Fact]
    public void AChainsItsComboAndAHitboxOnAnEnemyTakesHPShowsTheNumberAndCountsTheHit()
    {
        Play(1001);
        var enemy = ReachFirstCheckpoint();
        var me = Hero.GetComponent<Control_1001>();
        Tap("ButtonController.TouchFirst_A");
        Assert.Equal(MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_A, me.animtorState);
        Tap("Control_1001.MM_SetStartSkill SKILL_A_1"); // the clip's event for step 1
        Tap("ButtonController.TouchFirst_A");
        // A second A press after step 1's clip event sets the Animator's attack_A integer to 2,
        // the next combo step.
        Assert.Equal(2, Hero.GetComponent<Animator>().GetInteger("attack_A"));
        var hp = enemy.GetComponent<MMHPPlayer>();
        float before = hp.curHP;
        Tap("Player_1001(Clone)/collider/attack/GameObject.SetActive true"); // the clip switches the hitbox on
        // The 0.1 s wait lets the hit register and spawn its damage numbers.
        Wait(0.1f);
        var number = GameScreen.Instance.EffectTransform.GetComponentsInChildren<SubHPEffect>().Select(e => e.GetComponentInChildren<TextMesh>().text).ToArray();
        Assert.NotEmpty(number);
        Assert.True(hp.curHP < before);
        // The HP lost, truncated to an int, must equal a shown number or twice one. For example, a
        // shown "12" accepts a loss of 12 or of 24.
        Assert.Contains(((int)(before - hp.curHP)).ToString(), number.Concat(number.Select(n => (2 * int.Parse(n)).ToString())));
        Assert.EndsWith("Hits", HitsEffect.Instance.txtHits.text);
    }

    [Fact]
    public void SkillsStartRespectTheirCooldownAndRNeedsItsPoints()
    {
        Play(1001);
        var me = Hero.GetComponent<MMPlayer>();
        var q = ButtonController.Instance.buttonSkill_Q;
        // Pressing Q CountActive times uses up its whole burst, so the button must report itself
        // inactive right after.
        for (int i = 0; i < q.CountActive; i++) Tap("buttonSkill_Q/ButtonSkillController.TouchSkill");
        Assert.Equal(MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q, me.animtorState);
        Assert.False(q.GetSkillActive());
        // The setWaitting clip event ends the skill. A further Q press during cooldown must then
        // leave the hero out of ATTACK_Q, until TimeDelaySkill plus a 0.2 s margin has gone by.
        Tap("Control_1001.setWaitting");
        Tap("buttonSkill_Q/ButtonSkillController.TouchSkill");
        Assert.NotEqual(MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_Q, me.animtorState);
        Wait(q.TimeDelaySkill + 0.2f);
        Assert.True(q.GetSkillActive());

        var r = ButtonController.Instance.buttonSkill_R;
        // With no points, R does nothing. After AddPoint_R gives a full MAX_POINT, it starts, and
        // using it must leave currPoint below MAX_POINT.
        Tap("ButtonSkill3Controller.TouchSkill");
        Assert.NotEqual(MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_R, me.animtorState);
        ButtonController.Instance.AddPoint_R(r.MAX_POINT);
        Tap("ButtonSkill3Controller.TouchSkill");
        Assert.Equal(MMPlayer_Animation.Player_Animator.ANIMATOR_ATTACK_R, me.animtorState);
        Assert.True(r.currPoint < r.MAX_POINT);
    }

    [Fact]
    public void AutoLetsTheHerosAIFightAndGoldSteelTowerAndPvPStartInAuto()
    {
        // A story stage must keep both the auto button and the hero's AI off.
        Play(1001); // a story stage starts by hand, its auto button hidden
        Assert.False(GameScreen.Instance.buttonAuto.gameObject.activeSelf || Hero.GetComponent<AI_Player_1001>().isAIPlayer);

        foreach (string start in new[] { "Story1Screen.ChoicePage_Gold", "Story1Screen.ChoicePage_Steel", "TowerPopup.TouchPlay", "PvP" })
        {
            Restart(false);
            Menu();
            Tap("Story1Screen.TouchHeros");
            Tap("Hero1001/ItemSelectCharacter.SetSelectCharacter");
            Tap("SelectCharacterPopup.TouchClose");
            if (start == "TowerPopup.TouchPlay") Tap("Story1Screen.TouchTower");
            if (start == "PvP")
            {
                Tap("Story1Screen.TouchPvpArena");
                // The find-match tap waits until the arena's list has at least one child, and the
                // finish tap waits until the StartPvPPopup exists.
                WaitUntil(() => Find<PvPPopup>().listPvPScrollViewPos.childCount > 0, 10); // the arena's list with its bots
                Tap("PvPPopup.TouchFindMatch");
                WaitUntil(() => Find<StartPvPPopup>() != null, 20);
                Wait(1); // the intro clip, whose end event starts the fight
                Tap("StartPvPPopup.FinishStartPvPPopup");
            }
            else Tap(start);
            WaitUntil(() => SceneManager.GetActiveScene().name == "Game", 20);
            // The 1.2 s wait matches Play's wait until play has begun.
            Wait(1.2f);
            Assert.True(GameScreen.Instance.buttonAuto.lockObject.activeSelf, start);
            var ai = Hero.GetComponent<AI_Player_1001>();
            Assert.True(ai.isAIPlayer, start);
            if (start != "PvP") continue;
            // Only PvP is toggled here. Switching auto off must turn off both the AI and the lock
            // object, and switching it on again lets the AI move.
            Tap("ButtonAutoController.TouchAuto"); // off: the player fights by hand
            Assert.False(ai.isAIPlayer || GameScreen.Instance.buttonAuto.lockObject.activeSelf);
            Tap("ButtonAutoController.TouchAuto");
            float hero = Hero.transform.position.x, toEnemy = GameScreen.Instance._enemyPvPPlayer.transform.position.x - hero;
            Wait(1);
            float moved = Hero.transform.position.x - hero;
            // Within 1 s, the hero must cover more than 0.5 units in the direction of the
            // opponent, as measured from the hero's position just after auto came back on.
            Assert.True(Mathf.Abs(moved) > 0.5f && Mathf.Sign(moved) == Mathf.Sign(toEnemy), "the AI goes for the opponent");
        }
    }

    [Fact]
    public void AutoSwitchedOffMidSkillLeavesTheHeroToThePlayerAndSwitchedOnFightsAgain()
    {
        // Each hero id is paired with the clip-end event its controller answers to. The loop taps
        // that event by hand to finish each clip.
        foreach (var (id, clipEnd) in new[] { (1001, "Control_1001.setIdleState"), (1002, "KungfuPlayer.setIdleState"), (1023, "KungfuPlayer_1023.setIdleState") })
        {
            Restart(false);
            Menu();
            Tap("Story1Screen.TouchHeros");
            Tap("Hero" + id + "/ItemSelectCharacter.SetSelectCharacter");
            Tap("SelectCharacterPopup.TouchClose");
            Tap("Story1Screen.ChoicePage_Gold"); // starts in auto
            WaitUntil(() => SceneManager.GetActiveScene().name == "Game", 20);
            Wait(1.2f);
            // The AI is fetched through IAI_PlayerController and cast to MonoBehaviour, so its
            // scheduled Invoke calls can be checked.
            var ai = (MonoBehaviour)Hero.GetComponent(typeof(IAI_PlayerController));
            // The loop tries for up to 50 rounds of 0.2 s, that is 10 s of game time. Each round
            // ends the current clip, until the AI has AI_Player_Attack_2 scheduled.
            for (int i = 0; i < 50 && !ai.IsInvoking("AI_Player_Attack_2"); i++) { Wait(0.2f); Tap(clipEnd); } // the AI repeats a skill press
            Tap("ButtonAutoController.TouchAuto"); // off
            // Switching auto off must cancel every pending Invoke on the AI, not just the repeated
            // skill press.
            Assert.False(ai.IsInvoking(), id + " nothing left scheduled");
            float x = Hero.transform.position.x;
            for (int i = 0; i < 10; i++) { Wait(0.2f); Tap(clipEnd); }
            // For 2 s after auto goes off, with clips still ending, x must stay exactly where it
            // was.
            Assert.Equal(x, Hero.transform.position.x);
            Tap("ButtonAutoController.TouchAuto"); // on again
            // After auto is back on, the loop allows at most 10 rounds, that is 2 s, for the AI to
            // schedule anything again.
            for (int i = 0; i < 10 && !ai.IsInvoking(); i++) { Wait(0.2f); Tap(clipEnd); }
            Assert.True(ai.IsInvoking(), id + " the AI picks its next move");
        }
    }

    [Fact]
    public void HeroMovesShakeTheCameraBackToRestDealTheirStepsRateChainOnAndRecoil()
    {
        Play(1001);
        // The camera's parent is the rig that the shakes move. Its local position before any shake
        // is the rest point.
        var rig = Camera.main.transform.parent;
        Vector3 rest = rig.localPosition;
        Tap("Control_1001.SetShakeCamera");
        Wait(0.05f);
        Tap("Control_1001.SetShakeCamera2 x"); // a second shake while the first runs
        Wait(1);
        // Assert.Equal goes through Equals, which compares each component exactly. The rig must
        // therefore be back at rest exactly, not merely within the == tolerance.
        Assert.Equal(rest, rig.localPosition);

        Replay(1002);
        Tap("KungfuPlayer.MM_SetStartSkill SKILL_1002_A_3"); // the combo's third step
        var d = Hero.GetComponent<MMDamage_1002>();
        // Index 2 is the third combo step's rate. For example, base 10, rate 1.5 and a talent add
        // of 2 give 17, checked to three decimals.
        Assert.Equal(d.damage_Base.Damage * d._mmInfoCharacter.infoCharacter.attack_A.rateDamge[2] + d._mmInfoTalent.GetAdd_Attack_A(), d.damage.Damage, 3);

        Replay(1005);
        Tap("ButtonController.Touch_Jump");
        Wait(0.3f);
        Tap("ButtonController.TouchFirst_A"); // the jump attack
        Tap("ButtonController.TouchRelease_A");
        Wait(1);
        Tap("Player_1005.setGroundContact"); // the landing clip's events
        Tap("Player_1005.checkCurrentState");
        // Q is used between two checkCurrentState taps, so the following A press comes right after
        // a skill.
        Tap("buttonSkill_Q/ButtonSkillController.TouchSkill");
        Tap("Player_1005.checkCurrentState");
        Tap("ButtonController.TouchFirst_A"); // after a skill: a combo step
        Tap("Player_1005.checkNormalCombo"); // A still held: the plain chain goes on from its start
        Assert.Equal(7, Hero.GetComponent<Animator>().GetInteger("state"));

        Replay(1006);
        float x = Hero.transform.position.x;
        Tap("buttonSkill_E/ButtonSkillController.TouchSkill");
        Tap("Player_1006.addForceE"); // the E clip's recoil
        Wait(0.3f);
        // The hero starts standing after Replay, so any drop of more than 0.5 in x within 0.3 s
        // comes from the recoil.
        Assert.True(Hero.transform.position.x < x - 0.5f, "the recoil pushes the hero back");
    }

    [Fact]
    public void DamageFollowsArmourBreakAndCrit()
    {
        Play(1001);
        var a = GameScreen.Instance._kungfu_mmInfoCharacter;
        // Dmg builds the attacker's ItemDamage from damage, break and crit and the defender's from
        // armour and crit resist. All other slots are 0, and it returns the resulting integer
        // damage.
        int Dmg(float dmg, float armor, float brk, float crit, float resist) => ConfigGame.GetDamageAttack_Character(SkillType.SKILL_A_1,
            new ItemDamage(dmg, 0, brk, crit, 0), new ItemDamage(0, armor, 0, 0, resist), a, Hero).damage;
        Assert.Equal(100, Dmg(100, 0, 0, 0, 0));
        Assert.Equal(67, Dmg(100, 50, 0, 0, 0));     // 100 * 100/150
        Assert.Equal(100, Dmg(100, 50, 50, 0, 0));   // break cancels armour
        Assert.Equal(150, Dmg(100, 0, 100, 0, 0));   // net -100: 2 - 100/200
        Assert.Equal(150, Dmg(100, 0, 0, 100, 0));   // certain crit: 1.5x
        Assert.Equal(100, Dmg(100, 0, 0, 100, 100)); // crit resist cancels it
        // With crit at 100 and no resist, isBaoKich must be set even when the damage is 1.
        Assert.True(ConfigGame.GetDamageAttack_Character(SkillType.SKILL_A_1, new ItemDamage(1, 0, 0, 100, 0), new ItemDamage(0, 0, 0, 0, 0), a, Hero).isBaoKich);
    }

    [Fact]
    public void KnockbackPushesAnEnemyAwayFromTheHeroEvenWithTheEffectOff()
    {
        Play(1001);
        GameScreen.Instance.isShowEffect_Effup_Enemy = false;
        foreach (string name in new[] { "Enemy_2003", "Enemy_2006", "Enemy_2012", "Enemy_2013", "Enemy_2014", "Enemy_2048", "Enemy_2049" })
            foreach (int side in new[] { -1, 1 })
            {
                // Each enemy is placed 2 units to the hero's left or right, under the enemies
                // transform.
                var e = Object.Instantiate(Config.GetEnemy_AssetBundle(name), Hero.transform.position + new Vector3(2 * side, 0, 0), Quaternion.identity);
                e.transform.parent = GameScreen.Instance.enemysTranform;
                Wait(0.1f);
                // The velocity is zeroed after the 0.1 s settle, so the checked velocity comes
                // only from the knockback.
                e.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                ((ICanTakeDamage)e.GetComponent(typeof(ICanTakeDamage))).TakeDamge(new ItemDamage(1, 0, 0, 0, 0), new Vector2(1, 0), SkillType.SKILL_A_1, GameScreen.Instance._kungfu_mmInfoCharacter);
                // The hit direction is always +x, yet the push must point away from the hero. For
                // example, on side -1 the enemy sits at hero.x - 2 and must get a negative x
                // velocity.
                Assert.True(e.GetComponent<Rigidbody2D>().velocity.x * side > 0, name + " on side " + side);
                // Each enemy is destroyed before the next spawns, so only one is near the hero at
                // a time.
                Object.Destroy(e);
            }
    }

    [Fact]
    public void CooldownBurstAndRPointsFollowTheirRules()
    {
        Play(1001);
        var w = ButtonController.Instance.buttonSkill_W;
        w.InitSkill(1001, 2, 1, 2); // 2 s cooldown, a burst of 2 uses each within 1 s
        w.TouchSkill();
        Assert.True(w.GetSkillActive()); // one use left in the burst
        Wait(1.2f);                      // the burst window runs out: cooldown
        Assert.False(w.GetSkillActive());
        Wait(2);
        Assert.True(w.GetSkillActive());

        var r = ButtonController.Instance.buttonSkill_R;
        // count_Active must read 2 after 250 points. ResetCurrPoint further down must bring it
        // back to that same 2.
        r.AddPoint(250);
        Assert.Equal(2, r.count_Active);
        r.AddPoint(500);
        Assert.Equal(3 * r.MAX_POINT, r.currPoint); // capped at 3 charges
        r.ResetCurrPoint();
        Assert.Equal(2, r.count_Active);
    }

    [Fact]
    public void TheHerosArmourTalentAndEquippedArmourCountInTheFight()
    {
        Menu();
        Tap("Footer.Equipment");
        // The equipment and the talent level are saved before Play, so the fight starts with both
        // in place.
        Tap("EquipmentPopup.Equip 1"); // the cloth armour: +5
        PlayerPrefs.SetInt("1001TalentLevel2", 1); // the armour talent's first level
        Play(1001);
        var info = GameScreen.Instance._kungfu_mmInfoCharacter; // level 1: its plain armour
        // Key "1001TalentLevel2" pairs with listTalent[2], and level 1 takes value[0]. For
        // example, armour 10 with +5 and a talent value of 3 gives 18.
        Assert.Equal(info.infoCharacter.armor + 5 + Config.GetCharacterTalent(1001).listTalent[2].value[0], Hero.GetComponent<MMDamage_1001>().damage_Base.Armor, 3);
    }

    [Fact]
    public void AFightLoadsItsEnemyTypesWithoutErrors()
    {
        Menu();
        var output = new System.IO.StringWriter();
        var console = System.Console.Out;
        // Console output is captured for the whole load and restored in finally, even if Wait
        // throws. The assert then looks for any "Exception" text.
        System.Console.SetOut(output);
        try
        {
            (Config.CURRENT_DIFFICULT, Config.CURRENT_LEVEL, Config.CURRENT_MAP) = (Config.CURRENT_DIFFICULT_NORMAL, 8, 9); // Enemy_2001, 2003 and 2330
            SceneManager.LoadScene("LoadingGame");
            Wait(3);
        }
        finally { System.Console.SetOut(console); }
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // ---- helpers ----
    void Replay(int hero)
    {
        // The pause popup's back button returns to Story1. Play, seeing Story1 already active,
        // then skips Menu and picks the next hero.
        Tap("GameScreen.ShowPausePopup");
        Tap("PausePopup.TouchBack");
        WaitUntil(() => SceneManager.GetActiveScene().name == "Story1", 10);
        Play(hero);
    }

    void Menu()
    {
        StartToMenu();
        PlayerPrefs.SetInt(MMTutorial.TUTORIAL, 21); // a phone past the tutorial, so its hints do not stop the hero
        // Both the saved key and the already running MMTutorial instance get 21, so neither the
        // stored value nor the live index stays behind.
        MMTutorial.Instance.indexTutorial = 21;
    }

    // Story 1-1 with the hero picked in the stage's hero list, as a player does.
    void Play(int hero, bool waitPlaying = true)
    {
        // Menu runs only outside Story1, so Replay's call to Play starts from the stage screen
        // instead of going through start-up again.
        if (SceneManager.GetActiveScene().name != "Story1") Menu();
        Tap("Story1Screen.ClickChapter 1");
        Tap("PageGame.ChoicePage");
        Tap("Hero" + hero + "/ItemSelectCharacter.SetSelectCharacter");
        Tap("SelectCharacterPopup.TouchPlay");
        // The ?. is there because GameScreen.Instance can be null until the Game scene has set it
        // up.
        WaitUntil(() => SceneManager.GetActiveScene().name == "Game" && GameScreen.Instance?._kungfuPlayer != null, 20);
        if (waitPlaying) Wait(1.2f); // the hero comes out at 0.5 s, its HUD at 0.7 s, play at 1 s
    }

    // Runs to checkpoint 0 (x = 8) until its enemies come, then faces the nearest one.
    GameObject ReachFirstCheckpoint()
    {
        Tap("ButtonController.TouchFirstRunRight");
        // Running stops once x reaches 8.2, just past the checkpoint at 8.
        WaitUntil(() => Hero.transform.position.x >= 8.2f, 10);
        Tap("ButtonController.TouchReleaseRunRight");
        // This waits for any MMTakeDamage under the enemies transform within 1.6 units of the hero
        // in x.
        WaitUntil(() => GameScreen.Instance.enemysTranform.GetComponentsInChildren<MMTakeDamage>().Any(e => Mathf.Abs(e.transform.position.x - Hero.transform.position.x) < 1.6f), 10);
        var enemy = GameScreen.Instance.enemysTranform.GetComponentsInChildren<MMTakeDamage>().OrderBy(e => Mathf.Abs(e.transform.position.x - Hero.transform.position.x)).First().gameObject;
        bool left = enemy.transform.position.x < Hero.transform.position.x;
        // A press released at once turns the hero toward the enemy. For example, an enemy at x 7.5
        // with the hero at 8.3 gives a left press.
        Tap(left ? "ButtonController.TouchFirstRunLeft" : "ButtonController.TouchFirstRunRight");
        Tap(left ? "ButtonController.TouchReleaseRunLeft" : "ButtonController.TouchReleaseRunRight");
        return enemy;
    }
}

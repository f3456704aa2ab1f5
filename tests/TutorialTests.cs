// Issue 10: the tutorial (dialogue steps, touch hints, the fight's stops, the video, the end) and its rules.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts from a fresh game built by GameTest and drives it through tap commands, which
/// call the named handlers directly, so no touch positions are involved.
/// </summary>
public class TutorialTests : GameTest
{
    [Fact]
    public void DialogueStepsTypeOutGoOnAndAreSavedFromStep3()
    {
        // The saved "Tutorial" value must stay 0 through steps 1 and 2, so a relaunch at this
        // point opens on tut_1_1 again.
        StartToMenu();
        Assert.Equal(L("tut_1_1"), Line());
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        Assert.Equal(L("tut_1_2"), Line());
        Tap("MMTutorial_HoiThoai.TouchSkipHoiThoai");
        Assert.Equal(L("tut_2_1"), Line());
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 0));
        // Restart keeps the same data folder, so the test expects the saved step to decide where
        // the relaunched tutorial resumes.
        Restart(false);
        StartToMenu();
        Assert.Equal(L("tut_1_1"), Line());
        // Two whole dialogues are skipped here, steps 1 and 2, which leaves tut_3_1 on screen.
        EndDialogue();
        EndDialogue();
        Assert.Equal(L("tut_3_1"), Line());
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        // Moving past tut_3_1 is the first point that saves a step (3), and it brings up the touch
        // hint.
        Assert.Equal(3, PlayerPrefs.GetInt("Tutorial", 0));
        Assert.True(Tut.touchObject.gameObject.activeSelf);
        Restart(false);
        StartToMenu();
        // With 3 saved, the relaunch resumes at step 3 but shows no line, because that line was
        // already passed.
        Assert.Equal(3, Tut.indexTutorial);
        Assert.Null(Line());
    }

    [Fact]
    public void TouchHintsMoveOnWhenTheirButtonIsPressed()
    {
        // Saving 3 before start-up lets the game begin past the opening dialogues.
        Save(3);
        StartToMenu();
        // Calling SetTut_3_1 directly starts the chapter hint. The chapter tap moves indexTouchTut
        // to 1, and choosing the page hides the hint.
        Tut.SetTut_3_1();
        Tap("Story1Screen.ClickChapter 1");
        Assert.Equal(1, Tut.indexTouchTut);
        Assert.True(Tut.touchObject.gameObject.activeSelf);
        Tap("PageGame#1.ChoicePage");
        Assert.False(Tut.touchObject.gameObject.activeSelf);

        SceneManager.LoadScene("Story1");
        Wait(1);
        // Setting the step to 6 lets SetTut_7 pass its order check without playing steps 4 to 6.
        Tut.indexTutorial = 6;
        Tap("MMTutorial.SetTut_7");
        EndDialogue();
        // Step 7's hint starts at 0. The skill button moves it to 1, and closing the popup leads
        // on to step 8.
        Assert.Equal((7, 0), (Tut.indexTutorial, Tut.indexTouchTut));
        Tap("Footer.Skill");
        Assert.Equal(1, Tut.indexTouchTut);
        Tap("BasicPopup.Close");
        Assert.Equal(L("tut_8_1"), Line());
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        Assert.Equal((8, 0), (Tut.indexTutorial, Tut.indexTouchTut));
        Tap("Footer.Skill");
        Tap("SkillPopup.UpdateAll"); // the hero is level 1: no upgrade, so the hint ends without going on
        Assert.False(Tut.touchObject.gameObject.activeSelf);
        Assert.Equal(-1, Tut.indexTouchTut);
        Tap("BasicPopup.Close");
        Assert.False(Tut.touchObject.gameObject.activeSelf);

        // The skip hint placed by SetTouch must still show 4.5 s later and be gone one second
        // after that, so it closes between 4.5 and 5.5 s.
        Tut.indexTutorial = 4;
        Tut.Finish_CurHoiThoai();
        Wait(3);
        Tut.touchObject_Skip.SetTouch(Vector3.zero);
        Wait(4.5f);
        Assert.True(Tut.touchObject_Skip.gameObject.activeSelf);
        Wait(1);
        Assert.False(Tut.touchObject_Skip.gameObject.activeSelf);
    }

    [Fact]
    public void TheFirstFightStopsForTheDialogueAndGoesOnAfterIt()
    {
        Save(3);
        StartToMenu();
        Play(1);
        InFight();
        // The run button is pressed and never released. WaitUntil allows up to 10 s of clock time
        // for the dialogue to appear.
        Tap("ButtonController.TouchFirstRunRight");
        WaitUntil(Showing, 10);
        float x = Hero.position.x;
        Wait(1); // the run button is still held: the hero waits for the dialogue
        // The precision argument of 1 compares the two positions rounded to one decimal, so a hero
        // that moved even a tenth of a unit fails.
        Assert.Equal(x, Hero.position.x, 1);
        Assert.Equal(L("tut_4_1"), Line());
        // No enemies exist while the dialogue shows. After it ends and 2 s pass, at least one must
        // exist and step 4 must be saved.
        Assert.Equal(0, Find<GameScreen>().enemysTranform.childCount);
        EndDialogue();
        Wait(2);
        Assert.False(Showing());
        Assert.True(Find<GameScreen>().enemysTranform.childCount > 0);
        Assert.Equal(4, PlayerPrefs.GetInt("Tutorial", 0));
    }

    [Fact]
    public void TheVideoStepGoesOnAtItsEndOrWhenSkipped()
    {
        Save(11);
        StartToMenu();
        Tap("MMTutorial.SetTut_12");
        Wait(1.5f); // next goes on once the line has typed out
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        Assert.Equal(12, PlayerPrefs.GetInt("Tutorial", 0));
        var video = Tut.videoTut;
        // The video shows obj1 at once. Within 2 s obj2 appears and the image has a texture.
        Assert.True(video.obj1.activeSelf && video.gameObject.activeSelf);
        Wait(2);
        Assert.True(video.obj2.activeSelf);
        Assert.NotNull(video.image.texture);
        // FastForward sets timeScale to 10 and waits 2.3 s. By then the video must have closed
        // itself and step 13 must show.
        FastForward(23);
        Assert.False(video.gameObject.activeSelf);
        Assert.Equal(L("tut_13_1"), Line());

        // The same video is replayed and then skipped after 2 s. Skipping must also lead to
        // tut_13_1.
        Tap("MMTutorial.ShowVideoTut_12");
        Wait(2);
        Tap("MMTutorial.TouchSkipVideo");
        Assert.False(video.gameObject.activeSelf);
        Assert.Equal(L("tut_13_1"), Line());
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        FastForward(25); // the skipped video's timer must not start step 13 again
        Assert.Equal(L("tut_13_2"), Line());
    }

    [Fact]
    public void AfterTheLastStepNoTutorialShowsAgain()
    {
        Save(19);
        StartToMenu();
        // Step 20's two lines are read out, and ending the step saves 20 and leaves no panel
        // shown.
        Tap("MMTutorial.SetTut_20");
        Wait(1.5f);
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        Wait(1.5f);
        Tap("MMTutorial_HoiThoai.TouchNextHoiThoai");
        Assert.Equal(20, PlayerPrefs.GetInt("Tutorial", 0));
        Assert.Null(Line());
        Restart(false);
        StartToMenu();
        Assert.Null(Line());
        // After the relaunch, running stage 1 past the checkpoint at 8 must neither stop the fight
        // nor keep enemies back.
        Play(1);
        RunTo(8);
        Wait(2);
        Assert.False(Showing());
        Assert.True(Find<GameScreen>().enemysTranform.childCount > 0);
    }

    [Fact]
    public void StepsRunOnlyInOrderAndTheSavedStepNeverGoesBack()
    {
        StartToMenu();
        Tap("MMTutorial.SetTut_3"); // out of order: ignored
        Assert.Equal(L("tut_1_1"), Line());
        Tut.indexTutorial = 5; // steps 6-8 left undone: step 9 still starts, and its end saves 9
        Tap("MMTutorial.SetTut_9");
        Assert.Equal(L("tut_9_1"), Line());
        EndDialogue();
        Assert.Equal((9, 9), (Tut.indexTutorial, PlayerPrefs.GetInt("Tutorial", 0)));
        // Asking for step 5 after 9 is saved leaves the save at 9.
        Tut.SetTutorialIndex(5);
        Assert.Equal(9, PlayerPrefs.GetInt("Tutorial", 0));
    }

    [Fact]
    public void OnlyNormalStages1_2_5_9And10StopTheFight()
    {
        StartToMenu();
        // This ends step 1, so no dialogue is on screen when the loop begins.
        EndDialogue();
        var stops = new System.Collections.Generic.List<string>();
        foreach (string difficult in new[] { Config.CURRENT_DIFFICULT_NORMAL, Config.CURRENT_DIFFICULT_HARD })
            foreach (int stage in difficult == Config.CURRENT_DIFFICULT_NORMAL ? new[] { 1, 2, 3, 5, 6, 9, 10 } : new[] { 1 })
            {
                Tut.indexTutorial = 3; // the lowest step a fight can start at: every stage's check passes
                (Config.CURRENT_DIFFICULT, Config.CURRENT_LEVEL, Config.CURRENT_MAP) = (difficult, stage - 1, stage);
                // Loading LoadingGame again for each pair starts that stage's fight from the
                // beginning.
                SceneManager.LoadScene("LoadingGame");
                Wait(0.1f);
                InFight();
                Hero.position = new Vector3(8.5f, Hero.position.y, 0); // the hero reaches the first checkpoint
                Wait(0.1f);
                if (stage == 2) { for (int i = 0; i < 3; i++) Find<GameScreen>().SetEnemyDie_2(); Wait(1.1f); } // stage 2 stops at its second checkpoint
                // Each recorded entry is the difficulty string joined to the stage number. Ending
                // the dialogue clears the panel before the next stage runs.
                if (Showing()) { stops.Add(difficult + stage); EndDialogue(); }
            }
        // Stages 3 and 6 and hard stage 1 must run on without a stop.
        Assert.Equal(new[] { "Normal1", "Normal2", "Normal5", "Normal9", "Normal10" }, stops);
    }

    static MMTutorial Tut => MMTutorial.Instance;
    static Transform Hero => GameObject.FindGameObjectWithTag("Player").transform;
    static string L(string key) => LanguageManager.GetText(key);
    /// <summary>
    /// PlayerPrefs.Save runs before start-up so the game reads this step.
    /// </summary>
    static void Save(int step) { PlayerPrefs.SetInt("Tutorial", step); PlayerPrefs.Save(); }

    // The line the shown dialogue panel has typed out (null when none shows).
    static string Line()
    {
        // The 1.5 s wait lets the typewriter finish, so the whole line is read rather than part of
        // it.
        Wait(1.5f);
        // player_0 is checked before player_1, and if neither is active the result is null.
        var panel = new[] { Tut.player_0, Tut.player_1 }.FirstOrDefault(p => p.gameObject.activeSelf);
        return panel?.mmTypeWriter.txtMessage.text;
    }

    /// <summary>
    /// timeScale goes back to 1, so later waits run at normal speed.
    /// </summary>
    static void FastForward(float seconds) { Time.timeScale = 10; Wait(seconds / 10); Time.timeScale = 1; }
    // Skips line after line (each skip goes to the next line, as the next button does) until the step ends.
    static void EndDialogue() { int step = Tut.indexTutorial; for (int i = 0; i < 10 && Tut.indexTutorial == step; i++) Tap("MMTutorial_HoiThoai.TouchSkipHoiThoai"); }
    static bool Showing() => Tut.player_0.gameObject.activeSelf || Tut.player_1.gameObject.activeSelf;

    static void Play(int page)
    {
        Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL; // GameTest's static reset leaves it null
        Tap("Story1Screen.ClickChapter 1");
        // The page number becomes part of the command's object name, so page 1 taps
        // "PageGame#1.ChoicePage".
        Tap("PageGame#" + page + ".ChoicePage");
        Tap("SelectCharacterPopup.TouchPlay");
    }

    static void InFight()
    {
        // The wait is up to 10 s of clock time for an object tagged Player while the state is
        // playing.
        WaitUntil(() => GameObject.FindGameObjectWithTag("Player") != null && ConfigGame.stateGame == ConfigGame.STATE_PLAYING, 10);
    }

    // Holds the run button until the hero has passed x (the first checkpoint is at 8), then lets go.
    static void RunTo(float x)
    {
        InFight();
        Tap("ButtonController.TouchFirstRunRight");
        WaitUntil(() => Hero.position.x >= x, 10);
        Tap("ButtonController.TouchReleaseRunRight");
        // After the release, 0.2 s of game time runs before the caller checks anything.
        Wait(0.2f);
    }
}

/*
 * Handles the pause menu. The sound and music toggles are copied into Config and saved through
 * SetSound/SetMusic, and the music toggle also starts or stops the music. Continue, replay and
 * back each set Time.timeScale to 1. Replay and back also drop the current hero EXP and report the
 * exit to GameScreen analytics. Start fills the toggles from Config.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePopup : MonoBehaviour
{
    public Toggle btnSound;
    public Toggle btnMusic;
    // Start is called before the first frame update
    void Start()
    {
        // Start runs only on the first enable, so later changes to Config.isSound or isMusic made
        // elsewhere are not shown again.
        InitInfoSound();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void TouchSound()
    {
        if (btnSound.isOn)
        {
            // The sound flag lives in both ConfigGame and Config, and both are kept equal here.
            ConfigGame.isSound = true;
            Config.isSound = true;
            Config.SetSound(true);
        }
        else
        {
            ConfigGame.isSound = false;
            Config.isSound = false;
            Config.SetSound(false);
        }
    }
    public void TouchMusic()
    {
        if (btnMusic.isOn)
        {
            Config.isMusic = true;
            Config.SetMusic(true);
            SoundManager.Instance.runMusic();
        }
        else
        {
            Config.isMusic = false;
            Config.SetMusic(false);
            SoundManager.Instance.endMusic();
        }
    }

    #region ------------- Register Button ---------------
    public void TouchContinue()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        GameScreen.Instance.TouchPausePopup_Continue();
    }

    public void TouchReplay()
    {
        Time.timeScale = 1;
        Config.NotSaveCurrentHeroEXP();

        Time.timeScale = 1;
        // This uses the same energy rules as LosePopup.TouchRetry, plus one case: level 1002
        // reloads LoadingGame with no energy check or cost.
        if (EnergyCount.energy >= 5 + Config.GetCurrentIndexDifficult() && Config.CURRENT_LEVEL < 10)
        {
            EnergyCount.Instance.MinusEnergy(5 + Config.GetCurrentIndexDifficult());
            SceneManager.LoadScene("LoadingGame");
        }
        else if ((Config.CURRENT_LEVEL == 1000 || Config.CURRENT_LEVEL == 1001) && EnergyCount.energy >= 10)
        {
            EnergyCount.Instance.MinusEnergy(10);
            SceneManager.LoadScene("LoadingGame");
        }
        else if (Config.CURRENT_LEVEL == 1002)
        {
            SceneManager.LoadScene("LoadingGame");
        }
        else
        {
            SceneManager.LoadScene("Story1");
        }

        // LoadScene takes effect on the next frame, so GameScreen.Instance is still the current
        // scene's object at this point.
        GameScreen.Instance.ActiveAnalyticOutGame();
    }

    public void TouchBack()
    {
        // HERO_TRY is reset only on back, not on replay.
        Config.HERO_TRY = 0;
        Time.timeScale = 1;
        Config.NotSaveCurrentHeroEXP();
        SceneManager.LoadScene("Story1");
        SoundManager.Instance.endMusic();

        GameScreen.Instance.ActiveAnalyticOutGame();
    }
    #endregion

    public void InitInfoSound()
    {
        btnSound.isOn = Config.isSound;
        btnMusic.isOn = Config.isMusic;
    }

}

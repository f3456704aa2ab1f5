/*
 * Runs the defeat popup. SetInit turns the revive (save-me) button on only when a rewarded video
 * is loaded and the revive has not been used yet, then shows the first panel. Declining switches
 * to the second panel and fires the "lose" animator trigger. Accepting shows a rewarded ad, and
 * RewardAds_Receive later hides the popup and asks GameScreen to revive the player. Back and retry
 * drop the current hero EXP and set Time.timeScale to 1 before they load a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LosePopup : MonoBehaviour
{
    /// <summary>
    /// A newer popup's Awake destroys the older popup's GameObject, so Instance points to whichever
    /// popup ran Awake last.
    /// </summary>
    private static LosePopup instance;

    public static LosePopup Instance { get => instance; }

    private Animator animator;

    public Text popup1_txtSaveMe;
    public Image popup1_iconSaveMe;
    public Button popup1_btnSaveMe;
    public GameObject popup_1;
    public GameObject popup_2;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;

        // The Animator on this GameObject is cached for the "lose" trigger that TouchDontSaveMe_1
        // fires.
        animator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetInit(bool isUseSaveMe)
    {
        if (AdsManager.Instance.IsRewardedVideoLoaded() && !isUseSaveMe)
        {
            popup1_txtSaveMe.color = new Color(1, 1, 1, 1);
            popup1_iconSaveMe.color = new Color(1, 1, 1, 1);
            popup1_btnSaveMe.interactable = true;
        }
        else
        {
            // A disabled button is greyed with 107/255 (about 0.42) on each channel.
            popup1_txtSaveMe.color = new Color(107f / 255f, 107f / 255f, 107f / 255f, 1);
            popup1_iconSaveMe.color = new Color(107f / 255f, 107f / 255f, 107f / 255f, 1);
            popup1_btnSaveMe.interactable = false;
        }

        popup_1.SetActive(true);
        popup_2.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
    #region ------------- Touch Button ---------------
    public void TouchBack()
    {
        Config.NotSaveCurrentHeroEXP();

        // Time.timeScale is static and survives scene loads, so a paused game would stay frozen
        // without this reset.
        Time.timeScale = 1;
        SceneManager.LoadScene("Story1");
        SoundManager.Instance.endMusic();
        GameScreen.Instance.ActiveAnalyticOutGame();
    }

    public void TouchRetry()
    {
        Config.NotSaveCurrentHeroEXP();

        Time.timeScale = 1;
        // Retry cost is 5 plus the difficulty index, so index 2 needs and spends 7 energy, and
        // this applies only below level 10. Levels 1000 and 1001 cost a flat 10. Any other case,
        // including too little energy, returns to Story1 and spends nothing.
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
        else
        {
            SceneManager.LoadScene("Story1");
        }
    }

    public void TouchSaveMe()
    {
        // This only starts the ad. The revive happens in RewardAds_Receive, which this class does
        // not call itself.
        TouchRewardAds();
    }

    public void TouchDontSaveMe_1()
    {
        popup_1.SetActive(false);
        popup_2.SetActive(true);

        animator.SetTrigger("lose");
    }
    #endregion

    #region ----------- Reward Ads ------------------
    public void TouchRewardAds()
    {
        AdsManager.Instance.ShowRewardedAds();
    }

    public void RewardAds_Receive()
    {
        Debug.Log("LOSE RewardAds_Receive");
        gameObject.SetActive(false);
        GameScreen.Instance.SaveMeSuccess();
    }
    #endregion
}

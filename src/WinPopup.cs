/*
 * Runs the victory popup. Start colours each mission line, counts the finished missions as stars,
 * credits the base gold to Config.GOLD and saves the chapter stars. It then shows the hero level,
 * rolls a multiplier of 2 or 3, and enables the multiplier button only if a rewarded video is
 * loaded. SetInitInfo fills in items, time and name, stores the EXP and sends analytics. While the
 * button is still interactable, Next and Replay open XRewardPopup, whose "no" path comes back to
 * SetNext or SetReplay. RewardAds_Receive adds only the extra share and greys the button.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class WinPopup : MonoBehaviour
{
    /// <summary>
    /// These lists are read at indices 0 to 2, so each needs at least three entries.
    /// </summary>
    public List<Text> listCodisions;
    public List<Image> listStars;
    public List<MMItemWinReward> listItemWinRewards;
    public Text txtGold;
    public Text txtExp;
    public Text txtTime;
    public Text txtPercentExp;
    public Text txtLevel;
    public Text txtName;
    public Image imgPercentExp;

    /// <summary>
    /// goldReceive is set in Start and expReceive in SetInitInfo.
    /// </summary>
    [HideInInspector]
    public int goldReceive;
    [HideInInspector]
    public int expReceive;

    public Button btnx2Gold;
    public Text txtx2Gold;
    public Image iconx2Gold;

    private static WinPopup instance;
    public static WinPopup Instance { get => instance; }
    public AudioSource audioSource;

    public XRewardPopup xRewardPopup;

    /// <summary>
    /// This default of 2 is replaced in Start by a random 2 or 3.
    /// </summary>
    public int randomxReward = 2;

    /// <summary>
    /// These two lists run in parallel: listItemCount[j] is how many rewards match listItemOther[j]
    /// by prototypeId and rank.
    /// </summary>
    private List<Item> listItemOther = new List<Item>();
    private List<int> listItemCount = new List<int>();

    
    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("AAAAAAAAAAAAAAAAA");
        if (Config.isSound)
        {
            Debug.Log("BBBBBBBBBBBBBBBBBBBB");
            audioSource.Play();
            audioSource.loop = false;
        }
        
        SetListMission();

        // The star count saved to the chapter comes from GetCountStarWin. The countStar tallied
        // below only drives the star display.
        int countStarWin = MMDataMission.Instance.GetCountStarWin();
        int countStar = 0;
        for (int i = 0; i < MMDataMission.Instance.requestMission.Length; i++)
        {
            if (MMDataMission.Instance.CheckFinishMissionID(MMDataMission.Instance.requestMission[i]))
            {
                countStar += 1;
                // A finished condition is shown in green (81/255, 1, 0). An unfinished one stays
                // white.
                listCodisions[i].color = new Color(81f / 255f, 1, 0, 1);
            }
            else
            {
                listCodisions[i].color = new Color(1, 1, 1, 1);
            }
        }
        SetStars(countStar);

        goldReceive = MMDataMission.Instance.goldReceive;
        // The base gold is credited here, once, whatever the player chooses later. The ad reward
        // therefore adds only (multiplier − 1) times this amount.
        Config.GOLD += goldReceive;

        SetGold(goldReceive);
        SetExp(MMDataMission.Instance.expReceive);

        Config.SaveStarToChapter(countStarWin);

        SetInfoPlayer();

        // The integer Random.Range excludes its upper bound, so the result is 2 or 3.
        randomxReward = UnityEngine.Random.Range(2, 4);
        if(Config.CURRENT_LEVEL == 1001)
        {
            txtx2Gold.text = "x" + randomxReward + " " + LanguageManager.GetText("Steel");
        }
        else
        {
            txtx2Gold.text = "x" + randomxReward + " " + LanguageManager.GetText("Gold");
        }
        // Ad availability is checked only once, in Start. The button's interactable state then
        // doubles as the "offer still open" flag read by TouchNext and TouchRePlay.
        if (AdsManager.Instance.IsRewardedVideoLoaded())
        {
            txtx2Gold.color = new Color(255f / 255f, 1, 1, 1);
            iconx2Gold.color = new Color(255f / 255f, 1, 1, 1);
            btnx2Gold.interactable = true;
        }
        else
        {
            txtx2Gold.color = new Color(107f / 255f, 107f / 255f, 107f / 255f, 1);
            iconx2Gold.color = new Color(107f / 255f, 107f / 255f, 107f / 255f, 1);
            btnx2Gold.interactable = false;
        }
    }

    
    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {
        
    }

    private void SetListMission()
    {
        InfoMission[] listMissionRequest = MMDataMission.Instance.requestMission;
        // Only the first three requested missions get text.
        for (int i = 0; i < 3; i++)
        {
            listCodisions[i].text = "✥        " + MMDataMission.Instance.GetStringInfoMissionbyID(listMissionRequest[i]);
        }
    }

    private void SetStars(int countStar)
    {
        // Zero or more than three stars returns early and leaves the star objects as they are in
        // the scene. With 2 stars, stars 0 and 1 are shown and star 2 is hidden.
        if (countStar > 3 || countStar < 1) return;

        for (int i = 0; i < 3; i++)
        {
            if (i < countStar)
            {
                listStars[i].gameObject.SetActive(true);
            }
            else
            {
                listStars[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetInitInfo(int _exp, List<Item> _listItems, int _time, string _name)
    {
        SetListItem(_listItems);
        SetTime(_time);
        SetName(_name);

        expReceive = _exp;

        // countMatHP is filled here so that the Lose_HP value sent below is current.
        GameScreen.Instance.countMatHP = GameScreen.Instance.GetPercentSubHPPlayer();

        // Chapter and level are sent 1-based, so chapter 0, level 4 gives "Map_1_5".
        string namMap = "Map_" + (Config.CURRENT_CHAPTER + 1) + "_" + (Config.CURRENT_LEVEL + 1);
        AnalyticsClient.Instance.setAnalyticValue(namMap,
            new Parameter("Win", 1L),
            new Parameter("Click_Q", (long)GameScreen.Instance.countCickQ),
            new Parameter("Click_W", (long)GameScreen.Instance.countCickW),
            new Parameter("Click_E", (long)GameScreen.Instance.countCickE),
            new Parameter("Click_R", (long)GameScreen.Instance.countCickR),
            new Parameter("Click_F", (long)GameScreen.Instance.countCickF),
            new Parameter("Click_J", (long)GameScreen.Instance.countCickJ),
            new Parameter("Click_A", (long)GameScreen.Instance.countCickA),
            new Parameter("Range_Move", System.Math.Round(GameScreen.Instance.countQuangDuongDiChuyen, 2)),
            new Parameter("Dam_Player", GameScreen.Instance.countGayDam),
            new Parameter("Lose_HP", GameScreen.Instance.countMatHP)
            );

        // Each reward item is sent as its own event, so duplicate items are counted once per copy.
        foreach (var item in _listItems)
        {
            AnalyticsClient.Instance.setAnalyticValue(namMap, "Item_" + item.prototypeId + "_Rank_" + item.rank, 1);
        }
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("MAP_WIN", Config.CURRENT_CHAPTER + 1, Config.CURRENT_LEVEL + 1,
            System.Math.Round(GameScreen.Instance.countQuangDuongDiChuyen, 2), GameScreen.Instance.countMatHP,
            GameScreen.Instance.countCickA, GameScreen.Instance.countCickQ,
            GameScreen.Instance.countCickW, GameScreen.Instance.countCickR
            );
    }

    public void SetListItem(List<Item> listItems)
    {
        listItemOther.Clear();
        listItemCount.Clear();

        // Every item goes into the inventory before grouping, including any groups past the third
        // that will not be shown.
        Config.AddItemToInventory(listItems.ToArray());

        // Items are grouped by prototypeId and rank. Rewards [A rank 1, B rank 1, A rank 1] give
        // listItemOther [A, B] and counts [2, 1].
        for (int i = 0; i < listItems.Count; i++)
        {
            if (!CheckListItemReward(listItemOther, listItems[i]))
            {
                listItemOther.Add(listItems[i]);
                listItemCount.Add(1);
            }
            else
            {
                for (int j = 0; j < listItemOther.Count; j++)
                {
                    if (CheckItemReward(listItems[i], listItemOther[j]))
                    {
                        listItemCount[j] += 1;
                        break;
                    }
                }
            }
        }

        // Only the first three groups get a slot, and the unused slots are hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < listItemOther.Count)
            {
                listItemWinRewards[i].gameObject.SetActive(true);
                listItemWinRewards[i].SetItemReward(listItemOther[i], listItemCount[i]);
            }
            else
            {
                listItemWinRewards[i].gameObject.SetActive(false);
            }
        }
    }


    #region --- Xắp Tạm ---
    public bool CheckListItemReward(List<Item> listItems, Item itemCheck)
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            if (CheckItemReward(listItems[i], itemCheck))
            {
                return true;
            }
        }
        return false;
    }
    public bool CheckItemReward(Item item, Item itemCheck)
    {
        if (item.prototypeId == itemCheck.prototypeId && item.rank == itemCheck.rank)
        {
            return true;
        }
        return false;
    }
    #endregion

    public void SetGold(int gold)
    {
        txtGold.text = string.Empty + gold;
    }

    public void SetExp(int exp)
    {
        txtExp.text = string.Empty + exp;
    }

    public void SetName(string name)
    {
        txtName.text = string.Empty + name;
    }

    public void SetTime(int time)
    {
        txtTime.text = string.Empty + ConfigGame.FormatTime(time);
    }

    public void SetInfoPlayer()
    {
        txtLevel.text = "Lv " + Config.GetLevelHero() + ".";
        Debug.Log(Config.PercentLevelHero());
        txtPercentExp.text = string.Empty + (int)(Config.PercentLevelHero() * 100) + "%";
        imgPercentExp.fillAmount = Config.PercentLevelHero();
    }

    #region ------------- Register Button ---------------
    public void TouchBack()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Story1");
        SoundManager.Instance.endMusic();

        // The tutorial step is finished after the scene load is requested, which still runs this
        // frame.
        MMTutorial.Instance.FinishCur_Touch();
    }

    public void TouchRePlay()
    {
        // Once the ad reward is received, the button is no longer interactable, so replay goes
        // straight to SetReplay.
        if (btnx2Gold.interactable)
        {
            xRewardPopup.gameObject.SetActive(true);

            if (Config.CURRENT_LEVEL == 1001)
            {
                xRewardPopup.InitInfo(XRewardPopup.TYPE_REWARD_STEEL, randomxReward, XRewardPopup.BTN_NO_TOUCH_REPLAY, GetSteelReward());
            }
            else
            {
                xRewardPopup.InitInfo(XRewardPopup.TYPE_REWARD_GOLD, randomxReward, XRewardPopup.BTN_NO_TOUCH_REPLAY, goldReceive);
            }
        }
        else
        {
            SetReplay();
        }
    }

    /// <summary>
    /// This follows the same energy rules as LosePopup.TouchRetry. It is also called from
    /// XRewardPopup's "no" button.
    /// </summary>
    public void SetReplay()
    {
        Time.timeScale = 1;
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

    public void TouchNext()
    {
        // Chapter 0, levels 0 to 4, on normal difficulty skips the multiplier offer and goes
        // straight to the next level.
        if(Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL < 5 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            SetNext();
        }
        else if (btnx2Gold.interactable)
        {
            xRewardPopup.gameObject.SetActive(true);
            if (Config.CURRENT_LEVEL == 1001)
            {
                xRewardPopup.InitInfo(XRewardPopup.TYPE_REWARD_STEEL, randomxReward, XRewardPopup.BTN_NO_TOUCH_NEXT, GetSteelReward());
            }
            else
            {
                xRewardPopup.InitInfo(XRewardPopup.TYPE_REWARD_GOLD, randomxReward, XRewardPopup.BTN_NO_TOUCH_NEXT, goldReceive);
            }
        }
        else
        {
            SetNext();
        }
    }

    public void SetNext()
    {
        Time.timeScale = 1;

        // If Story1Screen.CanPlayNext is false, the game returns to Story1 and spends no energy.
        if (!Story1Screen.CanPlayNext())
        {
            SceneManager.LoadScene("Story1");
            return;
        }

        // The level limit here is below 9, so the new level is at most 9. The cost matches replay:
        // 5 plus the difficulty index. Both CURRENT_LEVEL and CURRENT_MAP go up by one before
        // loading.
        if (EnergyCount.energy >= 5 + Config.GetCurrentIndexDifficult() && Config.CURRENT_LEVEL < 9)
        {
            EnergyCount.Instance.MinusEnergy(5 + Config.GetCurrentIndexDifficult());
            Config.CURRENT_LEVEL += 1;
            Config.CURRENT_MAP+=1;
            SceneManager.LoadScene("LoadingGame");
        }
        else
        {
            SceneManager.LoadScene("Story1");
        }

        Debug.Log("11111111111111111111111111111");
        MMTutorial.Instance.FinishCur_Touch();
    }
    #endregion

    #region ----------- Reward Ads ------------------
    public void TouchRewardAds()
    {
        AdsManager.Instance.ShowRewardedAds();
    }

    public void RewardAds_Receive()
    {
        Debug.Log("WIN RewardAds_Receive");
        if(Config.CURRENT_LEVEL == 1001)
        {
            Debug.Log("Config.STEE" + Config.STEEL);
            // Only the extra share is added, because the base was credited in Start. With gold 100
            // and multiplier 3, Config.GOLD gains 200 more, and the label shows 300.
            Config.STEEL += (randomxReward - 1) * GetSteelReward();
            SetXRewardSteel();
            Debug.Log("Config.STEELLLLLLL" + Config.STEEL);
        }
        else
        {
            Config.GOLD += (randomxReward - 1) * goldReceive;
            SetGold(randomxReward * goldReceive);
        }
        
        // txtGold turns yellow on both reward paths, including the steel one.
        txtGold.color = new Color(1, 1, 0, 1);

        // Greying the button also closes the offer, since TouchNext and TouchRePlay check
        // interactable.
        txtx2Gold.color = new Color(107f / 255f, 107f / 255f, 107f / 255f, 1);
        iconx2Gold.color = new Color(107f / 255f, 107f / 255f, 107f / 255f, 1);
        btnx2Gold.interactable = false;
    }

    public int GetSteelReward()
    {
        // Returns the count of the first reward slot whose item has prototypeId 42000, or 0 if no
        // slot has it.
        for (int i = 0; i < listItemWinRewards.Count; i++)
        {
            if (listItemWinRewards[i].itemReward.prototypeId == 42000)
            {
                return listItemWinRewards[i].countReward;
            }
        }
        return 0;
    }

    public void SetXRewardSteel()
    {
        for (int i = 0; i < listItemWinRewards.Count; i++)
        {
            if (listItemWinRewards[i].itemReward.prototypeId == 42000)
            {
                // The slot is given the multiplied total, for example 3 × 5 = 15, not the extra
                // share.
                listItemWinRewards[i].SetXRewardSteel(randomxReward * GetSteelReward());
                return;
            }
        }
    }
    #endregion
}

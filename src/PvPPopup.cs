/*
 * Runs the PvP popup. It shows a leaderboard read from the Firebase "PvP" node, writes the
 * player's own entry there with a transaction, picks a random opponent by rank point, and shows a
 * season countdown based on remote config times. When the popup is enabled with no cached server
 * list, the flow is SubmitCurrUser, then GetListInfoPvpEntryBOT, then GetListInfoPvpEntry, whose
 * ValueChanged handler fills Config.listInfoPvpServer, renders the list and checks rewards. When
 * the cache is filled, the bots are rebuilt and the cached list is rendered directly. Each load
 * turns on lockScene and schedules a 30-second LoadDataFail, which only reports an error while
 * isLoadData is still false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;
using UnityEngine.SceneManagement;



public class PvPPopup : MonoBehaviour
{
    #region Const Properties
    /// <summary>
    /// strPvP holds the real player entries. strPvPBot is written only by the SubmitBot test
    /// routine.
    /// </summary>
    private const string strPvP = "PvP";
    private const string strPvPBot = "PvPBot";
    #endregion

    #region Properties

    public GameObject lockScene;
    public GameObject lockSceneFindMatch; 

    /// <summary>
    /// Set to false when each load starts and to true on success, so a LoadDataFail timeout that
    /// fires after a success shows nothing.
    /// </summary>
    private bool isLoadData;
    /// <summary>
    /// Set by TouchFindMatch when no start time is known. The next SetInitTime clears it and either
    /// retries matchmaking or shows the expired message.
    /// </summary>
    private bool isReloadRemoteConfig;


    private static PvPPopup instance;
    public static PvPPopup Instance
    {
        get { return PvPPopup.instance; }
    }

    /// <summary>
    /// The entry that AddUserRankTransaction writes. It must be assigned before RunTransaction is
    /// called.
    /// </summary>
    private InfoPvpEntry infoPvpEntry;

    public PvPPopupReward pvPPopupReward;
    public Text txtLevel;
    public Text txtLevel2;
    public Text txtName;
    public Text txtName2;
    public Text txtRankPoint;
    public Text txtRankPoint2;
    public Image imgAvatar;
    public Image imgAvatar2;
    public Text txtIndexRank;
    public Image imgNextReward;
    public Sprite imgReward_1;
    public Sprite imgRewad_2;
    public Sprite imgReward_3;


    public MMItemRank itemPvPPrefab;
    public ScrollRect scrollView;
    public Transform listPvPScrollViewPos;

    public Text txtTimeEnd;
    public Button btnFinMatch;
    /// <summary>
    /// Seconds left in the season; 0 means no countdown is running.
    /// </summary>
    public double timeCountDown;



    /// <summary>
    /// The query keeps the top 100 entries by rankPoint.
    /// </summary>
    private int countPvpEntry = 100;
    /// <summary>
    /// listInfoPvp is the merged list that is displayed and matched against.
    /// </summary>
    private List<InfoPvpEntry> listInfoPvp = new List<InfoPvpEntry>();
    /// <summary>
    /// Holds 36 generated bots that FindMatch adds when there are too few real opponents.
    /// </summary>
    private List<InfoPvpEntry> listInfoPvpBOT = new List<InfoPvpEntry>();
    /// <summary>
    /// Holds 10 fixed bot entries that pad the displayed leaderboard but never enter the server
    /// cache.
    /// </summary>
    private List<InfoPvpEntry> listDefaultInfoPvp = new List<InfoPvpEntry>();
    /// <summary>
    /// Kept so OnDisable can remove the ValueChanged handler.
    /// </summary>
    private Query pvpQuery;


    #endregion

    void Awake()
    {
        // A newer popup destroys the older popup's GameObject, so Instance refers to the popup
        // that woke most recently.
        if (PvPPopup.instance != null) Destroy(PvPPopup.instance.gameObject);
        PvPPopup.instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }
    // Use this for initialization
    public void OnEnable()
    {
        // Old rows are cleared first. The default bots and the player panel must be ready before
        // any list is rendered.
        foreach (Transform itemPvP in listPvPScrollViewPos)
        {
            Destroy(itemPvP.gameObject);
        }

        InitListDefaultInfoPvP();
        InitInfoMyUser();
        InitInfoNextReward();

        // An empty cache means the player has not yet been submitted in this session, so the write
        // happens before the read.
        if (Config.listInfoPvpServer.Count > 0)
        {
            GetListInfoPvpEntryBOT();
        }
        else
        {
            SubmitCurrUser();
        }

        SetInitTime();

    }
    // Update is called once per frame
    void Update()
    {
        // Uses unscaled time, so the countdown keeps running when timeScale is 0. After it is
        // clamped to 0, the guard stops EndTimePvP from running again.
        if (timeCountDown != 0)
        {
            timeCountDown -= Time.unscaledDeltaTime;
            if (timeCountDown > 0)
            {
                ShowTimePvP(timeCountDown);
            }
            else
            {
                timeCountDown = 0;
                EndTimePvP();
            }
        }
    }

    #region Handle firebase
    public void SubmitCurrUser()
    {
        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        this.Invoke("LoadDataFail", 30);

        var reference = FirebaseDatabase.DefaultInstance.GetReference(strPvP);

        User currUserJson = Config.GetUserDataJson();
        // The device id is the uid, so each device has at most one entry in the node.
        infoPvpEntry = new InfoPvpEntry(SystemInfo.deviceUniqueIdentifier, currUserJson.rankpoint, currUserJson);
        // The continuation can run off the main thread, so all Unity UI calls are queued through
        // ThreadControl.
        reference.RunTransaction(AddUserRankTransaction).ContinueWith(task =>
        {
            ThreadControl.QueueOnMainThread(() =>
            {
                lockScene.gameObject.SetActive(false);
                this.CancelInvoke("LoadDataFail");
            });
            // isLoadData is still false here, so the queued LoadDataFail shows the no-connection
            // message.
            if (task.Exception != null)
            {
                Debug.LogError(task.Exception.ToString());
                ThreadControl.QueueOnMainThread(LoadDataFail);
            }
            else if (task.IsCompleted)
            {
                isLoadData = true;
                Debug.Log("Transaction complete.");
                Debug.Log("SubmitCurrUserSubmitCurrUserSubmitCurrUserSubmitCurrUserSubmitCurrUserSubmitCurrUser");
                ThreadControl.QueueOnMainThread(() =>
                {
                    //submit successful
                    GetListInfoPvpEntryBOT();
                });
            }
        });
    }
    /// <summary>
    /// Treats the node as a list. A null value starts an empty list and elements that are not
    /// dictionaries are skipped. An existing entry with the same uid is overwritten in place;
    /// otherwise a new entry is appended. For example, with two stored entries and no match, the
    /// node becomes three entries.
    /// </summary>
    TransactionResult AddUserRankTransaction(MutableData mutableData)
    {
        List<object> leaders = mutableData.Value as List<object>;

        if (leaders == null)
        {
            leaders = new List<object>();
        }
        foreach (var leader in leaders)
        {
            if (!(leader is Dictionary<string, object>))
            {
                continue;
            }

            string uid = (string)((Dictionary<string, object>)leader)["uid"];

            if (uid.Equals(infoPvpEntry.uid))
            {
                ((Dictionary<string, object>)leader)["uid"] = infoPvpEntry.uid;
                ((Dictionary<string, object>)leader)["rankPoint"] = infoPvpEntry.rankPoint;
                ((Dictionary<string, object>)leader)["userJson"] = infoPvpEntry.userJson;
                // Set the mutableData.Value so modified list will be written to database
                mutableData.Value = leaders;

                return TransactionResult.Success(mutableData);
            }
        }

        Dictionary<string, object> newLeader = new Dictionary<string, object>();
        newLeader["uid"] = infoPvpEntry.uid;
        newLeader["rankPoint"] = infoPvpEntry.rankPoint;
        newLeader["userJson"] = infoPvpEntry.userJson;
        leaders.Add(newLeader);

        // Set the mutableData.Value so modified list will be written to database
        mutableData.Value = leaders;
        return TransactionResult.Success(mutableData);
    }

    /// <summary>
    /// Closes the lock and shows "NoConnect", but only if the current load has not succeeded.
    /// </summary>
    public void LoadDataFail()
    {
        if (!isLoadData)
        {
            lockScene.gameObject.SetActive(false);
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NoConnect"));
        }
    }

    public void GetListInfoPvpEntry()
    {
        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        this.Invoke("LoadDataFail", 30);

        listInfoPvp.Clear();

        DatabaseReference mDatabaseRef = FirebaseDatabase.DefaultInstance.GetReference(strPvP);
        // Sorts ascending by rankPoint, so LimitToLast keeps the highest 100. ValueChanged fires
        // once with the current data and again after each change.
        pvpQuery = mDatabaseRef.OrderByChild("rankPoint").LimitToLast(countPvpEntry);
        pvpQuery.ValueChanged += HandleValueChanged;
    }

    public void HandleValueChanged(object sender2, ValueChangedEventArgs e2)
    {
        if (e2.DatabaseError != null)
        {
            Debug.LogError(e2.DatabaseError.Message);
            return;
        }
        // The shared cache is rebuilt from every snapshot, so it mirrors the latest server data.
        Config.listInfoPvpServer.Clear();
        listInfoPvp.Clear();
        if (e2.Snapshot != null && e2.Snapshot.ChildrenCount > 0)
        {
            foreach (var childSnapshot in e2.Snapshot.Children)
            {
                string uid = (string)childSnapshot.Child("uid").Value;
                long rankPoint = (long)childSnapshot.Child("rankPoint").Value;
                string userJson = (string)childSnapshot.Child("userJson").Value;
                User user = JsonUtility.FromJson<User>(userJson);
                listInfoPvp.Add(new InfoPvpEntry(uid, rankPoint, user));
            }

        }

        isLoadData = true;

        // The cache takes only server entries, copied before the default bots are appended.
        Config.listInfoPvpServer.AddRange(listInfoPvp);
        listInfoPvp.AddRange(listDefaultInfoPvp);

        //Sorted listPvP
        listInfoPvp.Sort(delegate (InfoPvpEntry x, InfoPvpEntry y)
        {
            // Compares y with x so the sort runs in descending rankPoint order.
            return y.rankPoint.CompareTo(x.rankPoint);
        });
        Debug.Log("GetListInfoPvpEntryGetListInfoPvpEntryGetListInfoPvpEntryGetListInfoPvpEntry");
        InitListPvP(listInfoPvp);

        // Runs after rendering, on every snapshot, so a rise in rank point can grant a reward.
        CheckReward();
    }

    /// <summary>
    /// Builds the bot pool around the player's level. With a positive win bonus, the base is the
    /// player level plus the bonus capped at 10; otherwise it is the level minus 5, floored at 1.
    /// Every 6 bots share a level: at level 20 with a bonus of 3, the base is 23, bots 0 to 5 are
    /// level 23 and bots 30 to 35 are level 28.
    /// </summary>
    public void GetListInfoPvpEntryBOT()
    {
        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        this.Invoke("LoadDataFail", 30);

        listInfoPvpBOT.Clear();

        int botBaseLevel = Config.GetLevelPlayer();

        if (Config.GetPVP_Win_Add() > 0)
        {
            int pvpWinAdd = Config.GetPVP_Win_Add();

            if (pvpWinAdd > 10)
            {
                pvpWinAdd = 10;
            }
            botBaseLevel += pvpWinAdd;
        }
        else
        {
            botBaseLevel -= 5;
            if (botBaseLevel < 1)
            {
                botBaseLevel = 1;
            }
        }


        for (int i = 0; i < 36; i++)
        {
            int currLevel = botBaseLevel + i / 6;
            User botUser = Config.GetUserBotDataJson_PVP(i, currLevel);
            listInfoPvpBOT.Add(new InfoPvpEntry(string.Empty + i, botUser.rankpoint, botUser));
        }

        // Released here, but GetListInfoPvpEntry turns the lock back on when the cache is empty.
        lockScene.gameObject.SetActive(false);

        Debug.Log("GetListInfoPvpEntryBOTGetListInfoPvpEntryBOTGetListInfoPvpEntryBOTGetListInfoPvpEntryBOT");

        if (Config.listInfoPvpServer.Count > 0)
        {
            listInfoPvp.Clear();
            listInfoPvp.AddRange(Config.listInfoPvpServer);

            // Must run after the cache copy and before the defaults are appended and the list
            // sorted, so the player's row shows the local rank point. InfoPvpEntry is a class, so
            // this also changes the entry held in Config.listInfoPvpServer.
            UpdateCurrRankPoint();

            listInfoPvp.AddRange(listDefaultInfoPvp);

            //Sorted listPvP
            listInfoPvp.Sort(delegate (InfoPvpEntry x, InfoPvpEntry y)
            {
                return y.rankPoint.CompareTo(x.rankPoint);
            });
            Debug.Log("GetListInfoPvpEntryGetListInfoPvpEntryGetListInfoPvpEntryGetListInfoPvpEntry");
            InitListPvP(listInfoPvp);
        }
        else
        {
            GetListInfoPvpEntry();
        }
    }
    #endregion


    #region Handle UI And Controller

    /// <summary>
    /// Treats pvp_end_time as a duration added to the start time in Unix seconds. A start time of 0
    /// means the config is unknown, so it is fetched and the flag is set for SetInitTime.
    /// </summary>
    public void TouchFindMatch()
    {
        long dateTimeLong = (long)(DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;

        if (FirebaseRemoteConfig.Instance.pvp_start_time != 0 && dateTimeLong > FirebaseRemoteConfig.Instance.pvp_start_time + FirebaseRemoteConfig.Instance.pvp_end_time)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("PvPTimeExpired"));
            return;
        }


        if (FirebaseRemoteConfig.Instance.pvp_start_time == 0)
        {
            isReloadRemoteConfig = true;
            FirebaseRemoteConfig.Instance.FetchDataAsync();
        }
        else
        {
            FindMatch();
        }

    }

    /// <summary>
    /// Keeps the players within the rank-point window and chooses one at random. The opponent's
    /// main hero is the one with the highest combatPoint, and the choice is stored in Config for
    /// the battle scene.
    /// </summary>
    public void FindMatch()
    {
        lockSceneFindMatch.gameObject.SetActive(true);

        List<InfoPvpEntry> listMatch = new List<InfoPvpEntry>();

        User currUser = Config.GetUserDataJson();
        for (int i = 0; i < listInfoPvp.Count; i++)
        {
            if (CheckPvPbyRankPoint(Config.GetPlayerRankPoint(), listInfoPvp[i].rankPoint) == true)
            {
                listMatch.Add(listInfoPvp[i]);
            }
        }

        // With 3 real matches, all 36 bots are added, giving 39 candidates.
        if (listMatch.Count < 5)
        {
            listMatch.AddRange(listInfoPvpBOT);
        }

        // Only happens when no real player matches and the bot list is empty.
        if (listMatch.Count == 0)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("PvPNotMatch"));
            lockSceneFindMatch.gameObject.SetActive(false);
            return;
        }

        // The integer form of Range excludes the upper bound, so every index is valid.
        int matchIndex = UnityEngine.Random.Range(0, listMatch.Count);

        User user = listMatch[matchIndex].user;

        int indexMainHero = 0;
        int maxCombatPoint = 0;
        Hero[] listHeros = user.listHero.Heroes;
        // The strict comparison keeps the first of any equal heroes. If every hero has 0 combat
        // points, index 0 is chosen.
        for (int i = 0; i < listHeros.Length; i++)
        {
            if (listHeros[i].combatPoint > maxCombatPoint)
            {
                indexMainHero = i;
                maxCombatPoint = listHeros[i].combatPoint;
            }
        }

        Config.opponentHero = listHeros[indexMainHero];
        Config.opponentPvPEntry = listMatch[matchIndex];

        StartCoroutine(PvPLoadingGame());
    }

    /// <summary>
    /// Waits a random 1 to 4 seconds, then spends 5 energy, sets the PvP map and online mode, and
    /// loads the LoadingGame scene.
    /// </summary>
    public IEnumerator PvPLoadingGame()
    {
        float rdTimeDelay = UnityEngine.Random.Range(1f, 4);
        yield return new WaitForSeconds(rdTimeDelay);
        lockSceneFindMatch.gameObject.SetActive(false);

        EnergyCount.Instance.MinusEnergy(5);

        // go to next map
        Config.CURRENT_CHAPTER = 0;
        Config.CURRENT_LEVEL = 1002;
        Config.CURRENT_MAP = 1002;
        Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;

        Config.online = true;
        SceneManager.LoadScene("LoadingGame");
    }

    /// <summary>
    /// On a win streak the window is [p, p+win); on a loss streak it is (p−lose, p]; with neither
    /// it is (p−5, p+5]. For example, level 10 with a win bonus of 3 accepts levels 10 to 12.
    /// </summary>
    public bool CheckPvPbyLevel(long playerLevel, long botPvPLevel)
    {
        if (Config.GetPVP_Win_Add() > 0)
        {
            if (botPvPLevel < playerLevel + Config.GetPVP_Win_Add()
            && botPvPLevel >= playerLevel)
            {
                return true;
            }
        }
        else if (Config.GetPVP_Lose_Add() > 0)
        {
            if (botPvPLevel > playerLevel - Config.GetPVP_Lose_Add()
            && botPvPLevel <= playerLevel)
            {
                return true;
            }
        }
        else if (Config.GetPVP_Lose_Add() == 0
            && botPvPLevel > playerLevel - 5
            && botPvPLevel <= playerLevel + 5)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With a win bonus w, the window is [cur+15w, cur+50w]; for cur 4000 and w 2 that is 4030 to
    /// 4100. Otherwise it is (cur−20L, cur]. When L is 0 that window is empty, so only bots are
    /// offered.
    /// </summary>
    public bool CheckPvPbyRankPoint(long currPlayerRankPoint, long heroPvPRankPoint)
    {
        if (Config.GetPVP_Win_Add() > 0)
        {
            if (heroPvPRankPoint >= Config.GetPVP_Win_Add() * 15 + currPlayerRankPoint
                && heroPvPRankPoint <= Config.GetPVP_Win_Add() * 50 + currPlayerRankPoint)
            {
                return true;
            }
        }
        else if (heroPvPRankPoint > currPlayerRankPoint - (Config.GetPVP_Lose_Add()) * 20
            && heroPvPRankPoint <= currPlayerRankPoint)
        {
            return true;
        }

        return false;
    }

    public void TouchShowPopupReward()
    {
        pvPPopupReward.gameObject.SetActive(true);

    }

    public void TouchClose()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Fills both player panels. The rank label stays blank until InitListPvP finds the player in
    /// the list.
    /// </summary>
    public void InitInfoMyUser()
    {
        txtIndexRank.text = string.Empty;
        txtLevel.text = string.Empty + Config.GetLevelPlayer();
        txtName.text = string.Empty + Config.GetPlayerName();
        txtRankPoint.text = string.Empty + Config.GetPlayerRankPoint() + "/" + Config.GetPvPRankPointNextReward();

        txtLevel2.text = "Lv." + Config.GetLevelPlayer();
        txtName2.text = string.Empty + Config.GetPlayerName();
        txtRankPoint2.text = string.Empty + Config.GetPlayerRankPoint();

        Sprite avatar = Resources.Load<Sprite>("avatar/head_" + Config.CURRENT_HERO);
        if (avatar != null)
        {
            imgAvatar.overrideSprite = avatar;
        }

        avatar = Resources.Load<Sprite>("avatar/hp_" + Config.CURRENT_HERO);
        if (avatar != null)
        {
            imgAvatar2.overrideSprite = avatar;
        }


    }

    /// <summary>
    /// Counts the next reward from 1: rewards 1 to 3 show the first sprite, 4 to 6 the second, and
    /// 7 or more the third.
    /// </summary>
    public void InitInfoNextReward()
    {
        int nextReward = Config.GetPvPReward() + 1;
        if (nextReward < 4)
        {
            imgNextReward.sprite = imgReward_1;
        }
        else if (nextReward < 7)
        {
            imgNextReward.sprite = imgRewad_2;
        }
        else
        {
            imgNextReward.sprite = imgReward_3;
        }

        imgNextReward.SetNativeSize();

        // Repeats the rank-point text so it updates after ReceiveReward.
        txtRankPoint.text = string.Empty + Config.GetPlayerRankPoint() + "/" + Config.GetPvPRankPointNextReward();
    }


    /// <summary>
    /// Shows at most 20 rows and returns the scroll view to the top. Entries without a user are
    /// skipped but keep their 1-based position. The player's rank is searched for across the whole
    /// list, so it can be above 20.
    /// </summary>
    public void InitListPvP(List<InfoPvpEntry> listPvPs)
    {
        Debug.Log("InitListPvPInitListPvPInitListPvPInitListPvP");

        int countPvP = 20;

        if (listPvPs.Count < 20)
        {
            countPvP = listPvPs.Count;
        }

        scrollView.verticalNormalizedPosition = 1f;

        foreach (Transform itemPvP in listPvPScrollViewPos)
        {
            Destroy(itemPvP.gameObject);
        }

        for (int i = 0; i < countPvP; i++)
        {
            if (listPvPs[i].user != null)
            {
                MMItemRank mmItemPvP = Instantiate(itemPvPPrefab);
                // Changing the parent keeps the world position, so the local position and scale
                // are reset afterwards.
                mmItemPvP.transform.parent = listPvPScrollViewPos;
                mmItemPvP.transform.localPosition = Vector3.zero;
                mmItemPvP.transform.localScale = Vector3.one;
                mmItemPvP.gameObject.SetActive(true);

                mmItemPvP.SetInfoRankPvP(i + 1, listPvPs[i]);
            }

        }

        int currUserIndex = -1;
        for (int i = 0; i < listPvPs.Count; i++)
        {
            if (SystemInfo.deviceUniqueIdentifier.Equals(listPvPs[i].uid))
            {
                currUserIndex = i;
                break;
            }
        }

        if (currUserIndex == -1)
        {
            txtIndexRank.text = "---";
        }
        else
        {
            txtIndexRank.text = string.Empty + (currUserIndex + 1);
        }

        lockScene.gameObject.SetActive(false);
        this.CancelInvoke("LoadDataFail");

    }

    //time pvp
    public void SetInitTime()
    {
        // Compares the remote start time with the start time stored locally. A value of 0, or one
        // older than the stored time, means no active season. An equal value continues the stored
        // season. A newer value resets the stats and stores the new start. For example, a start of
        // 1000, an end of 500 and now at 1200 leave a countdown of 300.
        if (FirebaseRemoteConfig.Instance.pvp_start_time == 0)
        {
            EndTimePvP();
        }
        else if (FirebaseRemoteConfig.Instance.pvp_start_time < Config.Get_PvPUnitTime())
        {
            EndTimePvP();
        }
        else if (FirebaseRemoteConfig.Instance.pvp_start_time == Config.Get_PvPUnitTime())
        {
            Config.Set_PvPUnitTime(FirebaseRemoteConfig.Instance.pvp_start_time);
            long dateTimeLong = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

            if (dateTimeLong < FirebaseRemoteConfig.Instance.pvp_start_time + FirebaseRemoteConfig.Instance.pvp_end_time)
            {
                timeCountDown = (FirebaseRemoteConfig.Instance.pvp_start_time + FirebaseRemoteConfig.Instance.pvp_end_time) - dateTimeLong;
                if(isReloadRemoteConfig == true)
                {
                    isReloadRemoteConfig = false;
                    TouchFindMatch();
                    return;
                }
            }
            else
            {
                EndTimePvP();
            }
        }
        else if (FirebaseRemoteConfig.Instance.pvp_start_time > Config.Get_PvPUnitTime())
        {
            // The reset runs before the new start is stored, so it happens once per season.
            ResetPvP();
            Config.Set_PvPUnitTime(FirebaseRemoteConfig.Instance.pvp_start_time);


            long dateTimeLong = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

            if (dateTimeLong < FirebaseRemoteConfig.Instance.pvp_start_time + FirebaseRemoteConfig.Instance.pvp_end_time)
            {
                timeCountDown = (FirebaseRemoteConfig.Instance.pvp_start_time + FirebaseRemoteConfig.Instance.pvp_end_time) - dateTimeLong;
                if (isReloadRemoteConfig == true)
                {
                    isReloadRemoteConfig = false;
                    TouchFindMatch();
                    return;
                }

            }
            else
            {
                EndTimePvP();
            }
        }

        // Reached with the flag still set only when no countdown started, so the retry becomes an
        // expired message.
        if(isReloadRemoteConfig == true)
        {
            isReloadRemoteConfig = false;
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("PvPTimeExpired"));
            return;
        }

    }

    public void EndTimePvP()
    {
        txtTimeEnd.text = "--------";
    }

    public void ResetPvP()
    {
        // A new season starts everyone at 4000 points with cleared win and loss streaks.
        Config.SetPlayerRankPoint(4000);
        Config.SetPVPWinCount(0);
        Config.SetPVPLoseCount(0);

        Config.SetPVP_Win_Add(0);
        Config.SetPVP_Lose_Add(0);
        Debug.Log("Config.GetPlayerRankPoint():" + Config.GetPlayerRankPoint());
    }

    /// <summary>
    /// For 93784 seconds: d is 1, 7384 seconds remain, h is 2, m holds the 184 seconds left after
    /// the hours, and the text reads "01:02:03:04".
    /// </summary>
    public void ShowTimePvP(double timePvPEnd)
    {
        int d = (int)(timePvPEnd / (3600 * 24));
        float secondsAfterDays = (float)(timePvPEnd - d * 3600 * 24f);
        int h = Mathf.FloorToInt(secondsAfterDays / 3600);
        int m = Mathf.FloorToInt(secondsAfterDays - h * 3600);
        txtTimeEnd.text = d.ToString("00") + ":" + h.ToString("00") + ":" + (m / 60).ToString("00") + ":" + (m % 60).ToString("00");
    }


    #endregion

    #region Reward
    /// <summary>
    /// A next-reward value of −1 means there is none. Each call grants at most one reward.
    /// </summary>
    public void CheckReward()
    {
        if (Config.GetPvPRankPointNextReward() != -1 && Config.GetPlayerRankPoint() >= Config.GetPvPRankPointNextReward())
        {
            ReceiveReward();
        }
    }

    public void ReceiveReward()
    {
        // The count is raised first, so the chest follows the new count: 1 or 2 gives orange, 3 to
        // 5 purple, and 6 or more gold.
        Config.SetPvPReward(Config.GetPvPReward() + 1);
        if (Config.GetPvPReward() < 3)
        {
            Config.OpenOrangeChest();
        }
        else
        {
            if (Config.GetPvPReward() < 6)
            {
                Config.OpenPurpleChest();
            }
            else
            {
                Config.OpenGoldChest();
            }
        }

        InitInfoNextReward();
    }
    #endregion

    void OnDisable()
    {
        // Only the handler on the latest pvpQuery is removed.
        if (pvpQuery != null)
            pvpQuery.ValueChanged -= HandleValueChanged;

        foreach (Transform itemPvP in listPvPScrollViewPos)
        {
            Destroy(itemPvP.gameObject);
        }
    }

    #region Test
    public void TouchInitBot()
    {
        StartCoroutine(SubmitBot());
    }

    /// <summary>
    /// Writes 1000 bots to the PvPBot node, 3 seconds apart, with rankPoint set to i/6. It reuses
    /// the infoPvpEntry field that the transaction reads.
    /// </summary>
    public IEnumerator SubmitBot()
    {
        for (int i = 0; i < 1000; i++)
        {
            var reference = FirebaseDatabase.DefaultInstance.GetReference(strPvPBot);

            User user = Config.GetUserBotDataJson(i);

            int levelHero = i / 6;
            infoPvpEntry = new InfoPvpEntry(SystemInfo.deviceUniqueIdentifier + i, levelHero, user);

            yield return new WaitForSeconds(3f);
            reference.RunTransaction(AddUserRankTransaction).ContinueWith(task =>
            {
                if (task.Exception != null)
                {
                    Debug.LogError(task.Exception.ToString());
                }
            });
        }

        yield return new WaitForSeconds(1f);
    }


    public void InitListDefaultInfoPvP()
    {
        listDefaultInfoPvp.Clear();
        // Bot uids are "0" to "9" and cannot equal a device id of another form.
        for (int i = 0; i < 10; i++)
        {
            User user = Config.GetUserBotDataJson(i);
            listDefaultInfoPvp.Add(new InfoPvpEntry(string.Empty + i, user.rankpoint, user));
        }
    }

    //check in list if exit then update: rankPoint
    public void UpdateCurrRankPoint()
    {
        // Updates every entry whose uid matches this device.
        for (int i = 0; i < listInfoPvp.Count; i++)
        {
            if (listInfoPvp[i].uid.Equals(SystemInfo.deviceUniqueIdentifier) == true)
            {
                listInfoPvp[i].rankPoint = Config.GetPlayerRankPoint();
            }
        }
    }

    #endregion
}

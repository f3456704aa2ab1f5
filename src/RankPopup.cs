/*
 * Shows leaderboards in a popup with three tabs (PvP rank points, combat points and player level),
 * each read from Firebase Realtime Database. On Start it adds or updates this device's entry in
 * the LeaderBoard list through a transaction, then opens the PvP tab. Each tab method clears the
 * rows, removes every ValueChanged handler, shows a lock overlay, arms a ten-second LoadDataFail
 * timeout and subscribes to a query for the top 50. The matching handler builds, sorts and shows
 * the list, then hides the overlay and cancels the timeout. OnDisable and OnEnable drop and
 * restore the shown tab's handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text;

public class RankPopup : MonoBehaviour
{

    /// <summary>
    /// Database path of the shared list that AddScoreTransaction writes and that the combat point
    /// and level tabs query.
    /// </summary>
    const string strLeaderBoard = "LeaderBoard";
    /// <summary>
    /// Tab codes stored in RANK_INDEX; InitInfoMyRank_First and OnEnable branch on them.
    /// </summary>
    private const int RANK_PVP = 0;
    private const int RANK_COMBATPOINT = 1;
    private const int RANK_LEVEL = 2;
    /// <summary>
    /// Each Touch method sets this before calling InitInfoMyRank_First, so the footer shows the
    /// right kind of points. As a public serialized field, its starting value can come from the
    /// Inspector.
    /// </summary>
    public int RANK_INDEX;


    List<LeaderBoardEntry> leaderBoards_CombatPOint = new List<LeaderBoardEntry>();
    List<LeaderBoardEntry> leaderBoards_Level = new List<LeaderBoardEntry>();

    /// <summary>
    /// This device's own entry, built in Start just before the transaction so AddScoreTransaction
    /// can read it.
    /// </summary>
    LeaderBoardEntry entryLeaderBoard;
    /// <summary>
    /// Set to true by a handler that gets a snapshot without a database error; LoadDataFail reports
    /// a lost connection only while this is still false.
    /// </summary>
    bool isLoadData;

    public MMItemRank itemRankPrefab;
    public MMItemRank itemRankPVPPrefab;
    public UnityEngine.UI.ScrollRect scrollView;
    public Transform listRankScrollViewPos;
    public GameObject lockScene;

    private const string strPvP = "PvP";
    /// <summary>
    /// The queries are kept so that UnsubriceHandle and OnEnable can remove or re-add the same
    /// handlers.
    /// </summary>
    Query rankPointQuery;
    Query combatPointQuery;
    Query levelQuery;


    // Start is called before the first frame update
    void Start()
    {
        // The bot entries are built first so they are ready to merge into the PvP list when its
        // handler first runs.
        InitListDefaultInfoPvP();
        InitInfoMyRank_First();
        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        // If no data arrives within ten seconds, LoadDataFail hides the overlay and shows a
        // no-connection message; a successful handler cancels this.
        this.Invoke("LoadDataFail", 10f);
        DatabaseReference leaderBoardRef = FirebaseDatabase.DefaultInstance.GetReference(strLeaderBoard);
        // The device's unique identifier is the uid, so the transaction finds and updates this
        // device's existing entry instead of adding another.
        entryLeaderBoard = new LeaderBoardEntry(SystemInfo.deviceUniqueIdentifier, Config.GetAllCombatPoint(), Config.GetPlayerName(), Config.CURRENT_HERO, Config.GetLevelPlayer());

        // ContinueWith runs on a thread-pool thread, so the PvP tab is opened through
        // ThreadControl.QueueOnMainThread. If the transaction fails, nothing is opened here and
        // the timeout armed above clears the overlay.
        leaderBoardRef.RunTransaction(AddScoreTransaction)
       .ContinueWith(task =>
       {
           if (task.Exception != null)
           {
               Debug.LogError(task.Exception.ToString());
           }
           else if (task.IsCompleted)
           {
               Debug.Log("Transaction complete.");
               ThreadControl.QueueOnMainThread(() =>
               {
                   TouchRankPVP();
               });
           }
       });

    }

    /// <summary>
    /// Firebase passes in the current list and may call this again if another client writes first,
    /// so the result is rebuilt from mutableData each time. A missing or non-list value starts an
    /// empty list. A map whose uid matches this device has all five fields overwritten; otherwise a
    /// new map is appended. For example, 3 entries without this uid become 4.
    /// </summary>
    TransactionResult AddScoreTransaction(MutableData mutableData)
    {
        List<object> leaders = mutableData.Value as List<object>;

        if (leaders == null)
        {
            leaders = new List<object>();
        }

        bool isContainUserUid = false;
        foreach (var leader in leaders)
        {
            // Elements that are not key/value maps are skipped.
            if (!(leader is Dictionary<string, object>))
                continue;

            // Each map must hold combatPoint as a long and uid as a string; a missing key or a
            // different type throws here.
            long combatPoint = (long)((Dictionary<string, object>)leader)["combatPoint"];
            string uid = (string)((Dictionary<string, object>)leader)["uid"];

            if (uid.Equals(entryLeaderBoard.uid))
            {
                isContainUserUid = true;
                ((Dictionary<string, object>)leader)["uid"] = entryLeaderBoard.uid;
                ((Dictionary<string, object>)leader)["combatPoint"] = entryLeaderBoard.combatPoint;
                ((Dictionary<string, object>)leader)["name"] = entryLeaderBoard.name;
                ((Dictionary<string, object>)leader)["currHeroID"] = entryLeaderBoard.currHeroID;
                ((Dictionary<string, object>)leader)["uLevel"] = entryLeaderBoard.uLevel;

                // Returning on the first match leaves later elements untouched.
                mutableData.Value = leaders;
                return TransactionResult.Success(mutableData);
            }
        }

        Dictionary<string, object> newEntry = new Dictionary<string, object>();
        newEntry["uid"] = entryLeaderBoard.uid;
        newEntry["combatPoint"] = entryLeaderBoard.combatPoint;
        newEntry["name"] = entryLeaderBoard.name;
        newEntry["currHeroID"] = entryLeaderBoard.currHeroID;
        newEntry["uLevel"] = entryLeaderBoard.uLevel;

        leaders.Add(newEntry);

        mutableData.Value = leaders;
        return TransactionResult.Success(mutableData);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TouchRank()
    {
        // Starts the HTTP coroutine; its response is only logged and nothing in the popup changes.
        StartCoroutine(RequestRank_MyRank());
    }

    /// <summary>
    /// Posts a raw JSON body to the server's getTop endpoint and logs either the response text or
    /// the error. The UploadHandlerRaw assigned next replaces the form body given to Post, and the
    /// header marks the body as JSON.
    /// </summary>
    public IEnumerator RequestRank_Top()
    {
        var json = "{ \"top\": 10}";
        var www = UnityWebRequest.Post(Config.SERVER + "/api/v1/getTop", "POST");
        byte[] jsonToSend = new UTF8Encoding().GetBytes(json);
        www.uploadHandler = new UploadHandlerRaw(jsonToSend);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
            Debug.Log("Form upload complete!");
        }
    }

    /// <summary>
    /// Same request as RequestRank_Top, to the same endpoint, with a username field in the body.
    /// </summary>
    public IEnumerator RequestRank_MyRank()
    {
        var json = "{ \"username\": \"testuser\"}";
        var www = UnityWebRequest.Post(Config.SERVER + "/api/v1/getTop", "POST");
        byte[] jsonToSend = new UTF8Encoding().GetBytes(json);
        www.uploadHandler = new UploadHandlerRaw(jsonToSend);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
            Debug.Log("Form upload complete!");
        }
    }

    /// <summary>
    /// Same request again, sending a username and a score; the response is only logged.
    /// </summary>
    public IEnumerator RequestRank_AddScore()
    {
        var json = "{ \"username\": \"testuser\",\"score\":100}";
        var www = UnityWebRequest.Post(Config.SERVER + "/api/v1/getTop", "POST");
        byte[] jsonToSend = new UTF8Encoding().GetBytes(json);
        www.uploadHandler = new UploadHandlerRaw(jsonToSend);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
            Debug.Log("Form upload complete!");
        }
    }

    /// <summary>
    /// Switches to the combat point tab. Handlers are removed before the new query subscribes, so a
    /// late callback from an earlier tab cannot refill the rows.
    /// </summary>
    public void TouchLeaderBoardCombatPoint()
    {
        Debug.Log("TouchLeaderBoardCombatPointTouchLeaderBoardCombatPointTouchLeaderBoardCombatPoint");
        foreach (Transform child in listRankScrollViewPos)
        {
            Destroy(child.gameObject);
        }
        UnsubriceHandle();
        RANK_INDEX = RANK_COMBATPOINT;
        InitInfoMyRank_First();
        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        this.Invoke("LoadDataFail", 10f);
        leaderBoards_CombatPOint.Clear();
        DatabaseReference leaderBoardRef = FirebaseDatabase.DefaultInstance.GetReference(strLeaderBoard);
        // LimitToLast(50) on an OrderByChild query gives the 50 highest combatPoint entries in
        // ascending order, which is why the handler sorts them again in descending order.
        combatPointQuery = leaderBoardRef.OrderByChild("combatPoint").LimitToLast(50);
        combatPointQuery.ValueChanged += HandleLeaderBoardCombatPoint_ValueChanged;
    }

    /// <summary>
    /// Runs on the first snapshot and again on every later change while subscribed, so the list is
    /// cleared and rebuilt each time. A database error returns before isLoadData is set, which
    /// leaves the timeout to report the failure.
    /// </summary>
    public void HandleLeaderBoardCombatPoint_ValueChanged(object sender2, ValueChangedEventArgs e2)
    {
        if (e2.DatabaseError != null)
        {
            Debug.LogError(e2.DatabaseError.Message);
            return;
        }
        leaderBoards_CombatPOint.Clear();

        if (e2.Snapshot != null && e2.Snapshot.ChildrenCount > 0)
        {
            foreach (var childSnapshot in e2.Snapshot.Children)
            {
                // Each child must hold all five fields with these types; a missing field gives a
                // null Value, and unboxing null to long throws.
                string uidData = (string)childSnapshot.Child("uid").Value;
                long combatPoint = (long)childSnapshot.Child("combatPoint").Value;
                string name = (string)childSnapshot.Child("name").Value;
                long uLevel = (long)childSnapshot.Child("uLevel").Value;
                long currHeroID = (long)childSnapshot.Child("currHeroID").Value;

                leaderBoards_CombatPOint.Add(new LeaderBoardEntry(uidData, combatPoint, name, currHeroID, uLevel));
            }
        }

        isLoadData = true;

        // Sorts by combat points, highest first, with ties going to the higher level. For example,
        // (800, Lv.5) and (800, Lv.9) tie on points, so Lv.9 comes first.
        leaderBoards_CombatPOint.Sort(delegate (LeaderBoardEntry x, LeaderBoardEntry y)
        {
            if (x.combatPoint != y.combatPoint)
            {
                return y.combatPoint.CompareTo(x.combatPoint);
            }
            else
            {
                return y.uLevel.CompareTo(x.uLevel);
            }
        });

        Debug.Log("HandleLeaderBoardCombatPoint_ValueChangedHandleLeaderBoardCombatPoint_ValueChanged");
        // The rows and the footer rank both read the same sorted list, so the footer index matches
        // the row number.
        InitListRank(leaderBoards_CombatPOint);
        InitInfoMyRank(leaderBoards_CombatPOint);
        lockScene.gameObject.SetActive(false);
        this.CancelInvoke("LoadDataFail");

    }

    /// <summary>
    /// Same flow as the combat point tab, but the query is ordered by uLevel.
    /// </summary>
    public void TouchLeaderBoardLevel()
    {
        Debug.Log("TouchLeaderBoardLevelTouchLeaderBoardLevelTouchLeaderBoardLevel");
        foreach (Transform child in listRankScrollViewPos)
        {
            Destroy(child.gameObject);
        }
        UnsubriceHandle();

        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        this.Invoke("LoadDataFail", 10f);
        RANK_INDEX = RANK_LEVEL;
        InitInfoMyRank_First();
        leaderBoards_Level.Clear();
        DatabaseReference leaderBoardRef = FirebaseDatabase.DefaultInstance.GetReference(strLeaderBoard);

        levelQuery = leaderBoardRef.OrderByChild("uLevel").LimitToLast(50);
        levelQuery.ValueChanged += HandleLeaderBoardLevel_ValueChanged;

    }

    /// <summary>
    /// Rebuilds the level list the same way as the combat point handler, logging each field as it
    /// is read.
    /// </summary>
    public void HandleLeaderBoardLevel_ValueChanged(object sender2, ValueChangedEventArgs e2)
    {
        if (e2.DatabaseError != null)
        {
            Debug.LogError(e2.DatabaseError.Message);
            return;
        }
        leaderBoards_Level.Clear();
        if (e2.Snapshot != null && e2.Snapshot.ChildrenCount > 0)
        {
            foreach (var childSnapshot in e2.Snapshot.Children)
            {
                string uidData = (string)childSnapshot.Child("uid").Value;
                Debug.Log("uid:" + uidData);
                long combatPoint = (long)childSnapshot.Child("combatPoint").Value;
                Debug.Log("combatPoint:" + combatPoint);
                string name = (string)childSnapshot.Child("name").Value;
                Debug.Log("name:" + name);
                long uLevel = (long)childSnapshot.Child("uLevel").Value;
                Debug.Log("uLevel:" + uLevel);
                long currHeroID = (long)childSnapshot.Child("currHeroID").Value;
                Debug.Log("currHeroID:" + currHeroID);

                leaderBoards_Level.Add(new LeaderBoardEntry(uidData, combatPoint, name, currHeroID, uLevel));
            }
        }

        isLoadData = true;

        // Sorts by level, highest first, with ties going to the higher combat points.
        leaderBoards_Level.Sort(delegate (LeaderBoardEntry x, LeaderBoardEntry y)
        {
            if (x.uLevel != y.uLevel)
            {
                return y.uLevel.CompareTo(x.uLevel);
            }
            else
            {
                return y.combatPoint.CompareTo(x.combatPoint);
            }
        });

        Debug.Log("HandleLeaderBoardLevel_ValueChangedHandleLeaderBoardLevel_ValueChanged");
        InitListRank(leaderBoards_Level);
        InitInfoMyRank(leaderBoards_Level);
        lockScene.gameObject.SetActive(false);
        this.CancelInvoke("LoadDataFail");
    }

    /// <summary>
    /// Holds the PvP rows from the database plus the bot rows from listDefaultInfoPvp, rebuilt on
    /// every snapshot.
    /// </summary>
    List<InfoPvpEntry> listInfoPvp = new List<InfoPvpEntry>();
    List<InfoPvpEntry> listDefaultInfoPvp = new List<InfoPvpEntry>();

    /// <summary>
    /// Switches to the PvP tab and queries the PvP path by rankPoint; Start also calls this once
    /// its transaction completes.
    /// </summary>
    public void TouchRankPVP()
    {
        Debug.Log("TouchRankPVPTouchRankPVPTouchRankPVPTouchRankPVPTouchRankPVP");

        foreach (Transform child in listRankScrollViewPos)
        {
            Destroy(child.gameObject);
        }
        UnsubriceHandle();
        isLoadData = false;
        lockScene.gameObject.SetActive(true);
        RANK_INDEX = RANK_PVP;
        InitInfoMyRank_First();

        this.Invoke("LoadDataFail", 10f);
        listInfoPvp.Clear();
        DatabaseReference myRef = FirebaseDatabase.DefaultInstance.GetReference(strPvP);

        rankPointQuery = myRef.OrderByChild("rankPoint").LimitToLast(50);
        rankPointQuery.ValueChanged += HandleRankPoint_ValueChanged;
    }

    /// <summary>
    /// Reads uid, rankPoint and a JSON string that JsonUtility turns into a User. It then appends
    /// the ten bot entries and sorts everything by rankPoint, highest first, so 50 players plus 10
    /// bots give 60 rows. Unlike the other tabs, the footer rank is set inside InitListRankPVP.
    /// </summary>
    public void HandleRankPoint_ValueChanged(object sender2, ValueChangedEventArgs e2)
    {
        if (e2.DatabaseError != null)
        {
            Debug.LogError(e2.DatabaseError.Message);
            return;
        }
        listInfoPvp.Clear();

        if (e2.Snapshot != null && e2.Snapshot.ChildrenCount > 0)
        {
            foreach (var childSnapshot in e2.Snapshot.Children)
            {
                string uidData = (string)childSnapshot.Child("uid").Value;
                long rankPoint = (long)childSnapshot.Child("rankPoint").Value;
                string userJson = (string)childSnapshot.Child("userJson").Value;
                User user = JsonUtility.FromJson<User>(userJson);

                listInfoPvp.Add(new InfoPvpEntry(uidData, rankPoint, user));
            }
        }

        isLoadData = true;

        // The bots are added after the Clear above, so each rebuild holds one copy of them.
        listInfoPvp.AddRange(listDefaultInfoPvp);

        listInfoPvp.Sort(delegate (InfoPvpEntry x, InfoPvpEntry y)
        {
            return y.rankPoint.CompareTo(x.rankPoint);

        });
        lockScene.gameObject.SetActive(false);
        this.CancelInvoke("LoadDataFail");

        InitListRankPVP(listInfoPvp);
    }

    /// <summary>
    /// Scrolls to the top and replaces all rows with one item per entry, numbered from 1. It then
    /// looks for this device's uid to fill the footer rank, and shows --- if the uid is absent.
    /// </summary>
    public void InitListRankPVP(List<InfoPvpEntry> listPvPs)
    {
        Debug.Log("InitListRankPVPInitListRankPVPInitListRankPVPInitListRankPVPInitListRankPVPInitListRankPVP");

        scrollView.verticalNormalizedPosition = 1;

        foreach (Transform child in listRankScrollViewPos)
        {
            Destroy(child.gameObject);
        }
        MMItemRank itemRank;
        for (int i = 0; i < listPvPs.Count; i++)
        {
            itemRank = Instantiate(itemRankPrefab);
            // Setting parent keeps the world transform, so local position and scale are reset to
            // fit the row into the layout at its prefab size.
            itemRank.transform.parent = listRankScrollViewPos;
            itemRank.transform.localPosition = Vector3.zero;
            itemRank.transform.localScale = Vector3.one;
            itemRank.gameObject.SetActive(true);
            itemRank.SetInfoRankPvP(i + 1, listPvPs[i]);
        }

        // -1 means not found; a match stores the rank counted from 1.
        int indexMyRank = -1;

        for (int i = 0; i < listPvPs.Count; i++)
        {
            if (SystemInfo.deviceUniqueIdentifier.Equals(listPvPs[i].uid))
            {
                indexMyRank = i + 1;
                break;
            }
        }

        if (indexMyRank != -1)
        {
            myRank_txtIndex.text = "" + indexMyRank;
        }
        else
        {
            myRank_txtIndex.text = "---";
        }
    }

    /// <summary>
    /// Builds rows the same way as InitListRankPVP but through SetInfoRank; the footer rank is left
    /// to InitInfoMyRank.
    /// </summary>
    public void InitListRank(List<LeaderBoardEntry> listLeadBoards)
    {
        Debug.Log("InitListRankInitListRankInitListRankInitListRankInitListRankInitListRankInitListRankInitListRank");
        scrollView.verticalNormalizedPosition = 1;

        foreach (Transform child in listRankScrollViewPos)
        {
            Destroy(child.gameObject);
        }
        MMItemRank itemRank;
        for (int i = 0; i < listLeadBoards.Count; i++)
        {
            itemRank = Instantiate(itemRankPrefab);
            itemRank.transform.parent = listRankScrollViewPos;
            itemRank.transform.localPosition = Vector3.zero;
            itemRank.transform.localScale = Vector3.one;
            itemRank.gameObject.SetActive(true);
            itemRank.SetInfoRank(i + 1, listLeadBoards[i]);
        }
    }

    public UnityEngine.UI.Text txtCombatPoint;
    public UnityEngine.UI.Text txtLevel;
    /// <summary>
    /// Resets both tab labels to the inactive colour, then turns the chosen one yellow: 0
    /// highlights combat points and any other value highlights level.
    /// </summary>
    public void SetTextTab(int indexTab)
    {
        txtCombatPoint.color = new Color(206f / 255f, 206f / 255f, 206 / 255f, 1f);
        txtLevel.color = new Color(206f / 255f, 206f / 255f, 206 / 255f, 1f);

        if (indexTab == 0)
        {
            txtCombatPoint.color = new Color(1f, 1f, 0f, 1f);
        }
        else
        {
            txtLevel.color = new Color(1f, 1f, 0f, 1f);
        }
    }

    /// <summary>
    /// Only hides the popup; OnDisable then removes the query handlers.
    /// </summary>
    public void TouchClose()
    {
        this.gameObject.SetActive(false);
    }

    public UnityEngine.UI.Image myRank_imgAvatar;
    public UnityEngine.UI.Text myRank_txtIndex;
    public UnityEngine.UI.Text myRank_txtLevel;
    public UnityEngine.UI.Text myRank_txtName;
    public UnityEngine.UI.Text myRank_txtCombatPoint;
    public UnityEngine.UI.Image myRank_Icon;
    public Sprite iconRankPvP;
    public Sprite iconRankNormal;
    /// <summary>
    /// Finds this device in the sorted list and shows its rank counted from 1, or --- when it is
    /// outside the fetched top 50.
    /// </summary>
    public void InitInfoMyRank(List<LeaderBoardEntry> listLeadBoards)
    {
        int indexMyRank = -1;

        for (int i = 0; i < listLeadBoards.Count; i++)
        {
            if (SystemInfo.deviceUniqueIdentifier.Equals(listLeadBoards[i].uid))
            {
                indexMyRank = i + 1;
                break;
            }
        }

        if (indexMyRank != -1)
        {
            myRank_txtIndex.text = "" + indexMyRank;
        }
        else
        {
            myRank_txtIndex.text = "---";
        }

    }

    /// <summary>
    /// Fills the footer from local Config data before any query returns: level, name, and the
    /// current hero's avatar from Resources (left unchanged if not found). It also shows either PvP
    /// rank points or total combat points, depending on RANK_INDEX.
    /// </summary>
    public void InitInfoMyRank_First()
    {
        myRank_txtLevel.text = "Lv." + Config.GetLevelPlayer();
        myRank_txtName.text = "" + Config.GetPlayerName();

        Sprite spriteAvatar = Resources.Load<Sprite>("avatar/hp_" + Config.CURRENT_HERO);
        if (spriteAvatar != null)
        {
            myRank_imgAvatar.overrideSprite = spriteAvatar;
        }
        if (RANK_INDEX == RANK_PVP)
        {
            myRank_txtCombatPoint.text = "" + Config.GetPlayerRankPoint();

            myRank_Icon.sprite = iconRankPvP;
        }
        else
        {
            myRank_txtCombatPoint.text = "" + Config.GetAllCombatPoint();
            myRank_Icon.sprite = iconRankNormal;
        }

    }

    /// <summary>
    /// Called through Invoke ten seconds after a tab opens; it does nothing if data has arrived in
    /// the meantime.
    /// </summary>
    public void LoadDataFail()
    {
        if (!isLoadData)
        {
            lockScene.gameObject.SetActive(false);
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NoConnect"));
        }

    }

    /// <summary>
    /// Builds ten bot entries from Config, using the loop index as the uid and each bot's own
    /// rankpoint.
    /// </summary>
    public void InitListDefaultInfoPvP()
    {
        listDefaultInfoPvp.Clear();

        for (int i = 0; i < 10; i++)
        {
            User u = Config.GetUserBotDataJson(i);
            listDefaultInfoPvp.Add(new InfoPvpEntry("" + i, u.rankpoint, u));
        }

    }

    /// <summary>
    /// Removes all three handlers whichever tab is open, skipping any query that is still null.
    /// </summary>
    public void UnsubriceHandle()
    {
        if (rankPointQuery != null)
            rankPointQuery.ValueChanged -= HandleRankPoint_ValueChanged;

        if (levelQuery != null)
            levelQuery.ValueChanged -= HandleLeaderBoardLevel_ValueChanged;

        if (combatPointQuery != null)
            combatPointQuery.ValueChanged -= HandleLeaderBoardCombatPoint_ValueChanged;
    }

    /// <summary>
    /// On the first enable, before Start runs, every query is still null, so nothing is subscribed
    /// here.
    /// </summary>
    private void OnEnable()
    {
        // Reopened: the shown tab's query, whose handler OnDisable removed, is listened to again.
        if (RANK_INDEX == RANK_PVP && rankPointQuery != null)
            rankPointQuery.ValueChanged += HandleRankPoint_ValueChanged;
        else if (RANK_INDEX == RANK_COMBATPOINT && combatPointQuery != null)
            combatPointQuery.ValueChanged += HandleLeaderBoardCombatPoint_ValueChanged;
        else if (RANK_INDEX == RANK_LEVEL && levelQuery != null)
            levelQuery.ValueChanged += HandleLeaderBoardLevel_ValueChanged;
    }

    /// <summary>
    /// Stops all snapshot callbacks while the popup is hidden.
    /// </summary>
    private void OnDisable()
    {
        UnsubriceHandle();
    }

}

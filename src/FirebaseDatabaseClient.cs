/*
 * Writes analytics events and a leaderboard to the Firebase Realtime Database. Start checks and
 * fixes dependencies, then sets the editor database URL. Events are serialized with JsonUtility
 * and pushed as new children under "EventAnalytics". SubmitScore stores the pending entry in a
 * field and then runs a transaction that upserts it by device id into the list under
 * "LeaderBoard". GetLeaderBoard subscribes to the top 50 entries by combatPoint and refills the
 * returned list each time data arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using UnityEngine;

public class FirebaseDatabaseClient : MonoBehaviour {

    private const int kMaxLogSize = 16382;
    DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    static FirebaseDatabaseClient instance = null;
    /// <summary>
    /// Separator used by megerObjectC1 between joined values.
    /// </summary>
    private char ch1 = '-';
    private ItemEventAnalytic itemEventAnalytic;
    private const string strParent="EventAnalytics";
    private const string strLeaderBoard = "LeaderBoard";

    /// <summary>
    /// Entry being submitted; SubmitScore sets it before starting the transaction, and
    /// AddScoreTransaction reads it.
    /// </summary>
    private LeaderBoardEntry entryLeaderBoard;
    public static FirebaseDatabaseClient Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    void Awake()
    {
        // Keeps the first instance, and DontDestroyOnLoad lets it survive scene changes.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {
        // InitializeFirebase runs only when the async check reports Available; any other status is
        // logged and the database URL stays unset.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });

    }
	
	// Update is called once per frame
	void Update () {
		
	}


    protected virtual void InitializeFirebase()
    {
        FirebaseApp app = Firebase.FirebaseApp.DefaultInstance;

        // Set this before calling into the realtime database.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(app, "https://game-database.example/");

        // A URL from the app options replaces the fixed one, so the fixed URL only applies when
        // the options have none.
        if (app.Options.DatabaseUrl != null)
            FirebaseEditorExtensions.SetEditorDatabaseUrl(app, app.Options.DatabaseUrl);
    }
    public void clickAddEventAnalytic(string nameEvent, string data)
    {
        itemEventAnalytic = new ItemEventAnalytic();
        itemEventAnalytic.setInfo(SystemInfo.deviceUniqueIdentifier, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), nameEvent, data);
        // Push() creates a new unique child each time, so repeated calls never overwrite earlier
        // events; the timestamp is in UTC Unix seconds.
        FirebaseDatabase.DefaultInstance.GetReference(strParent).Push().SetRawJsonValueAsync(JsonUtility.ToJson(itemEventAnalytic));
    }

    /// <summary>
    /// Joins the values with '-', for example ("lv", 3, 7) becomes "lv-3-7"; an empty array gives
    /// an empty string.
    /// </summary>
    private string megerObjectC1( params object[] arrO){
        StringBuilder builder=new StringBuilder();
        for (int i = 0; i < arrO.Length; i++) {
            if (i != 0)
                builder.Append(ch1);
            builder.Append(arrO[i]);
        }
        return builder.ToString();
    }
    public void clickAddEventAnalytic(string nameEvent,params object[] arr)
    {
        clickAddEventAnalytic(nameEvent,megerObjectC1(arr));
    }


    public void SubmitScore(long _score)
    {
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference(strLeaderBoard);
        // Name, hero id and level are fixed here; only the score varies per call.
        entryLeaderBoard = new LeaderBoardEntry (SystemInfo.deviceUniqueIdentifier,_score,"AAAAA",1,1);
        reference.RunTransaction(AddScoreTransaction)
            .ContinueWith(task => {
                if (task.Exception != null)
                {
                    Debug.LogError(task.Exception.ToString());
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("Transaction complete.");
                }
            });
    }

    /// <summary>
    /// Upserts by uid: a matching entry has its fields overwritten in place; otherwise a new map is
    /// appended. A missing or non-list value starts from an empty list. Children that are not
    /// dictionaries are skipped.
    /// </summary>
    TransactionResult AddScoreTransaction(MutableData mutableData)
    {
        List<object> leaders = mutableData.Value as List<object>;

        if (leaders == null)
        {
            leaders = new List<object>();
        }
        else if (mutableData.ChildrenCount > 0)
        {
            foreach (var child in leaders)
            {
                if (!(child is Dictionary<string, object>))
                    continue;
                long score = (long)((Dictionary<string, object>)child)["combatPoint"];
                string userDeviceId = (string)((Dictionary<string, object>)child)["uid"];
                // Returns on the first uid match, so only one entry per device is updated.
                if (userDeviceId.Equals(entryLeaderBoard.uid))
                {
                    ((Dictionary<string, object>)child)["uid"] = entryLeaderBoard.uid;
                    ((Dictionary<string, object>)child)["combatPoint"] = entryLeaderBoard.combatPoint;
                    ((Dictionary<string, object>)child)["name"] = entryLeaderBoard.name;
                    ((Dictionary<string, object>)child)["currHeroID"] = entryLeaderBoard.currHeroID;
                    ((Dictionary<string, object>)child)["uLevel"] = entryLeaderBoard.uLevel;

                    mutableData.Value = leaders;
                    return TransactionResult.Success(mutableData);
                }
            }
        }

        Dictionary<string, object> newScoreMap = new Dictionary<string, object>();
        newScoreMap["uid"] = entryLeaderBoard.uid;
        newScoreMap["combatPoint"] = entryLeaderBoard.combatPoint;
        newScoreMap["name"] = entryLeaderBoard.name;
        newScoreMap["currHeroID"] = entryLeaderBoard.currHeroID;
        newScoreMap["uLevel"] = entryLeaderBoard.uLevel;

        leaders.Add(newScoreMap);

        mutableData.Value = leaders;
        return TransactionResult.Success(mutableData);
    }

    /// <summary>
    /// Returns the list at once, while it is still empty. It is filled anew each time the
    /// ValueChanged handler runs, once the top 50 by combatPoint arrive.
    /// </summary>
    public List<LeaderBoardEntry> GetLeaderBoard()
    {
        List<LeaderBoardEntry> leaderBoards = new List<LeaderBoardEntry> ();
        leaderBoards.Clear();
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference(strLeaderBoard);

        // OrderByChild sorts ascending, so LimitToLast(50) yields the 50 highest scores in
        // ascending order. Every call adds another handler.
        reference
            .OrderByChild("combatPoint")
            .LimitToLast(50)
            .ValueChanged += (object sender2, ValueChangedEventArgs e2) =>
            {
                if (e2.DatabaseError != null)
                {
                    Debug.LogError(e2.DatabaseError.Message);
                    return;
                }
                // Clearing before refilling keeps each update a fresh snapshot rather than an
                // accumulation.
                leaderBoards.Clear();
                if (e2.Snapshot != null && e2.Snapshot.ChildrenCount > 0)
                {
                    foreach (DataSnapshot childSnapshot in e2.Snapshot.Children)
                    {
                            string uid = (string)childSnapshot.Child("uid").Value;
                            Debug.Log("uid:"+uid);

                            // The casts expect each field to exist with that type; a missing or
                            // differently typed field throws inside the handler.
                            long combatPoint = (long)childSnapshot.Child("combatPoint").Value;
                            Debug.Log("combatPoint:" + combatPoint);
                            string name = (string)childSnapshot.Child("name").Value;
                            Debug.Log("name:" + name);
                            long uLevel = (long)childSnapshot.Child("uLevel").Value;

                            Debug.Log("uLevel:" + uLevel.ToString());
                            long currHeroID = (long) childSnapshot.Child("currHeroID").Value;

                            Debug.Log("currHeroID:" + currHeroID);

                            leaderBoards.Add(new LeaderBoardEntry(uid,combatPoint,name,currHeroID,uLevel));
                    }
                }
                // Reversing turns the ascending query order into highest-score-first.
                leaderBoards.Reverse ();
                for (int i = 0; i < leaderBoards.Count; i++) {
                    Debug.Log ("leaderBoards CombatPoint:" + leaderBoards[i].combatPoint);
                }
            };
        return leaderBoards;
    }
}


/// <summary>
/// Row pushed to "EventAnalytics"; JsonUtility serializes its public fields under these names.
/// </summary>
public class ItemEventAnalytic{

	public string UserId;
	public long TimeSent;
	public string EventName;
	public string ContentData;


	public ItemEventAnalytic(){}


	public void setInfo(string UserId,long TimeSent,string EventName,string ContentData){

		this.UserId=UserId;
		this.TimeSent=TimeSent;
		this.EventName=EventName;
		this.ContentData=ContentData;
	}
}

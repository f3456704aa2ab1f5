/*
 * Wraps Firebase Analytics for the scene as a singleton: the first instance registers itself in
 * Awake, and later copies destroy their own GameObject. On Start it checks Firebase dependencies,
 * repairs them asynchronously when needed, then enables collection and tags the user with a fixed
 * property and the device identifier. The public methods are thin pass-throughs to
 * FirebaseAnalytics event, screen, user-id and user-property calls. DebugLog mirrors messages to
 * the console and keeps a size-capped text buffer.
 */
using System;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

public class AnalyticsClient : MonoBehaviour {

	// Singleton instance.
	private static AnalyticsClient instance = null;
	/// <summary>
	/// Cap, in characters, on logText; DebugLog drops the oldest whole lines until the buffer fits.
	/// </summary>
	private const int kMaxLogSize = 16382;
	DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
	private string logText = "";

	public static AnalyticsClient Instance {
		get { return instance; }
	}

    DependencyStatus dependencyStatusRC = DependencyStatus.UnavailableOther;

    // Use this for initialization
    void Awake()
    {
        // The first instance wins; a later copy destroys its GameObject and returns before it can
        // replace the registered one.
        if (instance != null)
        {
			Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }
    void Start () {
        setupFirebase();

    }

	void setupTestAnalytics()
	{
		setAnalyticValue("TestMultiParam", new Parameter("param1", "value Param 1"), new Parameter("param2", 100));
		setAnalyticValue("TestMultiParam", new Parameter("param1", "value Param 1"), new Parameter("param3", 100.54));
		setAnalyticValue("TestMultiParam", new Parameter("param1", "value Param 333"), new Parameter("param2", 500));

		setAnalyticValue("TestSignleParam");
		setAnalyticValue("TestInt","paramInt1",222);
		setAnalyticValue("TestFloat","paramFloat1",222.222);
		setAnalyticValue("TestString","paramString","test1");

		analyticsSetCurrentScreen("testScreen","classtest");
		analytucsSetUserProperty("propertyTest1","test1");
		analytucsSetUserProperty("propertyTest2","test2");
		analytucsSetUserProperty("propertyTest2","test3");

	}

	// Update is called once per frame
	void Update () {

	}

	public  void setAnalyticValue(string name)
	{
		FirebaseAnalytics.LogEvent (name);
	}


	public  void setAnalyticValue(string name,string parameterName, int value)
	{
		FirebaseAnalytics.LogEvent (name, parameterName, value);
	}

	public  void setAnalyticValue(string name,string parameterName, double value)
	{
		FirebaseAnalytics.LogEvent (name, parameterName, value);
	}

	public  void setAnalyticValue(string name,string parameterName, string value)
	{
		FirebaseAnalytics.LogEvent (name, parameterName, value);
	}

	/// <summary>
	/// Lets one event carry several typed parameters at once, as setupTestAnalytics does with
	/// string, int and double Parameter values.
	/// </summary>
	public  void setAnalyticValue(string name, params Parameter[] parameters)
	{
		FirebaseAnalytics.LogEvent (name, parameters);
	}


	public  void analyticsSetCurrentScreen(string screenName, string screenClass)
	{
		FirebaseAnalytics.SetCurrentScreen (screenName, screenClass);
	}

	public  void analyticsSetUserId(string userId)
	{
		FirebaseAnalytics.SetUserId (userId);
	}


	public  void analytucsSetUserProperty(string name, string userProperty)
	{
		FirebaseAnalytics.SetUserProperty (name, userProperty);
	}




	private void setupFirebase(){
		startFirebaseAnalytic ();
		
	}

	/// <summary>
	/// Checks synchronously first. Only when the status is not Available does it start the async
	/// fix and re-check inside the continuation, so InitializeFirebase runs either right away or
	/// from that continuation, and not at all if the fix fails.
	/// </summary>
	private void startFirebaseAnalytic(){
		dependencyStatus = FirebaseApp.CheckDependencies();
		if (dependencyStatus != DependencyStatus.Available) {
			FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				dependencyStatus = FirebaseApp.CheckDependencies();
				if (dependencyStatus == DependencyStatus.Available) {
					InitializeFirebase();

				} else {
					Debug.LogError(
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		} else {
			InitializeFirebase();


		}
	}

	private void InitializeFirebase() {
		DebugLog("Enabling data collection.");
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

		DebugLog("Set user properties.");
		// The value is the literal "Android" whatever platform the game runs on.
		FirebaseAnalytics.SetUserProperty( "System","Android");


		// Set the user ID.
		FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
	}

	public void DebugLog(string s)
	{

		print (s);



		logText += s + "\n";



		// Each pass cuts through the first newline. Because every entry ends in "\n", a single
		// entry longer than the cap ends up removed entirely, leaving an empty buffer.
		while(logText.Length > kMaxLogSize)
		{
			int index = logText.IndexOf("\n");
			logText = logText.Substring(index + 1);
		}
	}








}

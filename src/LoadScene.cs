/*
 * Runs the start screen. It applies the saved sound and music settings. Once StartCheckVersion is
 * called, it fetches a JSON manifest from Config.SERVER and walks its bundle list one coroutine at
 * a time, downloading each entry whose stored version is older or whose file is missing. When the
 * walk reaches the last entry, or a 20-second check finds every needed file already on disk,
 * LoadAssetBundle opens the saved bundles into static Config fields, initialises the tutorial and
 * shows the tap-to-start prompt. TouchToStart then loads the Story1 scene after one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class LoadScene : MonoBehaviour
{
    AudioSource audioSource;
    /// <summary>
    /// Width-to-height threshold: screens at or below it match width, wider ones match height.
    /// </summary>
    float RATIO = 1.77777778f;
    public CanvasScaler canvasScaler;
    public GameObject progressObj;
    public  Text txtChecking;
    public TextMeshProUGUI txtProgress;
    public TextMeshProUGUI txtCurrVersion;
    public GameObject touchToStart;
    public GameObject loadNextScene;
    /// <summary>
    /// Set when the bundle walk or LoadData finishes; CheckTimeDownLoad reads it to decide whether
    /// the fallback load is needed.
    /// </summary>
    bool isDownloadDataFinished;
    /// <summary>
    /// Tick counter for the animated loading dots; only its value modulo 4 matters.
    /// </summary>
    int indexLoading;
    /// <summary>
    /// Parsed manifest; LoadData_InfoItemBundle reads the next entry from it, so it must be set
    /// before the walk starts.
    /// </summary>
    public InfoBundle infoBundle;
    /// <summary>
    /// File name and version key of the main bundle under persistentDataPath.
    /// </summary>
    string dataFileName = "config";
    public List<string> listFileChanges = new List<string>();
    private void Awake()
    {
        // Cleared on wake, before the version check can run.
        Config.listInfoPvpServer.Clear();
        // A 1280x1024 screen (1.25) gives 0, matching width; a 2400x1080 screen (about 2.22) gives
        // 1, matching height.
        if ((float)Screen.width / Screen.height <= RATIO)
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
        // Fetched here because Start plays it when music is enabled.
        audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        // Copies the saved sound and music settings into static flags that other classes read; the
        // sound setting goes to both Config and ConfigGame.
        if (Config.GetSound())
        {
            Config.isSound = true;
			ConfigGame.isSound = true;
        }
        else
        {
            Config.isSound = false;
			ConfigGame.isSound = false;
        }
        if (Config.GetMusic())
        {
            Config.isMusic = true;
        }
        else
        {
            Config.isMusic = false;
        }

        if (Config.isMusic)
        {
            audioSource.Play();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Entry point of the check; LoadScene_AllLayer calls it when its layer animation ends, and the
    /// real work starts 0.5 s later in StartCheckVersion_2.
    /// </summary>
    public void StartCheckVersion()
    {
        Invoke("StartCheckVersion_2", 0.5f); 
    }
    public void StartCheckVersion_2()
    {
        // Shows the progress area and the current version, built from the app version plus the
        // stored version of the main config bundle.
        progressObj.gameObject.SetActive(true);
        txtChecking.text = LanguageManager.GetText("txtLoading") + "...";
        txtCurrVersion.gameObject.SetActive(true);
        txtCurrVersion.text = "v." + Application.version + "." + Config.GetBundleItemVersion(dataFileName);
        InvokeRepeating("UpdateTextLoading", 0.2f, 0.2f);
        StartCoroutine(GetVersionBundle());
        // Fallback: if the download walk has not finished after 20 s, CheckTimeDownLoad loads
        // whatever is already cached. When the manifest request fails or lists no bundles, this is
        // the only step that moves the screen on.
        Invoke("CheckTimeDownLoad", 20);
    }

    public void UpdateTextLoading()
    {
        // Period of four ticks: 0 gives three dots, 1 none, 2 one, 3 two, so the text grows from
        // bare to three dots and then restarts.
        if (indexLoading % 4 == 0)
        {
            txtChecking.text = LanguageManager.GetText("txtLoading") + "...";
        }
        else if (indexLoading % 4 == 1)
        {
            txtChecking.text = LanguageManager.GetText("txtLoading") + string.Empty;
        }
        else if (indexLoading % 4 == 2)
        {
            txtChecking.text = LanguageManager.GetText("txtLoading") + ".";
        }
        else if (indexLoading % 4 == 3)
        {
            txtChecking.text = LanguageManager.GetText("txtLoading") + "..";
        }
        indexLoading++;  
    }
     
    public void TouchToStart()
    {
        // Shows the transition object, then waits one second before switching scenes.
        loadNextScene.gameObject.SetActive(true);
        Invoke("LoadStoryScreen", 1);
    }

    public void LoadStoryScreen()
    {
        SceneManager.LoadScene("Story1");
    }

    public IEnumerator GetVersionBundle()
    {
        Debug.Log("Start GetVersionBundle");
        // On a network or HTTP error, or an empty bundle list, the coroutine ends without starting
        // anything further.
        string url = Config.SERVER + "/resources/dataversion5.json";
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            var dataText = www.text;
            Debug.Log(dataText);
            // Expects an InfoBundle JSON whose bundles array lists items with a name, a version
            // and a link.
            infoBundle = JsonUtility.FromJson<InfoBundle>(dataText);
            if (infoBundle.bundles.Length > 0)
            {
                // Hides the dots text while per-file progress is shown in txtProgress.
                txtChecking.gameObject.SetActive(false);
                // Starts the walk at index 0; each step starts the next itself, so bundles are
                // handled strictly in order.
                StartCoroutine(LoadData_InfoItemBundle(infoBundle.bundles[0], 0, infoBundle.bundles.Length));
            }
        }
    }

    public IEnumerator LoadData(string url, int version)
    {
        WWW www = new WWW(url);
        txtProgress.gameObject.SetActive(true);
        // Polls progress each frame to update the percentage, then waits for the request to
        // complete before reading its result.
        while (www.progress < 1)
        {
            UpdateDownLoading(www.progress);
            yield return null;
        }
        yield return www;
        if (www.isDone)
        {
            txtProgress.gameObject.SetActive(false);
            // On error the file and version stay untouched, but LoadAssetBundle still runs with
            // whatever is on disk.
            if (string.IsNullOrEmpty(www.error))
            {
                isDownloadDataFinished = true;

                SaveFileBundle(www.bytes);
                Config.SetBundleVersion(version);
                txtCurrVersion.text = "v." + Application.version + "." + Config.GetBundleVersion();
            }
            StartCoroutine(LoadAssetBundle());
        }
    }
    
    public IEnumerator LoadData_InfoItemBundle(InfoItemBundle infoItemBundle, int indexBundle, int maxBundle)
    {
        Debug.Log("infoItemBundle" + infoItemBundle.version);
        Debug.Log(string.Empty + infoItemBundle.name + ":" + Config.GetBundleItemVersion(infoItemBundle.name));

        // Skips the download only when the stored version is at least the manifest version and the
        // file exists. For example, stored 3, manifest 3 and file present means skip; manifest 4
        // or a missing file means download.
        if (infoItemBundle.version <= Config.GetBundleItemVersion(infoItemBundle.name) && File.Exists(Path.Combine(Application.persistentDataPath, infoItemBundle.name)))
        {
            // Last entry: with three bundles the walk ends at index 2 (maxBundle - 1) and hands
            // over to LoadAssetBundle.
            if (indexBundle == maxBundle - 1)
            {
                isDownloadDataFinished = true;
                StartCoroutine(LoadAssetBundle());
            }
            else
            {
                // Passes the full bundle count again, so maxBundle stays constant along the walk.
                StartCoroutine(LoadData_InfoItemBundle(infoBundle.bundles[indexBundle + 1], indexBundle + 1, infoBundle.bundles.Length));
            }
        }
        else
        {
            string url = infoItemBundle.link;
            WWW www = new WWW(url);
            txtProgress.gameObject.SetActive(true);
            while (www.progress < 1)
            {
                UpdateDownLoading(www.progress, infoItemBundle.name);
                yield return null;
            }
            yield return www;
            if (www.isDone)
            {
                txtProgress.gameObject.SetActive(false);
                // A failed download keeps the old version and file, and the walk still moves on to
                // the next entry.
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("infoItemBundle22222" + infoItemBundle.version);
                    // Records the new version under the bundle name, then writes the bytes to a
                    // file of that same name.
                    Config.SetBundleItemVersion(infoItemBundle.name, infoItemBundle.version);
                    Debug.Log("222222222222---" + infoItemBundle.name + ":" + Config.GetBundleItemVersion(infoItemBundle.name));
                    SaveFileBundle_ItemBundle(www.bytes, infoItemBundle.name);
                }
                // Same end-or-continue step as the cached branch, so cached and downloaded entries
                // advance the walk the same way.
                if (indexBundle == maxBundle - 1)
                {
                    isDownloadDataFinished = true;
                    StartCoroutine(LoadAssetBundle());
                }
                else
                {
                    StartCoroutine(LoadData_InfoItemBundle(infoBundle.bundles[indexBundle + 1], indexBundle + 1, infoBundle.bundles.Length));
                }
            }

        }

       
    }

    public void UpdateDownLoading(float progress)
    {
        // Rounds up: progress 0.431 becomes 44, shown as (44%).
        txtProgress.text = "(" + Mathf.CeilToInt(progress * 100) + "%)";
    }
    public void UpdateDownLoading(float progress, string nameFile)
    {
        // Same rounding with the file name, for example Loading enemy(44%).
        txtProgress.text = "Loading " + nameFile  + "("+ Mathf.CeilToInt(progress * 100) + "%)";
    }

    /// <summary>
    /// Final state of the loading flow; LoadAssetBundle checks touchToStart so it does nothing once
    /// this has run.
    /// </summary>
    public void ShowTapToStart()
	{ 
		progressObj.SetActive(false);
		touchToStart.SetActive(true);
	}

	public void SaveFileBundle(byte[] data)
	{
		string destination = Path.Combine(Application.persistentDataPath, dataFileName); 
        Debug.Log(destination);
		FileStream file;

        // Truncates an existing file so a shorter download leaves no old bytes at its end.
        if (File.Exists(destination))
            file = File.Open(destination, FileMode.Truncate);
        else
            file = File.Create(destination);
        file.Write(data, 0, data.Length);
        file.Close();
    }
    public void SaveFileBundle_ItemBundle(byte[] data, string name)
    {
        string destination = Path.Combine(Application.persistentDataPath, name);
        Debug.Log(destination);
        // Rejects names that resolve outside persistentDataPath, such as names with .. segments or
        // a rooted path, which Path.Combine would otherwise follow.
        if (!IsInsideFolder(destination, Application.persistentDataPath))
        {
            Debug.LogWarning("Bundle name outside data folder: " + name);
            return;
        }
        FileStream file;

        if (File.Exists(destination))
            file = File.Open(destination, FileMode.Truncate);
        else
            file = File.Create(destination);
        file.Write(data, 0, data.Length);
        file.Close();
    }
    private static bool IsInsideFolder(string path, string folder)
    {
        // Trims and then appends one separator so a sibling folder sharing the prefix does not
        // match: with folder /data/app, /data/app2/x fails while /data/app/x passes. The
        // comparison is ordinal, so case must match exactly.
        string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullFolder, System.StringComparison.Ordinal);
    }
    public IEnumerator LoadAssetBundle()
    {
        // Skipped once tap-to-start is visible, so a later trigger after loading has completed
        // does nothing.
        if(!touchToStart.activeSelf)
        {
            txtChecking.gameObject.SetActive(true);
            txtCurrVersion.gameObject.SetActive(true);
            txtCurrVersion.text = "v." + Application.version + "." + Config.GetBundleItemVersion(dataFileName);
            Debug.Log("datadatadatadatadatadatadatadatadata");
            // Each bundle is opened asynchronously in turn; a missing or unreadable file leaves
            // its Config field null instead of stopping the sequence.
            AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, dataFileName));
            yield return bundleLoadRequest;
            var myLoadedAssetBundle = bundleLoadRequest.assetBundle;
            if (myLoadedAssetBundle == null)
            {
                Config.assetBundle = null;
            }
            else
            {
                Config.assetBundle = myLoadedAssetBundle;
            }

            Debug.Log("Player_1023Player_1023Player_1023Player_1023Player_1023");
            AssetBundleCreateRequest bundleLoadRequest_Player_1023 = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "player_1023"));
            yield return bundleLoadRequest_Player_1023;
            var myLoadedAssetBundle_Player_1023 = bundleLoadRequest_Player_1023.assetBundle;
            if (myLoadedAssetBundle_Player_1023 == null)
            {
                Config.assetBundle_Player_1023 = null;
            }
            else
            {
                Config.assetBundle_Player_1023 = myLoadedAssetBundle_Player_1023;
            }

            Debug.Log("Player_1001Player_1001Player_1001Player_1001Player_1001");
            AssetBundleCreateRequest bundleLoadRequest_Player_1001 = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "player_1001"));
            yield return bundleLoadRequest_Player_1001;
            var myLoadedAssetBundle_Player_1001 = bundleLoadRequest_Player_1001.assetBundle;
            if (myLoadedAssetBundle_Player_1001 == null)
            {
                Config.assetBundle_Player_1001 = null;
            }
            else
            {
                Config.assetBundle_Player_1001 = myLoadedAssetBundle_Player_1001;
            }

            Debug.Log("Player_1002Player_1002Player_1002Player_1002Player_1002");
            AssetBundleCreateRequest bundleLoadRequest_Player_1002 = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "player_1002"));
            yield return bundleLoadRequest_Player_1002;
            var myLoadedAssetBundle_Player_1002 = bundleLoadRequest_Player_1002.assetBundle;
            if (myLoadedAssetBundle_Player_1002 == null)
            {
                Config.assetBundle_Player_1002 = null;
            }
            else
            {
                Config.assetBundle_Player_1002 = myLoadedAssetBundle_Player_1002;
            }
			Debug.Log("Player_1006Player_1006Player_1006Player_1006Player_1006");
			AssetBundleCreateRequest bundleLoadRequest_Player_1006 = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "player_1006"));
			yield return bundleLoadRequest_Player_1006;
			var myLoadedAssetBundle_Player_1006 = bundleLoadRequest_Player_1006.assetBundle;
			if (myLoadedAssetBundle_Player_1006 == null)
			{
				Config.assetBundle_Player_1006 = null;
			}
			else
			{
				Config.assetBundle_Player_1006 = myLoadedAssetBundle_Player_1006;
			}
			
			Debug.Log("Player_1022Player_1022Player_1022Player_1022Player_1022");
			AssetBundleCreateRequest bundleLoadRequest_Player_1022 = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "player_1022"));
			yield return bundleLoadRequest_Player_1022;
			var myLoadedAssetBundle_Player_1022 = bundleLoadRequest_Player_1022.assetBundle;
			if (myLoadedAssetBundle_Player_1022 == null)
			{
				Config.assetBundle_Player_1022 = null;
			}
			else
			{
				Config.assetBundle_Player_1022 = myLoadedAssetBundle_Player_1022;
			}
			Debug.Log("Player_1005Player_1005Player_1005Player_1005Player_1005");
			AssetBundleCreateRequest bundleLoadRequest_Player_1005 = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "player_1005"));
			yield return bundleLoadRequest_Player_1005;
			var myLoadedAssetBundle_Player_1005 = bundleLoadRequest_Player_1005.assetBundle;
			if (myLoadedAssetBundle_Player_1005 == null)
			{
				Config.assetBundle_Player_1005 = null;
			}
			else
			{
				Config.assetBundle_Player_1005 = myLoadedAssetBundle_Player_1005;
			}
			Debug.Log("EnemyEnemyEnemyEnemyEnemyEnemyEnemyEnemyEnemyEnemy");
			AssetBundleCreateRequest bundleLoadRequest_Enemy = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, "enemy"));
			yield return bundleLoadRequest_Enemy;
			var myLoadedAssetBundle_Enemy = bundleLoadRequest_Enemy.assetBundle;
			if (myLoadedAssetBundle_Enemy == null)
			{
				Config.assetBundle_Enemy = null;
			}
			else
			{
				Config.assetBundle_Enemy = myLoadedAssetBundle_Enemy;
			}

            // Reached only after all eight bundle loads above have been attempted.
            MMTutorial.Instance.InitInfoTut();
            ShowTapToStart();
        }
    }
   
    public void CheckTimeDownLoad()
    {
        // Acts only when the download walk has not reached its end within the delay.
        if(!isDownloadDataFinished)
        {
            // Loads from the cache only when every file LoadAssetBundle opens is already present.
            if(CheckGameAvaiable())
                 StartCoroutine(LoadAssetBundle());
        }
    }
    
    public bool CheckGameAvaiable()
    {
        // Returns true only if all eight files exist: the config bundle, six player bundles and
        // the enemy bundle.
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "config")))
        {
            return false;
        }
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "player_1023")))
        {
            return false;
        }
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "player_1022")))
        {
            return false;
        }
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "player_1001")))
        {
            return false;
        }
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "player_1002")))
        {
            return false;
        }
		if (!File.Exists(Path.Combine(Application.persistentDataPath, "player_1006")))
		{
			return false;
		}
		if (!File.Exists(Path.Combine(Application.persistentDataPath, "player_1005")))
		{
			return false;
		}
		if (!File.Exists(Path.Combine(Application.persistentDataPath, "enemy")))
		{
			return false;
		}

		return true;
    }
}

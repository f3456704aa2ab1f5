using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Wraps Firebase Remote Config: the PvP season as the service's console sets it, pvp_start_time
/// (Unix seconds) and pvp_end_time (its length in seconds). Both stay 0 until the first fetch. One instance survives scene loads.
/// </summary>
public class FirebaseRemoteConfig : MonoBehaviour
{
    private static FirebaseRemoteConfig instance;
    public static FirebaseRemoteConfig Instance
    {
        get { return instance; }
    }

    public long pvp_start_time;
    public long pvp_end_time;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void FetchDataAsync()
    {
        RemoteConfigService.Fetch();
        RemoteConfigService.Activate();
        pvp_start_time = RemoteConfigService.GetLong("pvp_start_time");
        pvp_end_time = RemoteConfigService.GetLong("pvp_end_time");
        if (PvPPopup.Instance != null && PvPPopup.Instance.isActiveAndEnabled)
        {
            PvPPopup.Instance.SetInitTime();
        }
    }
}

using System;
using UnityEngine;

/// <summary>
/// The PvP season window (Unix seconds): a season starts on Monday 00:00 UTC and lasts
/// pvp_end_time seconds (7 days). Both stay 0 until the first fetch. One instance survives scene loads.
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
        DateTime today = DateTime.UtcNow.Date;
        pvp_start_time = (long)today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        pvp_end_time = 7 * 24 * 3600;
        if (PvPPopup.Instance != null && PvPPopup.Instance.isActiveAndEnabled)
        {
            PvPPopup.Instance.SetInitTime();
        }
    }
}

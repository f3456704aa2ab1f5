using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Energy (stamina): one point comes back every TIME_ENERGY seconds up to MAX_ENERGY; bought or
/// rewarded energy may go above the cap. Saved in PlayerPrefs with the time the refill clock started.
/// </summary>
public class EnergyCount : MonoBehaviour
{
    public const int MAX_ENERGY = 60;
    public const int TIME_ENERGY = 300;
    const string ENERGY = "Energy";
    const string ENERGY_LASTTIME = "Energy_LastTime";

    private static EnergyCount instance;
    public static EnergyCount Instance { get { return instance; } }

    public static int energy;
    public string countTimeInfo, nextTimeInfo;
    public ConfigUI configUI;
    public BuyEnergy buyEnergy;
    long lastTime;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        string json;
        if (Config.assetBundle != null)
        {
            json = Config.assetBundle.LoadAsset<TextAsset>("Assets/Kungfu/Bundle/Resources/data/configUI.json").text;
        }
        else
        {
            json = Resources.Load<TextAsset>("data/configUI").text;
        }
        configUI = JsonUtility.FromJson<ConfigUI>(json);

        energy = PlayerPrefs.GetInt(ENERGY, MAX_ENERGY);
        lastTime = long.Parse(PlayerPrefs.GetString(ENERGY_LASTTIME, "0"));
        Refill();
    }

    void Update()
    {
        Refill();
    }

    static long Now()
    {
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    /// <summary>
    /// Adds the whole periods passed since lastTime and moves lastTime on by them, so a part period
    /// carries over; at the cap the clock stops (lastTime 0).
    /// </summary>
    void Refill()
    {
        long now = Now();
        if (energy >= MAX_ENERGY)
        {
            lastTime = 0;
        }
        else if (lastTime == 0)
        {
            lastTime = now;
            Save();
        }
        else if (now - lastTime >= TIME_ENERGY)
        {
            long add = (now - lastTime) / TIME_ENERGY;
            energy = (int)Math.Min(MAX_ENERGY, energy + add);
            lastTime = energy >= MAX_ENERGY ? 0 : lastTime + add * TIME_ENERGY;
            Save();
        }
        countTimeInfo = energy + "/" + MAX_ENERGY;
        if (lastTime == 0)
        {
            nextTimeInfo = string.Empty;
        }
        else
        {
            long left = Math.Max(0, TIME_ENERGY - (now - lastTime));
            nextTimeInfo = (left / 60).ToString("00") + ":" + (left % 60).ToString("00");
        }
    }

    void Save()
    {
        PlayerPrefs.SetInt(ENERGY, energy);
        PlayerPrefs.SetString(ENERGY_LASTTIME, lastTime + string.Empty);
        PlayerPrefs.Save();
    }

    public void MinusEnergy(int value)
    {
        energy -= value;
        Refill();
        Save();
    }

    public void AddEnergy(int value)
    {
        energy += value;
        Refill();
        Save();
    }

    public void BuyEnergy()
    {
        StartCoroutine(ShowBuyEnergy());
    }

    /// <summary>
    /// BuyEnergy reads its price tiers in Start, so the popup is shown one frame after it is activated.
    /// </summary>
    IEnumerator ShowBuyEnergy()
    {
        buyEnergy.gameObject.SetActive(true);
        yield return null;
        buyEnergy.Show();
    }

    /// <summary>
    /// Refreshes the red-dot hints: the footer's and those of the open upgrade popups.
    /// </summary>
    public void ReHint()
    {
        Footer footer = FindObjectOfType<Footer>();
        if (footer != null)
        {
            footer.ReHint();
        }
    }
}

/*
 * Runs the energy purchase popup. Start loads shop rows from a text asset, taken from
 * Config.assetBundle when one is set and otherwise from Resources, and splits them on '#' into
 * gem=energy pairs. Show returns to the first row after more than a day has passed since the last
 * first-row purchase. Buy charges gems, adds energy, moves on to the next row, and refreshes the
 * balance shown on any open screens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class BuyEnergy : MonoBehaviour
{
    /// <summary>
    /// Unix seconds of the last purchase made at index 0, stored in PlayerPrefs as a string because
    /// PlayerPrefs has no long type.
    /// </summary>
    public static long lastBuyEnergy = 0;

    /// <summary>
    /// Row of data currently offered; it rises with each purchase and stops at the last row.
    /// </summary>
    int index;
    int count;
    string[] data;
    public Text gem, energy;
    void Start()
    {
        string json = string.Empty;
        if (Config.assetBundle != null)
        {
            json = Config.assetBundle.LoadAsset<TextAsset>("Assets/Kungfu/Bundle/Resources/data/shopEnergy.json").text;

        }
        else
        {
            json = Resources.Load<TextAsset>("data/shopEnergy").text;
        }
        data = json.Split('#');
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
        lastBuyEnergy = long.Parse(PlayerPrefs.GetString("lastBuyEnergy", "0"));

        // Example: a first-row purchase at 1000 followed by Show at 1000 + 86401 gives 86401,
        // which is over 86400, so the price ladder restarts; at exactly 86400 it does not.
        long secondTotal = (long)(DateTime.UtcNow).Subtract(new DateTime(1970, 1, 1)).TotalSeconds - lastBuyEnergy;

        if (secondTotal > 24 * 3600)
        {
            index = 0;
            count = 0;
        }

        gameObject.SetActive(true);
        string[] line = data[index].Split('=');
        gem.text = line[0];
        energy.text = line[1];
    }
    public void Buy()
    {
        string[] line = data[index].Split('=');
        int gem = int.Parse(line[0]);

        if (Config.GEM < gem)
        {
            ThongBao.Instance.ShowInfo("You do not have enough stick to update.");
            return;
        }

        // Only a first-row purchase starts the 24-hour window; purchases from later rows keep the
        // earlier timestamp.
        if (index == 0)
        {
            lastBuyEnergy = (long)(DateTime.UtcNow).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            PlayerPrefs.SetString("lastBuyEnergy", lastBuyEnergy + string.Empty);
            PlayerPrefs.Save();
        }
        Config.GEM -= gem;
        EnergyCount.Instance.AddEnergy(int.Parse(line[1]));
        Story1Screen powerScreen = GameObject.FindObjectOfType<Story1Screen>();
        UpdateBalance();

        // Once the last row is reached, index stays there and its price repeats.
        if (index < data.Length - 1)
        {
            index++;
        }

        count++;
        gameObject.SetActive(false);
        //Analytic

        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_SHOP_ENEGY", count);

    }

    private void UpdateBalance()
    {
        Story1Screen powerScreen = GameObject.FindObjectOfType<Story1Screen>();
        if (powerScreen != null)
        {
            powerScreen.SetAvatar();
        }
        if (EquipmentPopup.Instance != null)
        {
            EquipmentPopup.Instance.UpdateBalance();
        }
        BasicPopup basicPopup = GameObject.FindObjectOfType<BasicPopup>();
        if (basicPopup != null)
        {
            basicPopup.UpdateBalance();
        }
    }
}

/*
 * Start copies the saved Config flags into the toggles. Each handler then writes the toggle's
 * value to the runtime flag and to Config's storage. The language handler also refreshes the
 * visible texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings (Resources "Popup/SettingPopup"): sound, music and language, saved through Config.
/// </summary>
public class SettingPopup : MonoBehaviour
{
    public Toggle btnSound;
    public Toggle btnMusic;

    void Start()
    {
        btnSound.isOn = Config.isSound;
        btnMusic.isOn = Config.isMusic;
    }

    public void TouchSound()
    {
        // Sound is kept in ConfigGame as well as in Config, so both flags follow the toggle.
        ConfigGame.isSound = btnSound.isOn;
        Config.isSound = btnSound.isOn;
        Config.SetSound(btnSound.isOn);
    }

    public void TouchMusic()
    {
        Config.isMusic = btnMusic.isOn;
        Config.SetMusic(btnMusic.isOn);
        // Music is started or stopped at once through SoundManager.
        if (btnMusic.isOn)
        {
            SoundManager.Instance.runMusic();
        }
        else
        {
            SoundManager.Instance.endMusic();
        }
    }

    /// <summary>
    /// language is a Config.LANGUAGE_ENUM name: "vn" or "en".
    /// </summary>
    public void TouchLanguage(string language)
    {
        // Enum.Parse is case-sensitive and throws on a name that is not a member; for example,
        // "EN" fails.
        Config.SetLanguage((Config.LANGUAGE_ENUM)Enum.Parse(typeof(Config.LANGUAGE_ENUM), language));
        LanguageController.Instance.ResetLanguage();
        // Story1Screen is refreshed only when an instance exists.
        if (Story1Screen.Instance != null)
        {
            Story1Screen.Instance.SetLanguageChangeUpdate();
        }
    }

    public void TouchClose()
    {
        Destroy(gameObject);
    }
}

/*
 * Persistent singleton that decides the game language and loads its text file through
 * LanguageManager.
 */
using UnityEngine;
using UnityEngine.Video;

public class LanguageController : MonoBehaviour
{
    private static LanguageController instance;

    public static LanguageController Instance
    {
        get { return instance; }
    }

    public Language currentLanguage = Language.Vietnamese;

    void Awake()
    {
        // The newest instance wins here: an earlier instance's object is destroyed and replaced.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }

        instance = this;

        DontDestroyOnLoad(this.gameObject);

        // When the stored language is zz, it stores vn for a Vietnamese system language and en for
        // any other.
        if (Config.GetLanguage() == Config.LANGUAGE_ENUM.zz)
        {
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                Config.SetLanguage(Config.LANGUAGE_ENUM.vn);
            }
            else
            {
                Config.SetLanguage(Config.LANGUAGE_ENUM.en);
            }
        }

    }

    void Start()
    {
        ResetLanguage();
    }

    /// <summary>
    /// Maps vn to Vietnamese and any other stored value to English, then loads that file. Call it
    /// again after changing the stored language.
    /// </summary>
    public void ResetLanguage()
    {
        if (Config.GetLanguage() == Config.LANGUAGE_ENUM.vn)
        {
            currentLanguage = Language.Vietnamese;
        }
        else
        {
            currentLanguage = Language.English;
        }

        LanguageManager.LoadLanguageFile(currentLanguage);
    }


}

using UnityEngine;

// Manage loading of the language file
public class TestScript : MonoBehaviour
{
    // English is the default language, change this to choose a different fallback default language
    public Language defaultLanguage = Language.English;

    // Load language file
    void Awake () 
	{
		// Loading in Awake makes the texts available before other components run Start.
		LanguageManager.LoadLanguageFile (defaultLanguage);
	}
	
    void Start () 
	{
    }
	
    void Update () 
	{
    }

	/// <summary>
	/// Only flips between English and Vietnamese. Any other language switches to English.
	/// </summary>
	void Change()
	{
        if (defaultLanguage == Language.English)
        {
            defaultLanguage = Language.Vietnamese;
        }
        else
        {
            defaultLanguage = Language.English;
        }

        LanguageManager.LoadLanguageFile(defaultLanguage);
    }
}

/*
 * Fills the Text on its object with the LanguageManager string for LanguageID each time it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageTextManager : MonoBehaviour
{
    public string LanguageID;

    Text txtText;

    void Awake()
    {
        txtText = GetComponent<Text>();
    }

    void OnEnable()
    {
        txtText.text = "" + LanguageManager.GetText(LanguageID);
    }

    void Update()
    {
    }

    /// <summary>
    /// Refreshes while enabled. It does nothing if no Text was found.
    /// </summary>
    public void ResetText()
    {
        if (txtText)
        {
            txtText.text = "" + LanguageManager.GetText(LanguageID);
        }
    }
	
}

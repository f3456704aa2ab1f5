/*
 * Sets the TextMesh on its object once in Start, so later language changes are not reflected.
 */
using UnityEngine;

public class LanguageTextMeshManager : MonoBehaviour
{
    public string LanguageID;

    TextMesh txtText;

    void Awake()
    {
        txtText = GetComponent<TextMesh>();
    }

    void Start()
    {
        txtText.text = "" + LanguageManager.GetText(LanguageID);
    }

    void Update()
    {
    }
}

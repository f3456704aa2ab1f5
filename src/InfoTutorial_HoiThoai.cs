using System;

/// <summary>
/// One dialogue line: the speaker's portrait id, the side (0 left, else right) and the language key
/// of the text.
/// </summary>
[Serializable]
public class InfoTutorial_HoiThoai
{
    public string id;
    public int position;
    public string message;

    public string GetMessage()
    {
        return LanguageManager.GetText(message);
    }
}

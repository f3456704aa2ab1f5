using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text store behind LanguageController, LanguageTextManager and TestScript. A language file is
/// Resources "Language/en" or "Language/vn": one "key=value" a line, '#' starts a comment line,
/// "\n" in a value is a line break. A key missing from the loaded language falls back to English,
/// then to the key itself.
/// </summary>
public static class LanguageManager
{
    static Dictionary<string, string> texts;
    static Dictionary<string, string> english;

    public static void LoadLanguageFile(Language language)
    {
        english = english ?? ReadFile("en");
        texts = language == Language.Vietnamese ? ReadFile("vn") : english;
    }

    public static string GetText(string key)
    {
        // Texts can be asked for before LanguageController.Start loads the file.
        if (texts == null)
        {
            LoadLanguageFile(Config.GetLanguage() == Config.LANGUAGE_ENUM.vn ? Language.Vietnamese : Language.English);
        }
        string value;
        if (key != null && (texts.TryGetValue(key, out value) || english.TryGetValue(key, out value)))
        {
            return value;
        }
        return key;
    }

    static Dictionary<string, string> ReadFile(string name)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        TextAsset file = Resources.Load<TextAsset>("Language/" + name);
        if (file == null)
        {
            return result;
        }
        foreach (string line in file.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (line.StartsWith("#") || eq <= 0)
            {
                continue;
            }
            result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        return result;
    }
}

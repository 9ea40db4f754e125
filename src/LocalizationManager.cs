/*
 * Builds one shared key-to-text table the first time GetInstance is read, picking the Resources
 * file by the system language, and answers every later lookup from that table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the system's language (Chinese, Japanese, else English), read once from that
/// language's key=value file in Resources/Localization.
/// </summary>
public class LocalizationManager
{
    static LocalizationManager instance;
    readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public static LocalizationManager GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    LocalizationManager()
    {
        string language;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                language = "ChineseSimplified"; break;
            case SystemLanguage.Japanese:
                language = "Japanese"; break;
            default:
                language = "English"; break;
        }
        foreach (string line in Resources.Load<TextAsset>("Localization/" + language).text.Split('\n'))
        {
            int i = line.IndexOf('=');
            // Skips lines with no '=' and lines that start with one, so no empty key is stored; a
            // repeated key keeps its last value.
            if (i > 0)
            {
                // Keys are trimmed on both sides, but values only lose a trailing '\r', so "a = b"
                // gives key "a" and value " b".
                texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r');
            }
        }
    }

    // An unknown key comes back as itself.
    public string GetValue(string key)
    {
        string value;
        return texts.TryGetValue(key, out value) ? value : key;
    }
}

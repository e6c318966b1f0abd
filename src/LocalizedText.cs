/*
 * Keeps localized text in static collections that every menu reads. SetLanguages fills the
 * language keys and display names before the first scene loads. LoadLanguageFile replaces strings
 * with the name and value pairs from an XML resource, then sets StaticText.changedLanguage and
 * refreshes the difficulty names. GetSystemLanguage returns the key for the current system
 * language, or english if it has no match.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LocalizedText : MonoBehaviour
{
    public static Dictionary<string, string> strings = new Dictionary<string, string>();
    public static List<string> languages = new List<string>();
    public static Dictionary<string, string> languageNames = new Dictionary<string, string>();

    public static void LoadLanguageFile(string filename)
    {
        //reference: https://docs.unity3d.com/2018.1/Documentation/ScriptReference/TextAsset.html
        //reference: https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlnodelist?view=netframework-4.7.2
        //reference: https://answers.unity.com/questions/256724/best-way-to-read-xml-document-in-c-using-xmldocume.html 
        Debug.Log("Loading " + filename + ".xml");

        // Cleared first so keys from the previous language do not linger; strings.Add throws if
        // one file holds the same name twice.
        strings.Clear();

        XmlDocument doc = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities.
        doc.XmlResolver = null;
        TextAsset textAsset = Resources.Load<TextAsset>(filename);
        doc.LoadXml(textAsset.text);
        // Each /root/data element gives one pair: its name attribute is the key, and the text of
        // its value child is the value.
        XmlNodeList levelList = doc.SelectNodes("/root/data");

        foreach (XmlNode levelInfo in levelList)
        {
            string value = levelInfo["value"].InnerText;
            strings.Add(levelInfo.Attributes.GetNamedItem("name").Value, value);
        }

        StaticText.changedLanguage = true;
        // GameControl.instance must already exist when a language file is loaded.
        GameControl.instance.SetDifficultyNames();
    }

    /// <summary>
    /// Runs once before the first scene loads, so the language list is ready before GameControl's
    /// Awake and any menu read it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void SetLanguages()
    {
        languageNames.Clear();

        languageNames.Add("english", "English");
        languageNames.Add("french", "Français");
        languageNames.Add("italian", "Italiano");
        languageNames.Add("german", "Deutsch");
        languageNames.Add("spanish", "Español");
        languageNames.Add("russian", "русский");
        languageNames.Add("portuguese", "Português");

        languages.Clear();
        // languages receives the same lowercase keys that GetSystemLanguage returns.
        foreach (var language in languageNames)
        {
            languages.Add(language.Key);
        }
    }

    public static string GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:    Debug.Log("System Language: English");    return "english";
            case SystemLanguage.French:     Debug.Log("System Language: French");     return "french";
            case SystemLanguage.Italian:    Debug.Log("System Language: Italian");    return "italian";
            case SystemLanguage.German:     Debug.Log("System Language: German");     return "german";
            case SystemLanguage.Spanish:    Debug.Log("System Language: Spanish");    return "spanish";
            case SystemLanguage.Russian:    Debug.Log("System Language: Russian");    return "russian";
            case SystemLanguage.Portuguese: Debug.Log("System Language: Portuguese"); return "portuguese";
            default: Debug.Log("System Language Not Detected. Defaulting to English."); return "english";
        }
    }
}

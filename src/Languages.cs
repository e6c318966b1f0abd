/*
 * Maps Application.systemLanguage onto the seven languages in the Language enum, and any other
 * system language falls back to English. The static language field is declared here to hold one
 * such value.
 */
using UnityEngine;

public class Languages : MonoBehaviour
{
    public enum Language
    {
        English,
        French,
        Italian,
        German,
        Spanish,
        Russian,
        Portuguese
    };

    public static Language language;

    public static Language GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:    return Language.English;
            case SystemLanguage.French:     return Language.French;
            case SystemLanguage.Italian:    return Language.Italian;
            case SystemLanguage.German:     return Language.German;
            case SystemLanguage.Spanish:    return Language.Spanish;
            case SystemLanguage.Russian:    return Language.Russian;
            case SystemLanguage.Portuguese: return Language.Portuguese;
            default: return Language.English;
        }
    }
}

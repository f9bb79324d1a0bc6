/*
 * Pairs a LanguageType with the CultureInfo that LocalizationManager holds for it and derives
 * names from that culture. The constructor resolves the culture through GetCultureByLanguage, and
 * FileName exposes the culture's Name. GetLanguageIndex maps each type to a fixed number, and
 * GetNativeLanguageName builds a display name from the culture's native name.
 */
using System;
using System.Globalization;

public class Language
{
    public CultureInfo CultureInfo;
    /// <summary>
    /// Uses the culture's Name, so the file name follows whichever culture LocalizationManager
    /// returns.
    /// </summary>
    public string FileName => CultureInfo.Name;
    public LanguageType LanguageType;

    public static CultureInfo GetCultureByLanguage(LanguageType languageType)
    {
        switch (languageType)
        {
            case LanguageType.English:
                return LocalizationManager.EnglishCultureInfo;

            case LanguageType.German:
                return LocalizationManager.GermanCultureInfo;

            case LanguageType.French:
                return LocalizationManager.FrenchCultureInfo;

            case LanguageType.Italian:
                return LocalizationManager.ItalianCultureInfo;

            case LanguageType.Spanish:
                return LocalizationManager.SpanishCultureInfo;

            case LanguageType.Portuguese:
                return LocalizationManager.PortuguesCultureInfo;

            case LanguageType.Chinese:
                return LocalizationManager.ChineseCultureInfo;

            case LanguageType.Japanese:
                return LocalizationManager.JapaneseCultureInfo;

            case LanguageType.Polish:
                return LocalizationManager.PolishCultureInfo;

            case LanguageType.Arabic:
                return LocalizationManager.ArabicCultureInfo;

            case LanguageType.Russian:
                return LocalizationManager.RussianCultureInfo;

            // Language types without a mapping throw.
            default:
                throw new Exception("CRITICAL ERROR: Language could not be found!");
        }
    }

    public static int GetLanguageIndex(LanguageType languageType)
    {
        switch (languageType)
        {
            case LanguageType.German:
                return 3;

            // Unmapped types share English's 4 here, unlike GetCultureByLanguage, which throws for
            // them.
            default:
            case LanguageType.English:
                return 4;

            case LanguageType.French:
                return 5;

            case LanguageType.Italian:
                return 6;

            case LanguageType.Spanish:
                return 7;

            case LanguageType.Portuguese:
                return 8;

            case LanguageType.Chinese:
                return 9;

            case LanguageType.Japanese:
                return 10;

            case LanguageType.Polish:
                return 11;

            case LanguageType.Arabic:
                return 12;

            case LanguageType.Russian:
                return 13;
        }
    }

    public static string GetNativeLanguageName(Language language)
    {
        // Cuts the native name before the first '(' and trims it; e.g. 'español (España)' becomes
        // 'español'. A '(' at position 0 is not cut.
        var nativeName = (language.CultureInfo.NativeName.IndexOf("(") > 0
            ? language.CultureInfo.NativeName.Substring(0, language.CultureInfo.NativeName.IndexOf("(")) : language.CultureInfo.NativeName).Trim();
        // Capitalizes the first letter, so 'español' becomes 'Español'.
        nativeName = char.ToUpper(nativeName[0]) + nativeName.Substring(1);

        return nativeName;
    }

    public Language(LanguageType languageType)
    {
        // Throws for unmapped types, so no Language is constructed without a culture.
        CultureInfo = GetCultureByLanguage(languageType);
        this.LanguageType = languageType;
    }
}

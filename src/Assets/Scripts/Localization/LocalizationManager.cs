/*
 * Loads per-language key-to-text tables from JSON resource files and answers text lookups for the
 * UI. Awake registers the singleton, builds the language list and loads English once to record its
 * entry count. SetLanguage picks a language from the system culture or an explicit choice and
 * falls back to English when loading fails. Each load pushes the new table to all LocalizedText
 * components before returning it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public static readonly CultureInfo GermanCultureInfo = new CultureInfo("de-DE");

	public static readonly CultureInfo EnglishCultureInfo = new CultureInfo("en-GB");

	public static readonly CultureInfo FrenchCultureInfo = new CultureInfo("fr-FR");

	public static readonly CultureInfo ItalianCultureInfo = new CultureInfo("it-IT");

	public static readonly CultureInfo SpanishCultureInfo = new CultureInfo("es-ES");

	public static readonly CultureInfo PortuguesCultureInfo = new CultureInfo("pt-BR");

	public static readonly CultureInfo ChineseCultureInfo = new CultureInfo("zh-CN");

	public static readonly CultureInfo JapaneseCultureInfo = new CultureInfo("ja-JP");

	public static readonly CultureInfo PolishCultureInfo = new CultureInfo("pl-PL");

	public static readonly CultureInfo ArabicCultureInfo = new CultureInfo("ar");

	public static readonly CultureInfo RussianCultureInfo = new CultureInfo("ru-RU");

	/// <summary>
	/// Current key-to-text table. Each load replaces the whole table, and every lookup reads it.
	/// </summary>
	private Dictionary<string, string> localizedTextItems;

	private bool isReady;

	public CultureInfo CurrentCultureInfo;

	public static LocalizationManager Instance;

	public List<Language> Languages;

	[ReadOnly]
	public int ReferenceLanguageItemCount;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// Set before the English load below, because that load refreshes LocalizedText components,
		// which look values up through Instance.
		Instance = this;
		Languages = new List<Language>();
		LanguageType[] languageTypes = (LanguageType[])Enum.GetValues(typeof(LanguageType));
		foreach (LanguageType languageType in languageTypes)
		{
			// Only these eight types get a Language entry, so SetLanguage for Spanish, Japanese or
			// Arabic finds no match and falls back to English.
			if (languageType == LanguageType.German || languageType == LanguageType.English || languageType == LanguageType.French || languageType == LanguageType.Italian || languageType == LanguageType.Portuguese || languageType == LanguageType.Chinese || languageType == LanguageType.Polish || languageType == LanguageType.Russian)
			{
				Languages.Add(new Language(languageType));
			}
		}
		// Besides taking the count, this leaves English as the loaded table until SetLanguage
		// runs.
		ReferenceLanguageItemCount = LoadLocalizedText(Languages.First(l => l.LanguageType == LanguageType.English)).Count();
	}

	public Dictionary<string, string> LoadLocalizedText(Language language)
	{
		// The field is replaced before the refresh so that the UpdateTranslation calls below
		// already read the new table. The returned dictionary is this same instance.
		localizedTextItems = new Dictionary<string, string>();
		Dictionary<string, string> dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Languages/" + language.FileName).text);
		foreach (KeyValuePair<string, string> item in dictionary)
		{
			localizedTextItems.Add(item.Key, item.Value);
		}
		// FindObjectsOfTypeAll also returns inactive components, so hidden UI is refreshed too. If
		// a key is missing from the new table, GetLocalizedValue throws here and the load is
		// aborted.
		LocalizedText[] localizedTexts = Resources.FindObjectsOfTypeAll(typeof(LocalizedText)).OfType<LocalizedText>().ToArray();
		foreach (LocalizedText localizedText in localizedTexts)
		{
			localizedText.UpdateTranslation();
		}
		return localizedTextItems;
	}

	public int GetLocalizedTextItemCount()
	{
		// Counts the TranslationEmptyKey entry whatever its value, plus every other entry with a
		// non-empty value, leaving out the TranslationKeyNotFoundString key.
		return localizedTextItems.Count(l => l.Key == GameplayConfig.TranslationEmptyKey || (l.Key != GameplayConfig.TranslationKeyNotFoundString && !string.IsNullOrEmpty(l.Value)));
	}

	/// <summary>
	/// A key that is present with an empty value yields NotTranslatedString. A key that is absent
	/// throws instead.
	/// </summary>
	public string GetLocalizedValue(string key)
	{
		if (localizedTextItems.ContainsKey(key))
		{
			if (localizedTextItems[key] != string.Empty)
			{
				return localizedTextItems[key];
			}
			return GameplayConfig.NotTranslatedString;
		}
		throw new Exception("Localized value for \"" + key + "\" could not be found!");
	}

	public void SetLanguage()
	{
		CurrentCultureInfo = CultureInfo.CurrentCulture;
		// English is loaded first, so any culture name without an exact match, such as en-US or
		// de-AT, keeps English. A matching branch then loads a second table.
		SetLanguage(LanguageType.English);
		if (CurrentCultureInfo.Name == "en-GB")
		{
			SetLanguage(LanguageType.English);
		}
		if (CurrentCultureInfo.Name == "de-DE")
		{
			SetLanguage(LanguageType.German);
		}
		if (CurrentCultureInfo.Name == "fr-FR")
		{
			SetLanguage(LanguageType.French);
		}
		if (CurrentCultureInfo.Name == "it-IT")
		{
			SetLanguage(LanguageType.Italian);
		}
		if (CurrentCultureInfo.Name == "es-ES")
		{
			SetLanguage(LanguageType.Spanish);
		}
		if (CurrentCultureInfo.Name == "pt-BR")
		{
			SetLanguage(LanguageType.Portuguese);
		}
		if (CurrentCultureInfo.Name == "zh-CN")
		{
			SetLanguage(LanguageType.Chinese);
		}
		if (CurrentCultureInfo.Name == "ja-JP")
		{
			SetLanguage(LanguageType.Japanese);
		}
		if (CurrentCultureInfo.Name == "pl-PL")
		{
			SetLanguage(LanguageType.Polish);
		}
		if (CurrentCultureInfo.Name == "ar")
		{
			SetLanguage(LanguageType.Arabic);
		}
		if (CurrentCultureInfo.Name == "ru-RU")
		{
			SetLanguage(LanguageType.Russian);
		}
	}

	public void SetLanguage(LanguageType languageType)
	{
		try
		{
			// Settings change only after a successful load. Any exception, such as an unregistered
			// type or a refresh that hits a missing key, leads to the English load, and a failure
			// there propagates.
			localizedTextItems = LoadLocalizedText(Languages.First(l => l.LanguageType == languageType));
			GlobalDataController.Instance.Settings.Language = languageType;
		}
		catch
		{
			localizedTextItems = LoadLocalizedText(Languages.First(l => l.LanguageType == LanguageType.English));
			GlobalDataController.Instance.Settings.Language = LanguageType.English;
		}
	}
}

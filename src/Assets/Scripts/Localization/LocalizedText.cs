/*
 * Shows the current translation of its key in a TextMeshPro label, refreshing on Start and on
 * every LocalizationManager load.
 */
using TMPro;
using UnityEngine;

public class LocalizedText : MonoBehaviour
{
	public string Key;

	public bool KeyHasPlaceholder;

	public TextMeshProUGUI Text;

	private void Start()
	{
		UpdateTranslation();
	}

	/// <summary>
	/// Without a label, only a non-empty newText is forwarded to a sibling ToolTipPopup.
	/// LocalizationManager's refresh passes no newText, so such objects stay unchanged then.
	/// </summary>
	public void UpdateTranslation(string newText = null)
	{
		if (Text == null)
		{
			if (!string.IsNullOrEmpty(newText))
			{
				GetComponent<ToolTipPopup>().UpdateText(newText);
			}
		}
		else
		{
			Text.SetText(GetTranslatedText(Key));
		}
	}

	public string GetTranslatedText()
	{
		return GetTranslatedText(Key);
	}

	public string GetTranslatedText(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return GameplayConfig.TranslationKeyNotFoundString;
		}
		return LocalizationManager.Instance.GetLocalizedValue(key);
	}
}

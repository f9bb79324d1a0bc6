/*
 * Tutorial entry whose header and description are looked up through LocalizationManager at
 * construction, so the fields hold localized text rather than keys.
 */
using System;

using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

[Serializable]
public class TutorialItem
{
    public int Id;
    public TutorialType TutorialType;
    public bool Unlocked;
    public string Header;
    public VideoClip VideoClip;
    public string Description;

    /// <summary>
    /// Link to this entry's dropdown option, hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public Dropdown.OptionData DropDownItemRef;

    public TutorialItem(string headerKey, string descriptionKey)
    {
        Header = LocalizationManager.Instance.GetLocalizedValue(headerKey);
        Description = LocalizationManager.Instance.GetLocalizedValue(descriptionKey);
    }
}

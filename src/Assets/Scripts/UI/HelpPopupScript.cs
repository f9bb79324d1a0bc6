/*
 * Help browser that lists tutorial items in a dropdown. It shows the chosen item's video and
 * description, or a locked or unlock panel when that item is locked. Init loads the items once
 * from the prefab list, and each added item gets a dropdown option whose text and image depend on
 * its Unlocked flag. The dropdown value doubles as the item index: SetIndex copies it into
 * itemIndex and redraws. UnlockAllTutorials marks every item unlocked, records their ids in the
 * settings, rebuilds the list and saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HelpPopupScript : TutorialPopupScript
{
    [Header("Game Objects")]

    // Header related
    public Dropdown TopicDropDown;

    public GameObject HelpContainer;
    public GameObject LockedTutorialContainer;

    // Settings Container
    public GameObject UnlockContainer;

    /// <summary>
    /// Called from both Start and UpdatePopup. A non-empty Items list means loading has already
    /// happened.
    /// </summary>
    private void Init()
    {
		// Already initialized
		if (this.Items.Any())
		{
			return;
		}

		this.AddItems(PrefabController.Instance.TutorialItems);
    }

	private void ChangeIndex()
	{
		// When Items is not empty, itemIndex must lie within it. On an empty list, item is null
		// and only the visibility panels change.
		var item = this.Items.Any()?this.Items[this.itemIndex]:null;
		bool showItem = item != null && item.Unlocked;

		this.SetVisibility(showItem);

		if (item == null)
		{
			return;
		}

		this.VideoPlayer.clip = item.VideoClip;
		this.VideoTexture.gameObject.SetActive(this.VideoPlayer.clip != null);
		this.DescriptionLabel.SetText(LocalizationManager.Instance.GetLocalizedValue(item.Description));
    }

	private void UpdateDropDownItems()
	{
		foreach (var item in this.Items)
		{
			// Rewrites every option so that locked items show the generic locked header and icon.
			item.DropDownItemRef.text = item.Unlocked ? LocalizationManager.Instance.GetLocalizedValue(item.Header) : LocalizationManager.Instance.GetLocalizedValue("Tutorial_LockedHeader");
			item.DropDownItemRef.image = item.Unlocked ? PrefabController.Instance.TutorialItem_Unlocked : PrefabController.Instance.TutorialItem_Locked;
			this.TopicDropDown.RefreshShownValue();
		}
	}

    private void SetVisibility(bool showItem)
    {
		// When no item is shown, the unlock panel appears if the tutorial setting is off and the
		// locked panel if it is on. Either way, exactly one of the three containers is active.
		UnlockContainer.gameObject.SetActive(!GlobalDataController.Instance.Settings.TutorialActive && !showItem);
		LockedTutorialContainer.gameObject.SetActive(GlobalDataController.Instance.Settings.TutorialActive && !showItem);

		HelpContainer.gameObject.SetActive(showItem);
		this.VideoPlayer.gameObject.SetActive(showItem);
		this.DescriptionLabel.gameObject.SetActive(showItem);
    }

	public void ChangeIndex(TutorialType tutorialType)
	{
		// Picks the first item of that type; a type with no item leaves the dropdown unchanged.
		var index = this.Items.Select(i => i.TutorialType).ToList().IndexOf(tutorialType);
		if (index < 0)
			return;

		this.TopicDropDown.value = index;
    }

	public void ClosePopup()
	{
		this.gameObject.SetActive(false);
		UIController.Instance.SelectedComponent = null;
	}

	public void UnlockAllTutorials()
	{
		// Items and dropdown options are both cleared before the items are added again, so the
		// entries do not appear twice.
		this.ClearItems();
        foreach (var item in PrefabController.Instance.TutorialItems)
        {
            item.Unlocked = true;
            // The id check keeps the saved unlock list free of duplicates.
            if (!GlobalDataController.Instance.Settings.TutorialsUnlocked.Contains(item.Id))
            {
                GlobalDataController.Instance.Settings.TutorialsUnlocked.Add(item.Id);
            }
        }
		this.AddItems(PrefabController.Instance.TutorialItems);
		this.UpdatePopup();

		GlobalDataController.Instance.SaveSettings();
    }

	public void SetIndex()
	{
		this.itemIndex = this.TopicDropDown.value;
		this.ChangeIndex();
	}

	public override void UpdatePopup()
	{
		this.Init();
		this.ChangeIndex();
		this.UpdateDropDownItems();
		this.UpdateVisibility();
	}

	public void UpdateVisibility()
	{
        var item = this.Items.Any() ? this.Items[this.itemIndex] : null;
        bool showItem = item != null && item.Unlocked;

        this.SetVisibility(showItem);
    }

	// Clear Items from list and dropbox
	public override void ClearItems()
	{
		this.Items.Clear();
		this.TopicDropDown.options.Clear();
	}

	public override void AddItem(TutorialItem item, bool update = true)
	{
		base.AddItem(item, update);
        Dropdown.OptionData optionData = new Dropdown.OptionData();
		// The item keeps a reference to its option so that UpdateDropDownItems can rewrite it
		// later.
		item.DropDownItemRef = optionData;
		optionData.text = item.Unlocked ? LocalizationManager.Instance.GetLocalizedValue(item.Header) : LocalizationManager.Instance.GetLocalizedValue("Tutorial_LockedHeader");
        optionData.image = item.Unlocked ? PrefabController.Instance.TutorialItem_Unlocked : PrefabController.Instance.TutorialItem_Locked;

        this.TopicDropDown.options.Add(optionData);
        this.TopicDropDown.RefreshShownValue();
	}

    void Start()
    {
		this.Init();
    }
}

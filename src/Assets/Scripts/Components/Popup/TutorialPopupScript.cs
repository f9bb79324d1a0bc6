/*
 * Pages through Items, showing each item's localized header and description and an optional video,
 * with one page-indicator object per item under PageContainer. UpdatePopup rebuilds the
 * indicators, returns to the first item and calls ChangeIndex. ChangeIndex renders the current
 * item, updates both buttons and unlocks that item's tutorial in the settings. The right button on
 * the last item closes the popup and restores game speed and input.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPopupScript : MonoBehaviour
{
    [Header("Properties")]
    public List<TutorialItem> Items;

    [Header("Game Objects")]
    public TextMeshProUGUI HeaderLabel;
    public RawImage VideoTexture;
    public UnityEngine.Video.VideoPlayer VideoPlayer;
    public TextMeshProUGUI DescriptionLabel;
    public Doozy.Engine.UI.UIButton LeftButton;
    public GameObject PageContainer;
    public Doozy.Engine.UI.UIButton RightButton;

    protected int itemIndex;

    public void OnLeftButtonClick()
    {
        if (itemIndex <= 0)
        {
            return;
        }

        // Page-indicator children are matched to Items by index. The old indicator is turned off
        // before the index moves.
        PageContainer.transform.GetChild(itemIndex).GetComponent<UITutorialPageItem>().SetState(false);
        itemIndex--;
        ChangeIndex();
    }


    public void OnRightButtonClick()
    {
        // The last item closes the popup. So does an empty list, since itemIndex 0 >= -1.
        if (itemIndex >= Items.Count - 1)
        {
            HidePopup();
            return;
        }

        PageContainer.transform.GetChild(itemIndex).GetComponent<UITutorialPageItem>().SetState(false);
        itemIndex++;
        ChangeIndex();
    }

    private void ChangeIndex()
    {
        // With no items, the labels and buttons keep their previous content.
        if (!Items.Any())
        {
            return;
        }

        TutorialItem currentItem = Items.ElementAtOrDefault(itemIndex);
        if (currentItem == null)
        {
            return;
        }

        HeaderLabel.SetText(LocalizationManager.Instance.GetLocalizedValue(currentItem.Header));
        VideoPlayer.clip = currentItem.VideoClip;
        // The video surface is hidden for items without a clip.
        VideoTexture.gameObject.SetActive(VideoPlayer.clip != null);
        DescriptionLabel.SetText(LocalizationManager.Instance.GetLocalizedValue(currentItem.Description));

        PageContainer.gameObject.SetActive(Items.Any());
        PageContainer.transform.GetChild(itemIndex).GetComponent<UITutorialPageItem>().SetState(true);

        // The left button is disabled on the first item. The right button's label switches to the
        // last-page text on the final item.
        LeftButton.Interactable = (Items.Count > 1 && itemIndex != 0);
        LeftButton.GetComponentInChildren<TextMeshProUGUI>().SetText(LocalizationManager.Instance.GetLocalizedValue("Tutorial_LeftButton"));
        RightButton.GetComponentInChildren<TextMeshProUGUI>().SetText(itemIndex == Items.Count - 1 ? LocalizationManager.Instance.GetLocalizedValue("Tutorial_RightButton_Last") : LocalizationManager.Instance.GetLocalizedValue("Tutorial_RightButton"));

        // Runs each time an item is displayed, not only on its first view.
        GlobalDataController.Instance.Settings.UnlockTutorial(currentItem.Id);
    }

    public virtual void UpdatePopup()
    {
        ClearPageItems();

        bool firstPageAdded = false;
        foreach (TutorialItem item in Items)
        {
            UITutorialPageItem pageItem = Instantiate(PrefabController.Instance.UITutorialPageItem, Vector3.zero, Quaternion.identity, PageContainer.transform).GetComponent<UITutorialPageItem>();
            // Only the first indicator starts active.
            pageItem.SetState(!firstPageAdded);
            firstPageAdded = true;
        }

        ChangeIndex();
    }

    protected void ClearPageItems()
    {
        foreach (Transform child in PageContainer.transform)
        {
            Destroy(child.gameObject);
        }

        // Resetting the index makes a rebuild always start at the first item.
        itemIndex = 0;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);

        // Closing resets the game speed to x1, clears the selected component and unblocks camera
        // and key input.
        WorldController.Instance.SetGameSpeed(GameSpeed.Speedx1, false);
        UIController.Instance.SelectedComponent = null;
        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
    }

    public virtual void ClearItems()
    {
        Items.Clear();
        UpdatePopup();
    }

    public virtual void AddItem(TutorialItem item, bool update = true)
    {
        Items.Add(item);

        if (update)
        {
            UpdatePopup();
        }
    }

    public void AddItems(List<TutorialItem> items)
    {
        foreach (TutorialItem item in items)
        {
            // Passing false rebuilds once after the loop instead of once per item.
            AddItem(item, false);
        }

        UpdatePopup();
    }
}

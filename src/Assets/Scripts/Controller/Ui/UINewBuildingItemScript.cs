/*
 * Shows one newly unlocked building entry, taking its icon and name from the action button passed
 * to Init and showing the count. Clicking it sends a flying effect carrying the count to that
 * button. It also shows the tutorial for trade, storage, industry or port buildings while that
 * tutorial is still unlocked. Unless the new items mode is Connections, the click then closes the
 * new items view and restores normal play.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UINewBuildingItemScript : MonoBehaviour
{
    private UIActionButtonScript DestinationActionButton;
    private int Count = 0;
    [Header("Game Objects")]
    public Image Icon;
    public TextMeshProUGUI CounterText;
    public TextMeshProUGUI BuildingLabel;

    /// <summary>
    /// Init stores the button that OnButtonClick later reads for the effect target and BuildType.
    /// </summary>
    public void Init(int count, UIActionButtonScript destinationActionButton)
    {
        Count = count;
        this.DestinationActionButton = destinationActionButton;
        this.CounterText.SetText(count.ToString());
        this.Icon.sprite = destinationActionButton.Icon;
        this.BuildingLabel.SetText(Helper.GetBuildTypeName(destinationActionButton.BuildType));
    }

    public void OnButtonClick()
    {
        // Check if destination button is set
        if (this.DestinationActionButton != null)
        {
            // Start building item effect movement
            StartCoroutine(Helper.CreateNewBuildingItemEffect(this.DestinationActionButton, transform.position, Count));
        }

        if (DestinationActionButton.BuildType == BuildType.Trade && GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Trade))
        {
            GlobalDataController.Instance.ShowTutorial(TutorialType.Trade);
        }

        if (DestinationActionButton.BuildType == BuildType.Storage && GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Storage))
        {
            GlobalDataController.Instance.ShowTutorial(TutorialType.Storage);
        }

        if (DestinationActionButton.BuildType == BuildType.Industry && GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Industry))
        {
            GlobalDataController.Instance.ShowTutorial(TutorialType.Industry);
        }

        if (DestinationActionButton.BuildType == BuildType.Port && GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Port))
        {
            GlobalDataController.Instance.ShowTutorial(TutorialType.Port);
        }

        // In Connections mode the click ends here, leaving the container, game speed and input
        // blocks as they are.
        if (WorldController.Instance.NewBuildingItemsMode == NewBuildingItemsMode.Connections)
        {
            return;
        }

        UIController.Instance.SelectedComponent = null;
        // The container is hidden by setting its CanvasGroup alpha to 0; its GameObject stays
        // active.
        UIController.Instance.NewBuildingItemsContainer.GetComponent<CanvasGroup>().alpha = 0;

        // Game speed returns to x1 and the mode to None. Season city appearances and the monthly
        // summary event are then set up, before camera and key input are unblocked.
        WorldController.Instance.SetGameSpeed(GameSpeed.Speedx1, false);
        WorldController.Instance.NewBuildingItemsMode = NewBuildingItemsMode.None;
        WorldController.Instance.GenerateCityAppearancesForSeason();
        WorldController.Instance.SetMonthlySummaryEvent();

        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
    }
}

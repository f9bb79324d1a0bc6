using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    [SerializeField]
    private float buildToolTipFadeSpeed = 5f;

    private float buildToolTipFadeValue = 0;

    private int buildToolTipFadeDirection = 0;
    private bool prevShowConnectionMode = false;

    private bool showConnectionMode = false;

    public Canvas Canvas;
    public ControlMode ControlMode;

    public UIComponent SelectedComponent;

    [Header("UI Panels")] [ReadOnly]
    public bool ContainerVisibility = false;

    public GameObject GameOverPanel;
    public GameObject SuccessPanel;

    public static UIController Instance;

    [Header("UI Container")]
    public GameObject RequestedResourcesFirstRow;

    public GameObject RequestedResourcesSecondRow;
    public GameObject RequestedResourcesValue;
    public GameObject BuildingButtonContainer;
    public GameObject ConnectionsContainer;
    public UISeasonPanel SeasonContainer;
    public GameObject KnowledgePanel;
    public GameObject HelpContainer;
    public GameObject ResourceCombinationsContainer;
    public GameObject BuildingUIContainer;
    public GameObject BuildingUIPopupContainer;
    public GameObject ResourceAmountUIContainer;
    public GameObject UIInformationContainer;
    public GameObject UIInformationTopAreaContainer;
    public GameObject UIInformationBottomAreaContainer;
    public GameObject DraggingPanel;
    public GameObject HexTileUIContainer;
    public GameObject MapObjectConnectionsPanel;
    public GameObject NewBuildingItemsContainer;
    public GameObject NewBuildingItemsContainerItems;
    public GameObject NotificationContainer;
    public GameObject PausePanel;
    public GameObject TogglePanels;
    public GameObject UpgradeCardContainer;
    public GameObject UpgradeCardContainerItems;

    [Header("UI Components")]
    public UIDeleteButtonContainerScript UIDeleteButtonContainer;

    public TextMeshProUGUI CheatLabel;
    public TextMeshProUGUI PostProcessingLabel;

    [Header("UI Tooltips")]
    public GameObject UIBuildToolTip;

    public GameObject UISeasonToolTip;

    [Header("UI Values")]
    public TextMeshProUGUI PeopleLabel;

    public TextMeshProUGUI KnowledgeLabel;
    public TextMeshProUGUI LevelTimeLevel;
    public TextMeshProUGUI LevelGoalLabel;
    public TextMeshProUGUI NewBuildingItemsMessage;

    [ReadOnly]
    public GameObject SelectedBuildOption;

    [ReadOnly]
    public BuildType SelectedBuildType;

    public Image PauseImage;
    public Image SpeedImage;
    public TextMeshProUGUI SpeedLabel;

    [ReadOnly]
    public bool ValidBuild;

    public Image RequestedResourcesProgressBar;
    public Image RequestedResourcesPreview;

    [Header("UI Action Buttons")]
    public UIActionButtonScript ConnectionButton;
    public UIActionButtonScript TradeButton;
    public UIActionButtonScript IndustryButton;
    public UIActionButtonScript StorageButton;
    public UIActionButtonScript PortButton;
    public UIActionRemoveScript RemoveButton;

    public bool ShowConnectionMode
    {
        get { return showConnectionMode; }
        set
        {
            prevShowConnectionMode = showConnectionMode;
            showConnectionMode = value;

            if (ShowConnectionMode == prevShowConnectionMode)
                return;

            WorldController.Instance.ResetBuildMode();

            if (ShowConnectionMode)
            {
                UIInformationBottomAreaContainer.SetActive(false);
                TogglePanels.SetActive(false);
            }
            else
            {
                UIInformationBottomAreaContainer.SetActive(true);
                TogglePanels.SetActive(true);
            }

            foreach (var tile in WorldController.Instance.HexTiles)
            {
                tile.UpdateHexTileShaderByConnectionMode();
            }
        }
    }

    public void SetBuildType(BuildType buildType)
    {
        SelectedBuildType = buildType;

        if (buildType == BuildType.Trade)
        {
            WorldController.Instance.ShowResourceSprites = true;
        }

        WorldController.Instance.UpdateUpgradableBuildings();
    }

    public void ShowActionButtonToolTip(BuildType buildType, GameObject transformObject)
    {
        this.buildToolTipFadeDirection = 1;
        var buildToolTip = Instance.UIBuildToolTip.GetComponent<BuildToolTipScript>();

        buildToolTip.BuildingLabel.SetText(Helper.GetBuildTypeName(buildType));

        buildToolTip.BuildingDescriptionLabel.SetText(Helper.GetBuildTypeDescription(buildType));

        var descriptionNote = Helper.GetBuildTypeDescriptionNote(buildType);

        buildToolTip.BuildingDescriptionNoteLabel.SetText(descriptionNote);

        buildToolTip.BuildingDescriptionNoteContainer.SetActive(descriptionNote != "-");

        UIBuildToolTip.transform.position = transformObject.transform.position;
    }

    public void ClearSeasonToolTip()
    {
        foreach (Transform toolTipItem in Instance.UISeasonToolTip.transform)
        {
            Destroy(toolTipItem.gameObject);
        }
    }

    public void AddSeasonToolTipMessage(SeasonType seasonType)
    {
        var seasonToolTipItem = Instantiate(PrefabController.Instance.UISeasonToolTipItem, Vector2.zero,
            Quaternion.identity, Instance.UISeasonToolTip.transform);

        seasonToolTipItem.GetComponent<SeasonToolTipScript>()
            .Message.SetText(Helper.SeasonTypeToString(seasonType));
    }

    public void HideActionButtonToolTip()
    {
        this.buildToolTipFadeDirection = -1;
        this.buildToolTipFadeValue = 0;
    }


    public void UpdateUI()
    {
        WorldController.Instance.People = WorldController.Instance.Buildings.OfType<CityMapObject>().Sum(i=> i.People);

        Instance.LevelGoalLabel.SetText(CampaignData.GetCampaignLocalizedValue(WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.CampaignGoal));
        Instance.PeopleLabel.SetText(WorldController.Instance.People.ToString());
        Instance.KnowledgeLabel.SetText(Mathf.CeilToInt(WorldController.Instance.TotalKnowledge).ToString());

        var span = System.TimeSpan.FromSeconds(Mathf.Min(3599,WorldController.Instance.CurrentLevelTime));
        Instance.LevelTimeLevel.SetText($"{span.Minutes:00}:{span.Seconds:00}");

        if (!PopupController.Instance.PortMapObjectPopupScript.IsVisible())
            return;

        PopupController.Instance.PortMapObjectPopupScript.UpdateImportResourceBalance();
        PopupController.Instance.PortMapObjectPopupScript.UpdateExportResourceBalance();
    }

    public void ShowUI()
    {
        WorldController.Instance.PlayingTimeInterrupted = false;

        BuildingUIContainer.SetActive(true);
        NotificationContainer.SetActive(true);

        UIInformationContainer.SetActive(true);
        UIInformationTopAreaContainer.SetActive(true);
        UIInformationBottomAreaContainer.SetActive(true);
        TogglePanels.SetActive(true);

        if (WorldController.Instance.IsInMonthTransition)
        {
            NewBuildingItemsContainer.SetActive(true);
        }
    }

    public void HideUI()
    {
        WorldController.Instance.PlayingTimeInterrupted = true;

        BuildingUIContainer.SetActive(false);
        NotificationContainer.SetActive(false);
        UIInformationContainer.SetActive(false);
        UIInformationTopAreaContainer.SetActive(false);
        TogglePanels.SetActive(false);

        if (WorldController.Instance.IsInMonthTransition)
        {
            NewBuildingItemsContainer.SetActive(false);
        }
    }

    public void HideBuildingUI()
    {
        UIInformationBottomAreaContainer.SetActive(false);
        WorldController.Instance.ResetBuildMode();
    }

    public void ShowBuildingUI()
    {
        UIInformationBottomAreaContainer.SetActive(true);
    }

    public void Init()
    {
        Instance = this;
    }

    void Start()
    {
        if (Instance != null)
        {
            return;
        }

        Init();
    }

    void Update()
    {
        if (UIBuildToolTip == null)
            return;

        buildToolTipFadeValue += Time.deltaTime * buildToolTipFadeDirection * buildToolTipFadeSpeed;
        buildToolTipFadeValue = Mathf.Clamp(buildToolTipFadeValue, 0, 1);
        UIBuildToolTip.GetComponent<CanvasGroup>().alpha = buildToolTipFadeValue;
        UIBuildToolTip.SetActive(buildToolTipFadeValue != 0);
    }
}

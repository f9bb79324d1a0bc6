using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    [SerializeField] private bool accessible;
    public int ScrollBarIndex;
    public LevelItem LevelItem;
    public CampaignData CampaignData;

    [Header("General items")]
    public GameObject MainContainer;
    public GameObject GoalContainer;
    public GameObject BestTimeContainer;
    public Button GoalButton;
    public TextMeshProUGUI LevelGoalText;

    [Header("Map items")]
    public Image BorderImage;
    public Image WithoutCriticalSituationImage;
    public TextMeshProUGUI CountryNameLabel;
    public Image CountryMapBorderImage;
    public Image CountryMapImage;

    [Header("Level items")]
    public TextMeshProUGUI BesttimeLabel;
    public TextMeshProUGUI BesttimeValue;
    public TextMeshProUGUI CityAmountLabel;
    public TextMeshProUGUI CityAmountValue;
    public TextMeshProUGUI LandmarkLabel;
    public Image LandmarkImage;
    public TextMeshProUGUI BuildingsLabel;
    public TextMeshProUGUI ResourceLabel;
    public TextMeshProUGUI SeasonLabel;
    
    [Header("Panels")]
    public GameObject BuildingsContainer;
    public GameObject ResourcesContainer;
    public GameObject SeasonsContainer;
    public GameObject NotAccessiblePanel;
    public GameObject DemoPanel;

    public bool Accessible
    {
        get { return accessible; }
        set
        {
            accessible = value;
            UpdateLevelAvailablity();
        }
    }

    public void ScrollToLevelClick()
    {
        LevelController.Instance.ScrollToIndex(ScrollBarIndex);
    }

    private void UpdateLevelAvailablity()
    {
        BorderImage.color = accessible ? GameColors.Level_BorderImage : GameColors.Level_BorderImage_Disabled;
        CountryNameLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        CountryMapBorderImage.color =
            accessible ? GameColors.Level_MapBorderImage : GameColors.Level_MapBorderImage_Disabled;

        BesttimeLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        BesttimeValue.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        LandmarkLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        CityAmountLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        CityAmountValue.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        LandmarkLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        LandmarkImage.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        BuildingsLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        ResourceLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;
        SeasonLabel.color = accessible ? GameColors.Level_FontColor : GameColors.Level_FontColor_Disabled;

        GoalButton.gameObject.SetActive(accessible);

        BesttimeLabel.gameObject.SetActive(accessible);
        BestTimeContainer.gameObject.SetActive(accessible);
        BesttimeValue.gameObject.SetActive(accessible);
        CityAmountLabel.gameObject.SetActive(accessible);
        CityAmountValue.gameObject.SetActive(accessible);
        LandmarkLabel.gameObject.SetActive(accessible);
        LandmarkImage.gameObject.SetActive(accessible);
        BuildingsLabel.gameObject.SetActive(accessible);
        CountryMapBorderImage.gameObject.SetActive(accessible);
        CountryMapImage.gameObject.SetActive(accessible);
        ResourceLabel.gameObject.SetActive(accessible);
        SeasonLabel.gameObject.SetActive(accessible);

        NotAccessiblePanel.gameObject.SetActive(!accessible);
        DemoPanel.gameObject.SetActive(LevelItem.IsDemoLevel);
        
        WithoutCriticalSituationImage.gameObject.SetActive(accessible && LevelItem.Completed
                                                                      && LevelItem.CriticalSituationType !=
                                                                      CriticalSituationType.NotCompleted);
        
        BuildingsContainer.gameObject.SetActive(accessible);
        ResourcesContainer.gameObject.SetActive(accessible);
        SeasonsContainer.gameObject.SetActive(accessible);

        foreach (Transform item in BuildingsContainer.transform)
        {
            item.gameObject.SetActive(accessible);
        }

        foreach (Transform item in ResourcesContainer.transform)
        {
            item.gameObject.SetActive(accessible);
        }

        foreach (Transform item in SeasonsContainer.transform)
        {
            item.gameObject.SetActive(accessible);
        }
    }

    public void ScaleUp()
    {
        LeanTween.scale(gameObject, Vector3.one, 0.25f);
    }

    public void ScaleDown()
    {
        LeanTween.scale(gameObject, Vector3.one * 0.8f, 0.25f);
    }

    public void ToggleContainer()
    {
        var state = MainContainer.activeInHierarchy;

        MainContainer.SetActive(!state);
        GoalContainer.SetActive(state);
        DemoPanel.SetActive(LevelItem.IsDemoLevel ? !state : false);

        SoundController.Instance.PlaySound(SoundController.Instance.UITurnCard);
    }

    public void LoadLevelPreview()
    {
        if (string.IsNullOrEmpty(LevelItem.Name))
        {
            CountryNameLabel.SetText(string.Empty);
            return;
        }

        try
        {
            string campaignTxt =
                (Resources.Load($"{LevelController.Instance.CurrentWorld.Key}/{LevelItem.Name}") as
                    TextAsset).text;

            var settings = LoadingController.GetJsonSerializerSettings();
            
            CampaignData = JsonConvert.DeserializeObject<CampaignData>(campaignTxt, settings);
            CountryNameLabel.SetText(LocalizationManager.Instance.GetLocalizedValue(string.Format("{0}_Level_{1}_Name",
                LevelController.Instance.CurrentWorld.Key, CampaignData.LevelId)));

            CountryMapImage.sprite = Resources.Load<Sprite>(
                $"{LevelController.Instance.CurrentWorld.Key}/{LevelItem.Name}_Sprite");
            LevelGoalText.SetText(CampaignData.GetCampaignLocalizedValue(CampaignData.LevelConfiguration.CampaignGoal));
            
            var levelClear = WithoutCriticalSituationImage.GetComponent<LocalizedText>();
            levelClear.Key = LevelItem.CriticalSituationType == CriticalSituationType.UpToDate ? "LevelScreen_LevelItem_CompletedWithoutCriticalSituation_InCurrentBesttime" : "LevelScreen_LevelItem_CompletedWithoutCriticalSituation_NotInBesttime";
            levelClear.UpdateTranslation();
            WithoutCriticalSituationImage.gameObject.SetActive(LevelItem.Completed
                                                               && LevelItem.CriticalSituationType !=
                                                               CriticalSituationType.NotCompleted);
            
            WithoutCriticalSituationImage.color = LevelItem.CriticalSituationType == CriticalSituationType.UpToDate
                ? GameColors.Font_Green
                : GameColors.Font_Yellow;

            var span = TimeSpan.FromSeconds(Mathf.Min(3599, LevelItem.Besttime));
            BesttimeValue.SetText(!LevelItem.Completed
                ? $"-"
                : $"{span.Minutes:00}:{span.Seconds:00}");

            CityAmountValue.SetText(CampaignData.LevelConfiguration.StartCityPlacements.Count().ToString());

            bool showLandmarkStatus = LevelItem.Id >= 17 && LevelItem.Unlocked;

            LandmarkLabel.gameObject.SetActive(showLandmarkStatus);
            LandmarkImage.gameObject.SetActive(showLandmarkStatus);
            if (showLandmarkStatus)
            {
                bool foundLandmark = CampaignData.Items.Any(i =>
                    i.CountryCity != CountryCity.None);

                LandmarkImage.sprite =
                    foundLandmark ? PrefabController.Instance.UICheck : PrefabController.Instance.UICross;

                LandmarkImage.color = foundLandmark ? GameColors.Font_Green : GameColors.Font_Red;
            }

            var actionButtons = CampaignData.LevelConfiguration.ActionButtons
                .Where(ab => ab.Available && ab.BuildType != BuildType.Connection);

            foreach (var actionButton in actionButtons)
            {
                var buttonObj = Instantiate(PrefabController.Instance.UIBuildingIcon, Vector3.zero, Quaternion.identity,
                    BuildingsContainer.transform);

                buttonObj.GetComponent<Image>().sprite = Helper.GetBuildingSprite(actionButton.BuildType);

                var tp = buttonObj.GetComponent<ToolTipPopup>();
                tp.TextAlignment = SpriteAlignment.TopCenter;
                var localizedText = tp.GetComponent<LocalizedText>();
                localizedText.Key = $"Building_{actionButton.BuildType}";
                localizedText.Text = tp.GetComponent<TextMeshProUGUI>();
                localizedText.UpdateTranslation();
            }

            var mapObjectsWithResources = CampaignData.LevelConfiguration.Events.OfType<ILevelRequestedResource>();

            var directResources = mapObjectsWithResources.OfType<LevelRequestedResource>();
            var randomResources = mapObjectsWithResources.OfType<LevelRandomRequestedResource>();

            var seperateRandomResources = randomResources
                .SelectMany(r => r.AvailableResourceTypes).ToList();
            var seperateDirectResources = directResources
                .Select(r => r.ResourceType).ToList();

            var resources = seperateDirectResources
                .Union(seperateRandomResources)
                .OrderBy(r => r)
                .Select(r => r)
                .Distinct();

            foreach (var resource in resources)
            {
                var resourceButtonObj = Instantiate(PrefabController.Instance.UILevelResourceIcon,
                    Vector3.zero,
                    Quaternion.identity,
                    ResourcesContainer.transform);

                resourceButtonObj.GetComponent<Image>().sprite = Helper.GetResourceSprite(resource);

                var tp = resourceButtonObj.GetComponent<ToolTipPopup>();
                tp.TextAlignment = SpriteAlignment.TopCenter;
                var localizedText = tp.GetComponent<LocalizedText>();
                localizedText.Key = $"Resource_{resource}";
                localizedText.Text = tp.GetComponent<TextMeshProUGUI>();
                localizedText.UpdateTranslation();
            }

            var seasons = new List<Season>
                {Season.Spring, Season.Summer, Season.Autumn, Season.Winter};

            if (CampaignData.LevelConfiguration.Season.Active)
            {
                foreach (var season in seasons)
                {
                    var seasonObj = Instantiate(PrefabController.Instance.UISeasonPrefab,
                        Vector3.zero,
                        Quaternion.identity,
                        SeasonsContainer.transform);

                    seasonObj.name = $"Season_{season}";

                    var image = seasonObj.GetComponent<Image>();

                    var tp = seasonObj.GetComponent<ToolTipPopup>();
                    tp.TextAlignment = SpriteAlignment.TopCenter;
                    var localizedText = tp.GetComponent<LocalizedText>();
                    localizedText.Key = $"Season_{season}";
                    localizedText.Text = tp.GetComponent<TextMeshProUGUI>();
                    localizedText.UpdateTranslation();

                    image.rectTransform.sizeDelta = season == CampaignData.LevelConfiguration.Season.StartSeason
                        ? new Vector2(24, 24)
                        : new Vector2(16, 16);
                    image.sprite =
                        Helper.GetSeasonSprite(season,
                            true);
                }
            }
            else
            {
                foreach (var season in seasons)
                {
                    var seasonObj = Instantiate(PrefabController.Instance.UISeasonPrefab,
                        Vector3.zero,
                        Quaternion.identity,
                        SeasonsContainer.transform);

                    seasonObj.name = $"Season_{season}";

                    var image = seasonObj.GetComponent<Image>();

                    var tp = seasonObj.GetComponent<ToolTipPopup>();
                    tp.TextAlignment = SpriteAlignment.TopCenter;
                    
                    var localizedText = tp.GetComponent<LocalizedText>();
                    var isActive = season == CampaignData.LevelConfiguration.Season.StartSeason;
                    string active = isActive ? "Active" : "Inactive";
                    localizedText.Key = $"Season_{season}_{active}";
                    localizedText.Text = tp.GetComponent<TextMeshProUGUI>();
                    localizedText.UpdateTranslation();

                    image.rectTransform.sizeDelta = season == CampaignData.LevelConfiguration.Season.StartSeason
                        ? new Vector2(26, 26)
                        : new Vector2(20, 20);
                    image.sprite =
                        Helper.GetSeasonSprite(season, isActive);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void Init(int index, LevelItem levelItem)
    {
        ScrollBarIndex = index;
        LevelItem = levelItem;
        Accessible = levelItem.Unlocked;
        LoadLevelPreview();
    }
}

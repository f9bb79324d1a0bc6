/*
 * Shows one city upgrade effect in the UI. SetUpgradeItem stores the item and refreshes right
 * away. The refresh picks a tooltip localization key and a sprite by effect family, fills "{x}"
 * with the percentage from Helper, and colours the background by the city level. It relies on a
 * LocalizedText component on the same object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CityUpgradeItemScript : MonoBehaviour
{
    private ToolTipPopup ToolTip;
    /// <summary>
    /// Holds the item from the last SetUpgradeItem call and stays null until then.
    /// UpdateCityUpgrade reads it without a check.
    /// </summary>
    private CityUpgradeItem cityUpgradeItem;

    #region Gameobjects
    [Header("Game Objects")]
    public Image Background;
    public Image UpgradeImage;

    #endregion Gameobjects

    #region Methods

    /// <summary>
    /// Enum values that share a tooltip are grouped, so Knowledge10, 20 and 25 all use one key and
    /// one sprite. Trade and industry speed share the production-speed sprite but keep separate
    /// keys. An unlisted type leaves the previous Key and sprite in place.
    /// </summary>
    private void UpdateCityUpgrade()
    {
        var localizedText = GetComponent<LocalizedText>();

        switch (cityUpgradeItem.UpgradeType)
        {
            case UpgradeType.ResourceRequest5:
            case UpgradeType.ResourceRequest10:
            case UpgradeType.ResourceRequest20:
            case UpgradeType.ResourceRequest25:
                localizedText.Key = "GameScene_CityUpgrade_ResourceRequest_Tooltip";
                UpgradeImage.sprite = PrefabController.Instance.UICityUpgrade_ResourceRequest;
                break;
            case UpgradeType.TradeProductionSpeed10:
            case UpgradeType.TradeProductionSpeed20:
                localizedText.Key = "GameScene_CityUpgrade_TradeProductionSpeed_Tooltip";
                UpgradeImage.sprite = PrefabController.Instance.UICityUpgrade_ProductionSpeed;
                break;
            case UpgradeType.IndustryProductionSpeed15:
                localizedText.Key = "GameScene_CityUpgrade_IndustryProductionSpeed_Tooltip";
                UpgradeImage.sprite = PrefabController.Instance.UICityUpgrade_ProductionSpeed;
                break;
            case UpgradeType.Knowledge10:
            case UpgradeType.Knowledge20:
            case UpgradeType.Knowledge25:
                localizedText.Key = "GameScene_CityUpgrade_Knowledge_Tooltip";
                UpgradeImage.sprite = PrefabController.Instance.UICityUpgrade_Knowledge;
                break;
            case UpgradeType.Growth10:
            case UpgradeType.Growth15:
            case UpgradeType.Growth20:
                localizedText.Key = "GameScene_CityUpgrade_Growth_Tooltip";
                UpgradeImage.sprite = PrefabController.Instance.UICityUpgrade_Growth;
                break;
            case UpgradeType.TransportSpeed20:
            case UpgradeType.TransportSpeed25:
                localizedText.Key = "GameScene_CityUpgrade_TransportSpeed_Tooltip";
                UpgradeImage.sprite = PrefabController.Instance.UICityUpgrade_TransportSpeed;
                break;
        }

        // The lookup runs after the switch, so it uses the key just chosen. Helper supplies the
        // percentage string that replaces {x}.
        localizedText.UpdateTranslation(LocalizationManager.Instance.GetLocalizedValue(localizedText.Key).Replace("{x}", Helper.GetUpgradeTypePercentage(cityUpgradeItem.UpgradeType)));

        Background.color = GetBackgroundColorForCityLevel();
    }

    /// <summary>
    /// Trade and Industry are blue, Storage and Commerce are orange, and every other level,
    /// including Worker and Science, is green.
    /// </summary>
    private Color GetBackgroundColorForCityLevel()
    {
        switch (cityUpgradeItem.UpgradeLevel)
        {
            case CityUpgradeLevel.TradeCity:
            case CityUpgradeLevel.IndustryCity:
                return GameColors.UIUpgradeItem_Blue;
            case CityUpgradeLevel.StorageCity:
            case CityUpgradeLevel.CommerceCity:
                return GameColors.UIUpgradeItem_Orange;
            default:
                return GameColors.UIUpgradeItem_Green;
        }
    }

    /// <summary>
    /// The refresh is synchronous, so the display matches the item as soon as this returns.
    /// </summary>
    public void SetUpgradeItem(CityUpgradeItem upgradeItem)
    {
        this.cityUpgradeItem = upgradeItem;
        UpdateCityUpgrade();
    }

    #endregion Methods

    void Start()
    {
       ToolTip = GetComponent<ToolTipPopup>();
    }
}

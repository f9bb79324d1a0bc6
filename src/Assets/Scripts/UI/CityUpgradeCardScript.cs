/*
 * Builds a card for one city upgrade level. SetCityUpgradeType records the level, sets a localized
 * header and picks the icon. AddItem then spawns one line item per upgrade effect under
 * ProsAndConsContainer. Each item gets the card's current level, the city reference and a
 * localized effect text with its number filled in. Call SetCityUpgradeType and assign
 * CityMapObjectRef before any AddItem, because both values are copied into an item when it is
 * created.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CityUpgradeCardScript : MonoBehaviour
{
    /// <summary>
    /// Level from the last SetCityUpgradeType call. It is copied into each item when AddItem runs,
    /// so items made before a level change keep the old value.
    /// </summary>
    public CityUpgradeLevel CityUpgrade;
    /// <summary>
    /// City reference handed to every item that AddItem spawns.
    /// </summary>
    public CityMapObject CityMapObjectRef;

    [Header("Game Objects")]
    public Doozy.Engine.UI.UIButton Button;
    public TextMeshProUGUI HeaderText;
    public Image Icon;
    public GameObject ProsAndConsContainer;


    /// <summary>
    /// There is no default branch, so a level without a case leaves the current sprite unchanged.
    /// </summary>
    private void SetIcon(CityUpgradeLevel cityUpgradeType)
    {
        switch (cityUpgradeType)
        {
            case CityUpgradeLevel.WorkerCity:
                this.Icon.sprite = PrefabController.Instance.UICityUpgrade_WorkerCity;
                break;
            case CityUpgradeLevel.TradeCity:
                this.Icon.sprite = PrefabController.Instance.UICityUpgrade_TradeCity;
                break;
            case CityUpgradeLevel.IndustryCity:
                this.Icon.sprite = PrefabController.Instance.UICityUpgrade_IndustryCity;
                break;
            case CityUpgradeLevel.ScienceCity:
                this.Icon.sprite = PrefabController.Instance.UICityUpgrade_ScienceCity;
                break;
            case CityUpgradeLevel.StorageCity:
                this.Icon.sprite = PrefabController.Instance.UICityUpgrade_StorageCity;
                break;
            case CityUpgradeLevel.CommerceCity:
                this.Icon.sprite = PrefabController.Instance.UICityUpgrade_CommerceCity;
                break;
        }
    }
    
    /// <summary>
    /// An unknown level throws here. When called from SetCityUpgradeType, CityUpgrade has already
    /// been assigned by then, but the icon has not been set.
    /// </summary>
    private string GetHeaderTextForUpgradeType(CityUpgradeLevel cityUpgradeType)
    {
        switch (cityUpgradeType)
        {
            case CityUpgradeLevel.WorkerCity: return LocalizationManager.Instance.GetLocalizedValue("CityUpgradeCardItem_WorkerCity");
            case CityUpgradeLevel.TradeCity: return LocalizationManager.Instance.GetLocalizedValue("CityUpgradeCardItem_TradeCity");
            case CityUpgradeLevel.IndustryCity: return LocalizationManager.Instance.GetLocalizedValue("CityUpgradeCardItem_IndustryCity");
            case CityUpgradeLevel.ScienceCity: return LocalizationManager.Instance.GetLocalizedValue("CityUpgradeCardItem_ScienceCity");
            case CityUpgradeLevel.StorageCity: return LocalizationManager.Instance.GetLocalizedValue("CityUpgradeCardItem_StorageCity");
            case CityUpgradeLevel.CommerceCity: return LocalizationManager.Instance.GetLocalizedValue("CityUpgradeCardItem_CommerceCity");
            default:
                throw new System.Exception("CityUpgradeType could not be found in function \"GetHeaderTextForUpgradeType()\".");
        }
    }

    /// <summary>
    /// Fills the "{x}" placeholder of a shared localized text with the number carried in the enum
    /// value. For example, ResourceRequest20 takes the ResourceRequest text and replaces {x} with
    /// "20". Unlisted types throw.
    /// </summary>
    private string GetCityUpgradeTypeText(UpgradeType cityUpgradeType)
    {
        switch (cityUpgradeType)
        {
            case UpgradeType.TradeProductionSpeed10: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_TradeProductionSpeed").Replace("{x}", "10");
            case UpgradeType.TradeProductionSpeed20: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_TradeProductionSpeed").Replace("{x}", "20");
            case UpgradeType.IndustryProductionSpeed15: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_IndustryProductionSpeed").Replace("{x}", "15");
            case UpgradeType.ResourceRequest5: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_ResourceRequest").Replace("{x}", "5");
            case UpgradeType.ResourceRequest10: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_ResourceRequest").Replace("{x}", "10");
            case UpgradeType.ResourceRequest20: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_ResourceRequest").Replace("{x}", "20");
            case UpgradeType.ResourceRequest25: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_ResourceRequest").Replace("{x}", "25");
            case UpgradeType.Knowledge10: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_Knowledge").Replace("{x}", "10");
            case UpgradeType.Knowledge20: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_Knowledge").Replace("{x}", "20");
            case UpgradeType.Knowledge25: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_Knowledge").Replace("{x}", "25");
            case UpgradeType.Growth10: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_Growth").Replace("{x}", "10");
            case UpgradeType.Growth15: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_Growth").Replace("{x}", "15");
            case UpgradeType.Growth20: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_Growth").Replace("{x}", "20");
            case UpgradeType.TransportSpeed20: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_TransportSpeed").Replace("{x}", "20");
            case UpgradeType.TransportSpeed25: return LocalizationManager.Instance.GetLocalizedValue("GameScene_CityUpgrade_TransportSpeed").Replace("{x}", "25");
            default:
                throw new System.Exception("CityUpgradeType could not be found in function \"GetCityUpgradeTypeText()\".");
        }
    }
  
    /// <summary>
    /// The level is stored first so that later AddItem calls pass it on to their items.
    /// </summary>
    public void SetCityUpgradeType(CityUpgradeLevel cityUpgradeLevel)
    {
        this.CityUpgrade = cityUpgradeLevel;
        this.HeaderText.SetText(GetHeaderTextForUpgradeType(cityUpgradeLevel));

        SetIcon(cityUpgradeLevel);
    }

    /// <summary>
    /// Each call appends a new child and nothing clears earlier ones, so adding the same type twice
    /// shows it twice. An unmapped type throws only after the item has already been instantiated.
    /// </summary>
    public void AddItem(UpgradeType cityUpgradeType)
    {
        var uiItem = Instantiate(PrefabController.Instance.UICityUpgradeCardItem, Vector2.zero, Quaternion.identity, this.ProsAndConsContainer.transform);
        var uiItemScript = uiItem.GetComponent<UICityUpgradeCardItemScript>();

        // These values are copied now, at creation time, not read from the card later.
        uiItemScript.CityUpgrade = this.CityUpgrade;
        uiItemScript.CityMapObjectRef = CityMapObjectRef;
        uiItemScript.SetText(GetCityUpgradeTypeText(cityUpgradeType));
    }
}

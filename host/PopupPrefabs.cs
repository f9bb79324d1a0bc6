// PrefabController's popup and upgrade prefabs: the upgrade icons over a city or an industry, the city upgrade cards
// with their lines, a city's upgrade items (city popup) and a row of the resource combinations popup.
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    partial void BuildPopupPrefabs(PrefabController prefabs)
    {
        var cityIcon = UpgradeIconPrefab<UIUpgradeCityIconScript>("UICityUpgradeIcon");
        cityIcon.GetComponent<Button>().onClick.AddPersistentListener(cityIcon.OnUpgradeCityClick);
        prefabs.UICityUpgradeIcon = cityIcon.gameObject;
        var industryIcon = UpgradeIconPrefab<UIUpgradeIndustryIconScript>("UIIndustryUpgradeIcon");
        industryIcon.GetComponent<Button>().onClick.AddPersistentListener(industryIcon.OnUpgradeIndustryClick);
        prefabs.UIIndustryUpgradeIcon = industryIcon.gameObject;
        prefabs.UICityUpgradeCard = CityUpgradeCardPrefab();
        prefabs.UICityUpgradeCardItem = CityUpgradeCardItemPrefab();
        prefabs.UICityUpgradeItem = CityUpgradeItemPrefab();
        prefabs.UIResourceCombinationItem = ResourceCombinationItemPrefab();
    }

    // The icon over an upgradeable building (BuildingUIContainer); a click opens the upgrade.
    private static T UpgradeIconPrefab<T>(string name) where T : MonoBehaviour
    {
        var icon = Prefab(name);
        icon.AddComponent<Image>().sprite = new Sprite { name = name };
        icon.AddComponent<Button>();
        icon.AddComponent<UIComponent>();
        return icon.AddComponent<T>();
    }

    // A card of the upgrade choice: the whole card is its button (the icon's script adds the chosen upgrade to it).
    private static GameObject CityUpgradeCardPrefab()
    {
        var card = Prefab("UICityUpgradeCard");
        card.AddComponent<Image>();
        var script = card.AddComponent<CityUpgradeCardScript>();
        script.Button = card.AddComponent<UIButton>();
        script.HeaderText = Label("UpgradeCardHeader", card.transform);
        script.Icon = Ui("UpgradeCardIcon", card.transform).AddComponent<Image>();
        script.ProsAndConsContainer = Ui("ProsAndConsContainer", card.transform);
        script.ProsAndConsContainer.AddComponent<VerticalLayoutGroup>();
        return card;
    }

    private static GameObject CityUpgradeCardItemPrefab()
    {
        var item = Prefab("UICityUpgradeCardItem");
        item.AddComponent<UICityUpgradeCardItemScript>().ItemText = Label("UpgradeCardItemText", item.transform);
        return item;
    }

    // An upgrade of the city (city popup, upgrades tab): its icon with the upgrade's tooltip ({x} filled in by the script).
    private static GameObject CityUpgradeItemPrefab()
    {
        var item = Prefab("UICityUpgradeItem");
        var script = item.AddComponent<CityUpgradeItemScript>();
        script.Background = item.AddComponent<Image>();
        script.UpgradeImage = Ui("UpgradeImage", item.transform).AddComponent<Image>();
        item.AddComponent<LocalizedText>().KeyHasPlaceholder = true;
        item.AddComponent<ToolTipPopup>();
        return item;
    }

    // One resource group of the resource combinations popup: level 1 -> result, level 2 pair -> result, level 3 -> result.
    private static GameObject ResourceCombinationItemPrefab()
    {
        var item = Prefab("UIResourceCombinationItem");
        item.AddComponent<HorizontalLayoutGroup>();
        var script = item.AddComponent<ResourceCombinationScript>();
        script.Resource_Name = Label("ResourceCombinationName", item.transform);
        UIStockResource Slot(string name)
        {
            var slot = StockResourceSlot(name, item.transform);
            slot.gameObject.AddComponent<LocalizedText>();
            slot.gameObject.AddComponent<ToolTipPopup>();
            return slot;
        }
        script.Resource_Level1 = Slot("Resource_Level1");
        script.Resource_Level1_Result = Slot("Resource_Level1_Result");
        script.Resource_Level2_1 = Slot("Resource_Level2_1");
        script.Resource_Level2_2 = Slot("Resource_Level2_2");
        script.Resource_Level2_Result = Slot("Resource_Level2_Result");
        script.Resource_Level3_1 = Slot("Resource_Level3_1");
        script.Resource_Level3_2 = Slot("Resource_Level3_2");
        script.Resource_Level3_3 = Slot("Resource_Level3_3");
        script.Resource_Level3_Result = Slot("Resource_Level3_Result");
        return item;
    }
}

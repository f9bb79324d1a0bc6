/*
 * Fills a panel that describes one resource group's production chain. SetResourceGroup writes the
 * group's name and the input and result types of the one-input and two-input recipes, then
 * UpdateSlots shows each type's icon on its slot. It also points the slot's LocalizedText at the
 * key "Resource_" plus the type name, with its tooltip aligned to the top center. SetResourceGroup
 * never sets the three-input fields, so they keep whatever was assigned before, and their slots
 * only get text when the type is not None.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourceCombinationScript : MonoBehaviour
{
    /// <summary>
    /// Recipe data: level 1 turns one input into a result, level 2 combines two inputs, and level 3
    /// combines three.
    /// </summary>
    [Header("Gameplay properties")]
    public ResourceType ResourceType_Level1_1;
    public ResourceType ResourceType_Level1_Result;
    public ResourceType ResourceType_Level2_1;
    public ResourceType ResourceType_Level2_2;
    public ResourceType ResourceType_Level2_Result;
    /// <summary>
    /// The level 3 fields are not assigned by SetResourceGroup.
    /// </summary>
    public ResourceType ResourceType_Level3_1;
    public ResourceType ResourceType_Level3_2;
    public ResourceType ResourceType_Level3_3;
    public ResourceType ResourceType_Level3_Result;

    /// <summary>
    /// One UI slot per recipe field above, each filled by UpdateSlots with the matching type.
    /// </summary>
    [Header("Game Objects")]
    public TextMeshProUGUI Resource_Name;
    public UIStockResource Resource_Level1;
    public UIStockResource Resource_Level1_Result;
    public UIStockResource Resource_Level2_1;
    public UIStockResource Resource_Level2_2;
    public UIStockResource Resource_Level2_Result;
    public UIStockResource Resource_Level3_1;
    public UIStockResource Resource_Level3_2;
    public UIStockResource Resource_Level3_3;
    public UIStockResource Resource_Level3_Result;

    /// <summary>
    /// Pushes the recipe fields into the slots; it has to run after the fields change, as
    /// SetResourceGroup does.
    /// </summary>
    private void UpdateSlots()
    {    
        // Level 1 and 2 slots are always filled, even when a field is None.
        Resource_Level1.SetResourceIcon(ResourceType_Level1_1);

        var localizedText = Resource_Level1.GetComponent<LocalizedText>();
        // The key is built from the enum name; e.g. ResourceType.Planks gives Resource_Planks.
        localizedText.Key = string.Format("Resource_{0}", ResourceType_Level1_1);
        var toolTipPopup = Resource_Level1.GetComponent<ToolTipPopup>();
        toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
        // The ToolTipPopup sits on the slot's own GameObject, so the text found through it is the
        // slot's TextMeshProUGUI, which the LocalizedText then writes to.
        localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();

        Resource_Level1_Result.SetResourceIcon(ResourceType_Level1_Result);

        localizedText = Resource_Level1_Result.GetComponent<LocalizedText>();
        localizedText.Key = string.Format("Resource_{0}", ResourceType_Level1_Result);
        toolTipPopup = Resource_Level1_Result.GetComponent<ToolTipPopup>();
        toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
        localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();
      
        Resource_Level2_1.SetResourceIcon(ResourceType_Level2_1);

        localizedText = Resource_Level2_1.GetComponent<LocalizedText>();
        localizedText.Key = string.Format("Resource_{0}", ResourceType_Level2_1);
        // Same setup as the other slots, with the text looked up on the slot directly.
        Resource_Level2_1.GetComponent<ToolTipPopup>().TextAlignment = SpriteAlignment.TopCenter;
        localizedText.Text = Resource_Level2_1.GetComponent<TextMeshProUGUI>();

        Resource_Level2_2.SetResourceIcon(ResourceType_Level2_2);

        localizedText = Resource_Level2_2.GetComponent<LocalizedText>();
        localizedText.Key = string.Format("Resource_{0}", ResourceType_Level2_2);
        toolTipPopup = Resource_Level2_2.GetComponent<ToolTipPopup>();
        toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
        localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();

        Resource_Level2_Result.SetResourceIcon(ResourceType_Level2_Result);

        localizedText = Resource_Level2_Result.GetComponent<LocalizedText>();
        localizedText.Key = string.Format("Resource_{0}", ResourceType_Level2_Result);
        toolTipPopup = Resource_Level2_Result.GetComponent<ToolTipPopup>();
        toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
        localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();

        // Level 3 slots still get an icon for None, but their localization is left untouched, so
        // an unused slot keeps whatever key it had.
        Resource_Level3_1.SetResourceIcon(ResourceType_Level3_1);
        if(ResourceType_Level3_1 != ResourceType.None)
        {
           localizedText = Resource_Level3_1.GetComponent<LocalizedText>();
            localizedText.Key = string.Format("Resource_{0}", ResourceType_Level3_1);
            Resource_Level3_1.GetComponent<ToolTipPopup>().TextAlignment = SpriteAlignment.TopCenter;
            localizedText.Text = Resource_Level3_1.GetComponent<TextMeshProUGUI>();
        }

        Resource_Level3_2.SetResourceIcon(ResourceType_Level3_2);
        if (ResourceType_Level3_2 != ResourceType.None)
        {
            localizedText = Resource_Level3_2.GetComponent<LocalizedText>();
            localizedText.Key = string.Format("Resource_{0}", ResourceType_Level3_2);
            toolTipPopup = Resource_Level3_2.GetComponent<ToolTipPopup>();
            toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
            localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();
        }

        Resource_Level3_3.SetResourceIcon(ResourceType_Level3_3);
        if (ResourceType_Level3_3 != ResourceType.None)
        {
            localizedText = Resource_Level3_3.GetComponent<LocalizedText>();
            localizedText.Key = string.Format("Resource_{0}", ResourceType_Level3_3);
            toolTipPopup = Resource_Level3_3.GetComponent<ToolTipPopup>();
            toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
            localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();
        }

        // The level 3 result follows the same rule as the level 3 inputs.
        Resource_Level3_Result.SetResourceIcon(ResourceType_Level3_Result);

        if (ResourceType_Level3_Result != ResourceType.None)
        {
            localizedText = Resource_Level3_Result.GetComponent<LocalizedText>();
            localizedText.Key = string.Format("Resource_{0}", ResourceType_Level3_Result);
            toolTipPopup = Resource_Level3_Result.GetComponent<ToolTipPopup>();
            toolTipPopup.TextAlignment = SpriteAlignment.TopCenter;
            localizedText.Text = toolTipPopup.GetComponent<TextMeshProUGUI>();
        }
    }

    /// <summary>
    /// Selects the recipes for a group and refreshes the slots. A group with no case leaves the
    /// fields as they were, so the slots show the previous recipes under the new name.
    /// </summary>
    public void SetResourceGroup(ResourceGroupType resourceGroup)
    {
        // The name is set before the switch, so it updates even for a group with no case.
        Resource_Name.SetText(Helper.GetResourceName(resourceGroup));

        // In most cases level 2 reuses the level 1 input together with a second type.
        switch (resourceGroup) {
            case ResourceGroupType.Wood:
                ResourceType_Level1_1 = ResourceType.Wood;
                ResourceType_Level1_Result = ResourceType.Planks;
                ResourceType_Level2_1 = ResourceType.Wood;
                ResourceType_Level2_2 = ResourceType.Stone;
                ResourceType_Level2_Result = ResourceType.Furniture;
                break;
            case ResourceGroupType.Grapes: 
                ResourceType_Level1_1 = ResourceType.Grapes;
                ResourceType_Level1_Result = ResourceType.Wine;
                ResourceType_Level2_1 = ResourceType.Grapes;
                ResourceType_Level2_2 = ResourceType.Sugar;
                ResourceType_Level2_Result = ResourceType.Grapejuice;
                break;
            case ResourceGroupType.Potatos:
                ResourceType_Level1_1 = ResourceType.Potatos;
                ResourceType_Level1_Result = ResourceType.Alcohol;
                ResourceType_Level2_1 = ResourceType.Potatos;
                ResourceType_Level2_2 = ResourceType.Grapes;
                ResourceType_Level2_Result = ResourceType.Booze;
                break;
            // Cow level 2 takes Wood, the base type of the Wood group.
            case ResourceGroupType.Cow: 
                ResourceType_Level1_1 = ResourceType.Cow;
                ResourceType_Level1_Result = ResourceType.Milk;
                ResourceType_Level2_1 = ResourceType.Cow;
                ResourceType_Level2_2 = ResourceType.Wood;
                ResourceType_Level2_Result = ResourceType.Leather;
                break;
            case ResourceGroupType.Iron: 
                ResourceType_Level1_1 = ResourceType.IronOre;
                ResourceType_Level1_Result = ResourceType.Steel;
                ResourceType_Level2_1 = ResourceType.IronOre;
                ResourceType_Level2_2 = ResourceType.Wood;
                ResourceType_Level2_Result = ResourceType.Tools;
                break;
            // Wheat level 2 takes Milk, the level 1 result of the Cow group.
            case ResourceGroupType.Wheat: 
                ResourceType_Level1_1 = ResourceType.Wheat;
                ResourceType_Level1_Result = ResourceType.Flour;
                ResourceType_Level2_1 = ResourceType.Wheat;
                ResourceType_Level2_2 = ResourceType.Milk;
                ResourceType_Level2_Result = ResourceType.Bread;
                break;
            // Gold differs: its level 2 recipe starts from GoldBar, the level 1 result, rather
            // than from GoldOre.
            case ResourceGroupType.Gold: 
                ResourceType_Level1_1 = ResourceType.GoldOre;
                ResourceType_Level1_Result = ResourceType.GoldBar;
                ResourceType_Level2_1 = ResourceType.GoldBar;
                ResourceType_Level2_2 = ResourceType.IronOre;
                ResourceType_Level2_Result = ResourceType.Jewelry;
                break;
            // Sheep level 2 takes Leather, the level 2 result of the Cow group.
            case ResourceGroupType.Sheep: 
                ResourceType_Level1_1 = ResourceType.Sheep;
                ResourceType_Level1_Result = ResourceType.Wool;
                ResourceType_Level2_1 = ResourceType.Sheep;
                ResourceType_Level2_2 = ResourceType.Leather;
                ResourceType_Level2_Result = ResourceType.Clothes;
                break;
            // Fish level 2 takes Steel, the level 1 result of the Iron group.
            case ResourceGroupType.Fish: 
                ResourceType_Level1_1 = ResourceType.Fish;
                ResourceType_Level1_Result = ResourceType.CookingOil;
                ResourceType_Level2_1 = ResourceType.Fish;
                ResourceType_Level2_2 = ResourceType.Steel;
                ResourceType_Level2_Result = ResourceType.TinCan;
                break;
        }

        // Slots are refreshed for every group, including groups with no case.
        UpdateSlots();      
    }
}

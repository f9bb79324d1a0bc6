/*
 * Mirrors an industry's crafting inputs, output stock and tradeable stock into three lists of UI
 * slots, and shows its production state. SetMapObject binds the industry, the tab handler and the
 * transport component that UpdatePopup reads. Each UpdatePopup clears all slots, refills them per
 * resource type and rewires the clicks. A left click on a trade slot moves one item into crafting,
 * a right click on a crafting slot moves it back, and both then call UpdatePopup again. Update and
 * LateUpdate refresh the progress bar and the screen position every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IndustryMapObjectPopupScript : MapObjectPopup
{
    [ReadOnly]
    public IndustryMapObject IndustryMapObjectRef;
    public TransportComponentScript TransportComponent;

    // Crafting resources
    public List<UIStockResource> CraftingResources;

    // Output
    public List<UIStockResource> StockItems;

    // Available Trade resources
    public List<UIStockResource> AvailableTradeResources;
    public GameObject ProductionContainer;
    public GameObject ProductionTradeContainer;

    // Producing resource
    public UIStockResource ProducingResource;
    public TextMeshProUGUI ProducingValueLabel;
    public Image ProgressBarFill;
    public Image WarnIcon;
    public TextMeshProUGUI IndustryLevelLabel;


    public TextMeshProUGUI ProducedResourcesValueLabel;
    public Image ProducedResourcesIndicator;


    #region Resource Actions
    /// <summary>
    /// While production runs, only types already in crafting are accepted. Otherwise a new type
    /// needs the number of crafting types to be below ResourceLevel. Example: with ResourceLevel 2,
    /// the industry idle and types A and B in crafting, a click on C is ignored and a click on A
    /// goes through.
    /// </summary>
    private void AddResourceToCraftingSlot(UIStockResource resource)
    {
        if (IndustryMapObjectRef.ProductionState)
        {
            if (IndustryMapObjectRef.CraftingResources.Resources.Any(cr => cr.ResourceType == resource.ResourceType) == false)
            {
                return;
            }
        }
        else
        {
            if (IndustryMapObjectRef.CraftingResources.Resources.Any(cr => cr.ResourceType == resource.ResourceType) == false
                && IndustryMapObjectRef.CraftingResources.Resources.Count() >= (int)IndustryMapObjectRef.ResourceLevel)
            {
                return;
            }
        }

        // Moves one item from stock to crafting, then lets the industry recompute what it produces
        // from the new inputs.
        IndustryMapObjectRef.CraftingResources.AddResource(resource.ResourceType);
        IndustryMapObjectRef.ResourcesInStock.RemoveResource(resource.ResourceType, true);
        IndustryMapObjectRef.UpdateProducingResource();

        GetNextFreeAvailableCraftingResourceItem(resource.ResourceType).SetResource(resource.ResourceType);

        UpdatePopup();
    }

    private void RemoveResourceFromCraftingSlot(UIStockResource resource)
    {
        IndustryMapObjectRef.CraftingResources.RemoveResource(resource.ResourceType, false);
        IndustryMapObjectRef.ResourcesInStock.AddResource(resource.ResourceType);
        IndustryMapObjectRef.UpdateProducingResource();

        // When idle, emptied crafting entries are dropped so the slot can take another type. While
        // producing, the entry is kept, which keeps the type addable under
        // AddResourceToCraftingSlot's rule.
        if (IndustryMapObjectRef.ProductionState == false)
        {
            IndustryMapObjectRef.CraftingResources.RemoveEmptySlots();
        }
        else
        {
            CraftingResources.First(cr => cr.ResourceType == resource.ResourceType).SetResource(ResourceType.None);
        }

        UpdatePopup();
    }
    #endregion

    #region Resource UI Updates
    /// <summary>
    /// Slots from index MaxStock onward are disabled. Each type holding items then takes the next
    /// empty slot and shows its count, and types with zero items are skipped.
    /// </summary>
    private void UpdateStockItems()
    {
        // Reset all output slots first
        for (int i = 0; i < StockItems.Count; i++)
        {
            StockItems[i].SetEnabled(i < IndustryMapObjectRef.MaxStock);
            StockItems[i].StockMapObjectRef = IndustryMapObjectRef;
            StockItems[i].ResourceType = ResourceType.None;
            StockItems[i].ResourceStorageIndicator.SetActive(false);
            StockItems[i].SetResourceIcon(ResourceType.None, false);
            StockItems[i].UpdateItemCounter(0);
        }

        // Update stock resources
        foreach (var produceResource in IndustryMapObjectRef.ResourcesInStock.Resources)
        {
            int resourceTypeCount = produceResource.Items.Count();
            if (resourceTypeCount == 0)
            {
                continue;
            }

            UIStockResource stockSlot = GetNextFreeStockItem(produceResource.ResourceType);
            stockSlot.ResourceType = produceResource.ResourceType;
            stockSlot.SetResourceIcon(produceResource.ResourceType, false);
            stockSlot.UpdateItemCounter(resourceTypeCount);
        }
    }

    /// <summary>
    /// Only the first ResourceLevel slots are active; for example, ResourceLevel 3 shows slots 0 to
    /// 2.
    /// </summary>
    private void UpdateCraftingResources()
    {
        // Reset all crafting slots first
        for (int i = 0; i < CraftingResources.Count; i++)
        {
            CraftingResources[i].gameObject.SetActive(i < (int)IndustryMapObjectRef.ResourceLevel);
            CraftingResources[i].StockMapObjectRef = IndustryMapObjectRef;
            CraftingResources[i].ResourceType = ResourceType.None;
            CraftingResources[i].ResourceStorageIndicator.SetActive(false);
            CraftingResources[i].SetResourceIcon(ResourceType.None, false);
            CraftingResources[i].UpdateItemCounter(0);

            // Cleared because handlers are added below with +=, which would otherwise stack one
            // more call per refresh.
            CraftingResources[i]._onMouseButtonLeftClick = null;
            CraftingResources[i]._onMouseButtonRightClick = null;
        }

        // Sorting by type keeps each type in the same slot across refreshes. Types with zero items
        // keep their slot, drawn with SetResourceIcon's second argument true, and get no
        // right-click handler.
        foreach (var craftingResource in IndustryMapObjectRef.CraftingResources.Resources.OrderBy(r => r.ResourceType))
        {
            int resourceTypeCount = craftingResource.Items.Count();
            UIStockResource stockSlot = GetNextFreeAvailableCraftingResourceItem(craftingResource.ResourceType);
            stockSlot.ResourceType = craftingResource.ResourceType;
            stockSlot.SetResourceIcon(craftingResource.ResourceType, resourceTypeCount == 0);
            stockSlot.UpdateItemCounter(resourceTypeCount);

            if (resourceTypeCount > 0)
            {
                stockSlot._onMouseButtonRightClick += RemoveResourceFromCraftingSlot;
            }
        }
    }

    private void UpdateAvailableTradeResources()
    {
        // Reset all trade slots first
        for (int i = 0; i < AvailableTradeResources.Count; i++)
        {
            AvailableTradeResources[i].SetEnabled(i < IndustryMapObjectRef.MaxStock);
            AvailableTradeResources[i].StockMapObjectRef = IndustryMapObjectRef;
            AvailableTradeResources[i].ResourceType = ResourceType.None;
            AvailableTradeResources[i].ResourceStorageIndicator.SetActive(false);
            AvailableTradeResources[i].SetResourceIcon(ResourceType.None, false);
            AvailableTradeResources[i].UpdateItemCounter(0);

            AvailableTradeResources[i]._onMouseButtonLeftClick = null;
            AvailableTradeResources[i]._onMouseButtonRightClick = null;
        }

        // Same stock as UpdateStockItems, but sorted by type and given a left-click handler that
        // feeds crafting.
        foreach (var tradeResource in IndustryMapObjectRef.ResourcesInStock.Resources.OrderBy(r => r.ResourceType))
        {
            int resourceTypeCount = tradeResource.Items.Count();
            if (resourceTypeCount == 0)
            {
                continue;
            }

            UIStockResource tradeSlot = GetNextFreeAvailableTradeResourceItem(tradeResource.ResourceType);
            tradeSlot.ResourceType = tradeResource.ResourceType;
            tradeSlot.SetResourceIcon(tradeResource.ResourceType, false);
            tradeSlot.UpdateItemCounter(resourceTypeCount);
            tradeSlot._onMouseButtonLeftClick += AddResourceToCraftingSlot;
        }
    }
    #endregion

    private void TabChanged()
    {
        //If we don't update the popup here then we might work with outdated UIStockResource GameObjects
        UpdatePopup();
    }


    #region Get free slot
    public void SetMapObject(IndustryMapObject industryMapObject)
    {
        IndustryMapObjectRef = industryMapObject;
        MapObjectRef = industryMapObject;

        if (TabControlComponent != null)
        {
            // Clearing then assigning leaves TabChanged as the only tab-change handler when the
            // popup is rebound to another industry.
            TabControlComponent._onTabChanged = null;
            TabControlComponent._onTabChanged = TabChanged;
        }
        else
        {
            Debug.LogWarning("Popup does not have a TabControl!");
        }

        TransportComponent.StockMapObject = industryMapObject;
    }

    /// <summary>
    /// Returns the first slot already showing this type, or else the first empty one, so each type
    /// keeps one slot; returns null once every slot holds another type. The two lookups below work
    /// the same way.
    /// </summary>
    public UIStockResource GetNextFreeStockItem(ResourceType resourceType)
    {
        return StockItems.FirstOrDefault(i => i.ResourceType == resourceType || i.ResourceType == ResourceType.None);
    }

    public UIStockResource GetNextFreeAvailableTradeResourceItem(ResourceType resourceType)
    {
        return AvailableTradeResources.FirstOrDefault(i => i.ResourceType == resourceType || i.ResourceType == ResourceType.None);
    }

    public UIStockResource GetNextFreeAvailableCraftingResourceItem(ResourceType resourceType)
    {
        return CraftingResources.FirstOrDefault(i => i.ResourceType == resourceType || i.ResourceType == ResourceType.None);
    }


    #endregion


    #region Update
    /// <summary>
    /// Slots are rebuilt before the labels and the layout pass. The warn icon shows only while
    /// something is produced and either no visible connection to a city or storage exists, or the
    /// stock already holds MaxStock resource types and none of them is the produced one.
    /// </summary>
    public override void UpdatePopup()
    {
        UpdateCraftingResources();
        UpdateStockItems();
        UpdateAvailableTradeResources();

        //Show/Hide warn icon
        ////City must have enough slots to export all
        WarnIcon.enabled = IndustryMapObjectRef.ProducingResource != ResourceType.None &&
            (WorldController.Instance.GetConnectionToMapObject<StockMapObject>(IndustryMapObjectRef, BuildType.City | BuildType.Storage, ConnectionState.Visible) == null ||
            (IndustryMapObjectRef.ResourcesInStock.Resources.Count >= IndustryMapObjectRef.MaxStock && IndustryMapObjectRef.ResourcesInStock.Resources.Any(r => r.ResourceType == IndustryMapObjectRef.ProducingResource) == false));

        //Update producing resource
        ProducingResource.SetResourceIcon(IndustryMapObjectRef.ProducingResource);

        // Shown as a rounded percentage: 0.25 becomes "+25%" in upgrade green, and exactly 0
        // becomes "±0%" in black.
        int producingSpeedValue = Mathf.RoundToInt(IndustryMapObjectRef.ProductionSpeed * 100);
        ProducingValueLabel.SetText(
        producingSpeedValue == 0 ? string.Format("<color=#000>±{0}%</color>", producingSpeedValue) : string.Format("<color={0}>+{1}%</color>", Helper.Color32ToHex(GameColors.UIUpgradeItem_Green), producingSpeedValue)
        );

        //Update level
        IndustryLevelLabel.SetText(IndustryMapObjectRef.ResourceLevel.ToString());

        // Update Produced resources label
        ProducedResourcesValueLabel.SetText(string.Format("{0} / {1}", IndustryMapObjectRef.ProducedResources.ToString(), IndustryMapObjectRef.GetMaxProducedResourcesForResourceLevel()));
        ProducedResourcesIndicator.color = IndustryMapObjectRef.MaxProducedResourcesForResourceLevel() ? Color.green : Color.red;

        TransportComponent.UpdateStockResources();
        // Forcing the canvas update and toggling the VerticalLayoutGroup makes the layout
        // recalculate for the slots changed earlier in this call.
        Canvas.ForceUpdateCanvases();
        GetComponent<VerticalLayoutGroup>().enabled = false;
        GetComponent<VerticalLayoutGroup>().enabled = true;
    }
    #endregion

    private void Update()
    {
        // Polled each frame since progress advances between popup refreshes.
        ProgressBarFill.fillAmount = IndustryMapObjectRef.GetProducingProgress();
    }

    #region Update Position
    public override void LateUpdate()
    {
        base.LateUpdate();

        // Without an industry or its placeholder there is no point to follow.
        if (IndustryMapObjectRef == null || IndustryMapObjectRef.PopupPlaceholder == null)
        {
            return;
        }

        // Hidden with alpha rather than deactivation, so Update and LateUpdate keep running.
        CanvasGroup.alpha = IndustryMapObjectRef.IsVisibleOnMap ? 1 : 0;
        var popupPos = Camera.main.WorldToScreenPoint(IndustryMapObjectRef.PopupPlaceholder.transform.position);
        var rect = ((RectTransform)transform).rect;

        // Follows the placeholder but clamps the centre so the whole popup stays on screen and
        // clear of the top and bottom information areas. Example: width 200, screen width 1920 and
        // the point at x 1900 give max(100, min(1900, 1820)) = 1820.
        transform.position = new Vector3(
            Mathf.Max(rect.width / 2, Mathf.Min(popupPos.x, Screen.width - rect.width / 2)),
            Mathf.Max(rect.height / 2 + ((RectTransform)UIController.Instance.UIInformationBottomAreaContainer.transform).rect.height, Mathf.Min(popupPos.y, Screen.height - rect.height / 2 - ((RectTransform)UIController.Instance.UIInformationTopAreaContainer.transform).rect.height)),
            0
        );
    }
    #endregion
}

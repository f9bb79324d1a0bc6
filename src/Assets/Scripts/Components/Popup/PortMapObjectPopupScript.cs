/*
 * Port popup with three sections: the port's stock, an import basket and an export basket, each
 * drawn on a fixed list of UIStockResource slots. Each Update* method blanks every slot and drops
 * its click handlers, then fills slots from the port's resource groups. Import and export slots
 * are rewired so left click adds one unit to the basket and right click removes one; each change
 * recomputes the knowledge balance and the button state. OnImportClick and OnExportClick move the
 * basket units into or out of stock, adjust the port's Knowledge, and rebuild the slots.
 * SetMapObject must run before the base ShowPopup calls UpdatePopup.
 */
using Doozy.Engine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PortMapObjectPopupScript : MapObjectPopup
{
    /// <summary>
    /// Cached totals written by UpdateImportResourceBalance and UpdateExportResourceBalance and
    /// read by CanImport and CanExport. The Can methods are only current after a balance update.
    /// </summary>
    private int importBalance = 0;
    private int exportBalance = 0;

    /// <summary>
    /// The same object as the base MapObjectRef, typed as a port; both are set by SetMapObject.
    /// </summary>
    [ReadOnly]
    public PortMapObject PortMapObjectRef;

    public TransportComponentScript TransportComponent;

    public UITabControl TabControl;

    #region Stock
    [Header("Stock")]
    public List<UIStockResource> StockItems;

    #endregion Stock

    #region Import

    [Header("Import")]

    public TextMeshProUGUI ImportShipStateValue;

    public TextMeshProUGUI ImportShipArrivalTimeValue;

    public List<UIStockResource> ImportResources;

    public TextMeshProUGUI ImportBalanceLabel;

    public UIButton ImportButton;

    #endregion Import

    #region Export

    [Header("Export")]

    public TextMeshProUGUI ExportShipStateValue;

    public TextMeshProUGUI ExportShipArrivalTimeValue;

    public List<UIStockResource> ExportResources;

    public TextMeshProUGUI ExportBalanceLabel;

    public UIButton ExportButton;
    #endregion

    #region Functions

    #region Stock

    /// <summary>
    /// Every slot is blanked first so types that left stock disappear. Groups with no items are
    /// then skipped, so they take no slot.
    /// </summary>
    void UpdateStockItems()
    {
        for (int i = 0; i < StockItems.Count; i++)
        {
            StockItems[i].ResourceType = ResourceType.None;
            StockItems[i].StockMapObjectRef = PortMapObjectRef;
            StockItems[i].ResourceStorageIndicator.SetActive(false);

            StockItems[i].SetResourceIcon(ResourceType.None);
            StockItems[i].UpdateItemCounter(0);

            // No handler is attached afterwards, so stock slots are display only.
            StockItems[i]._onMouseButtonLeftClick = null;
        }

        foreach (StockResourceGroup resourceGroup in PortMapObjectRef.ResourcesInStock.Resources)
        {
            int items = resourceGroup.Items.Count();
            if (items > 0)
            {
                UIStockResource nextItem = GetNextFreeStockItem(resourceGroup.ResourceType);

                nextItem.ResourceType = resourceGroup.ResourceType;
                nextItem.SetResourceIcon(resourceGroup.ResourceType);
                nextItem.UpdateItemCounter(items);
            }
        }
    }

    /// <summary>
    /// Returns the slot already showing this type, or else an empty slot, or null if every slot
    /// holds another type. Slots are filled front to back after a reset, so empty slots only follow
    /// filled ones and a matching slot is found first.
    /// </summary>
    private UIStockResource GetNextFreeStockItem(ResourceType resourceType)
    {
        return StockItems.FirstOrDefault(i => i.ResourceType == resourceType || i.ResourceType == ResourceType.None);
    }
    #endregion stock

    #region Import

    /// <summary>
    /// Adds one unit of the slot's type to the import basket. The counter is then recounted across
    /// all basket groups, so units of one type spread over several groups are summed.
    /// </summary>
    private void AddResourceToImportResources(UIStockResource resource)
    {
        PortMapObjectRef.ImportingResources.AddResource(resource.ResourceType);
        resource.UpdateItemCounter(PortMapObjectRef.ImportingResources.Resources.SelectMany(i => i.Items).Count(r => r.ResourceType == resource.ResourceType));
        UpdateImportResourceBalance();
    }

    private void RemoveResourceFromImportResources(UIStockResource resource)
    {
        PortMapObjectRef.ImportingResources.RemoveResource(resource.ResourceType);
        resource.UpdateItemCounter(PortMapObjectRef.ImportingResources.Resources.SelectMany(i => i.Items).Count(r => r.ResourceType == resource.ResourceType));
        UpdateImportResourceBalance();
    }

    /// <summary>
    /// Adds a unit only while stock holds more of this type than the slot's Count. Example: with 3
    /// units in stock, a Count of 2 lets one more through, and a Count of 3 refuses it.
    /// </summary>
    private void AddResourceToExportResources(UIStockResource resource)
    {
        if (PortMapObjectRef.ResourcesInStock.Resources.SelectMany(i => i.Items).Count(r => r.ResourceType == resource.ResourceType) > resource.Count)
        {
            PortMapObjectRef.ExportingResources.AddResource(resource.ResourceType);
            resource.UpdateItemCounter(PortMapObjectRef.ExportingResources.Resources.SelectMany(i => i.Items).Count(r => r.ResourceType == resource.ResourceType));
            UpdateExportResourceBalance();
        }
    }

    private void RemoveResourceFromExportResources(UIStockResource resource)
    {
        PortMapObjectRef.ExportingResources.RemoveResource(resource.ResourceType);
        resource.UpdateItemCounter(PortMapObjectRef.ExportingResources.Resources.SelectMany(i => i.Items).Count(r => r.ResourceType == resource.ResourceType));
        UpdateExportResourceBalance();
    }

    public UIStockResource GetNextFreeImportStockItem(ResourceType resourceType)
    {
        return ImportResources.FirstOrDefault(i => i.ResourceType == resourceType || i.ResourceType == ResourceType.None);
    }

    /// <summary>
    /// Unlike UpdateStockItems, every basket group gets a slot even with zero items, so the slot
    /// stays clickable for adding units.
    /// </summary>
    public void UpdateImportStockItems()
    {
        for (int i = 0; i < ImportResources.Count; i++)
        {
            ImportResources[i].SetEnabled(true);
            ImportResources[i].StockMapObjectRef = PortMapObjectRef;
            ImportResources[i].ResourceType = ResourceType.None;
            ImportResources[i].SetResourceIcon(ResourceType.None);
            ImportResources[i].SetPointCosts(false);
            ImportResources[i].UpdateItemCounter(0);
            ImportResources[i]._onMouseButtonLeftClick = null;
            // Handlers are nulled before the += below, so repeated refreshes never stack duplicate
            // subscriptions.
            ImportResources[i]._onMouseButtonRightClick = null;
        }

        foreach (StockResourceGroup resource in PortMapObjectRef.ImportingResources.Resources)
        {
            int items = resource.Items.Count();
            UIStockResource nextItem = GetNextFreeImportStockItem(resource.ResourceType);

            nextItem.ResourceType = resource.ResourceType;
            nextItem.SetResourceIcon(resource.ResourceType);
            nextItem.SetPointCosts(PortMapObjectRef.GetImportPointsCostsForResource(resource.ResourceType));
            nextItem.UpdateItemCounter(items);
            nextItem._onMouseButtonLeftClick += AddResourceToImportResources;
            nextItem._onMouseButtonRightClick += RemoveResourceFromImportResources;
        }

        UpdateImportResourceBalance();
    }

    public void UpdateImportResourceBalance()
    {
        // Sum over groups of unit count times per-unit import cost. Example: 2 units costing 5
        // plus 1 unit costing 10 gives 20.
        importBalance = PortMapObjectRef.ImportingResources.Resources.Sum(r => r.Items.Count() * PortMapObjectRef.GetImportPointsCostsForResource(r.ResourceType));
        ImportBalanceLabel.SetText(importBalance.ToString());
        ImportButton.Interactable = CanImport();
    }

    /// <summary>
    /// Import requires an arrived ship, a positive balance, and a world TotalKnowledge at least
    /// equal to the balance; OnImportClick later deducts from the port's Knowledge.
    /// </summary>
    public bool CanImport()
    {
        if (PortMapObjectRef.ShipState != ShipState.Arrived
            || importBalance <= 0
            || WorldController.Instance.TotalKnowledge < importBalance)
        {
            return false;
        }

        // stock and import together must not hold more resource types than the stock allows
        var currentResourceTypesInStock = PortMapObjectRef.ResourcesInStock.Resources.Where(i => i.Items.Any()).Select(r => r.ResourceType).Union(PortMapObjectRef.ImportingResources.Resources.Where(i => i.Items.Any()).Select(r => r.ResourceType)).Distinct().Count();
        // Example: with MaxStock 3, stock holding two types and the basket two other types gives 4
        // distinct types, so import is refused.
        if (currentResourceTypesInStock > PortMapObjectRef.MaxStock)
        {
            return false;
        }

        // Per-type limit: for example, 4 basket units plus 7 in stock with MaxStockResourceAmount
        // 10 gives 11 > 10, so import is refused.
        foreach (var singleResource in PortMapObjectRef.ImportingResources.Resources)
        {
            if (singleResource.Items.Count + PortMapObjectRef.ResourcesInStock.Resources.Where(r => r.ResourceType == singleResource.ResourceType).SelectMany(i => i.Items).Count() > PortMapObjectRef.MaxStockResourceAmount)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The basket units are copied into a list first because the basket is changed below. The cost
    /// of a unit is only deducted when the stock accepts it, and each type that is refused at least
    /// once is recorded.
    /// </summary>
    public void OnImportClick()
    {
        var importingResources = PortMapObjectRef.ImportingResources.Resources.SelectMany(i => i.Items).ToList();
        var resourceTypesWithoutStock = new List<ResourceType>();

        foreach (var singleImportingResource in importingResources)
        {
            if (PortMapObjectRef.ResourcesInStock.AddResource(singleImportingResource.ResourceType))
            {
                PortMapObjectRef.Knowledge -= PortMapObjectRef.GetImportPointsCostsForResource(singleImportingResource.ResourceType);
            }
            else
            {
                if (!resourceTypesWithoutStock.Contains(singleImportingResource.ResourceType))
                {
                    resourceTypesWithoutStock.Add(singleImportingResource.ResourceType);
                }
            }
        }

        // Removes one basket unit for each listed unit whose type was never refused. If any unit
        // of a type was refused, all of that type's units stay in the basket.
        for (int i = importingResources.Count() - 1; i >= 0; i--)
        {
            if (!resourceTypesWithoutStock.Contains(importingResources[i].ResourceType))
            {
                PortMapObjectRef.ImportingResources.RemoveResource(importingResources[i].ResourceType, true);
            }
        }

        UpdateImportStockItems();
        SoundController.Instance.PlaySound(SoundController.Instance.Money);
        // The null-conditionals skip the achievement when no SteamController instance or
        // StatsAndAchievements exists.
        SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_IMPORT_EXPORT);
    }

    #endregion Import

    #region Export

    /// <summary>
    /// Exact-type lookup with no fallback to an empty slot; returns null when no slot shows the
    /// type.
    /// </summary>
    public UIStockResource GetExportStockItem(ResourceType resourceType)
    {
        return ExportResources.FirstOrDefault(i => i.ResourceType == resourceType);
    }

    public UIStockResource GetNextFreeExportStockItem(ResourceType resourceType)
    {
        return ExportResources.FirstOrDefault(i => i.ResourceType == resourceType || i.ResourceType == ResourceType.None);
    }

    /// <summary>
    /// Icon and counter colors are also reset, because a previous pass may have dimmed slots whose
    /// type was missing from stock.
    /// </summary>
    public void UpdateExportStockItems()
    {
        for (int i = 0; i < ExportResources.Count; i++)
        {
            ExportResources[i].SetEnabled(true);
            ExportResources[i].StockMapObjectRef = PortMapObjectRef;
            ExportResources[i].ResourceIcon.GetComponent<Image>().color = GameColors.IconColor;
            ExportResources[i].ResourceCounter.GetComponent<Image>().color = GameColors.ResourceCounterActive;
            ExportResources[i].ResourceType = ResourceType.None;
            ExportResources[i].SetResourceIcon(ResourceType.None);
            ExportResources[i].SetPointCosts(false);
            ExportResources[i].UpdateItemCounter(0);
            ExportResources[i]._onMouseButtonLeftClick = null;
            ExportResources[i]._onMouseButtonRightClick = null;
        }

        foreach (StockResourceGroup singleResourceGroup in PortMapObjectRef.ExportingResources.Resources)
        {
            int items = singleResourceGroup.Items.Count();
            UIStockResource nextItem = GetNextFreeExportStockItem(singleResourceGroup.ResourceType);
            // Availability is read from the stock slots, so UpdateStockItems must have run first;
            // UpdatePopup and OnExportClick call it before this. An unavailable slot is disabled
            // and dimmed but still gets its type, counter and handlers.
            var resourceAvailable = StockItems.Any(r => r.ResourceType == singleResourceGroup.ResourceType);

            nextItem.SetEnabled(resourceAvailable);

            if (!resourceAvailable)
            {
                nextItem.ResourceIcon.GetComponent<Image>().color = GameColors.IconColorTransparent;
                nextItem.ResourceCounter.GetComponent<Image>().color = GameColors.ResourceCounterInactive;
            }

            nextItem.ResourceType = singleResourceGroup.ResourceType;
            nextItem.SetResourceIcon(singleResourceGroup.ResourceType);
            nextItem.SetPointCosts(PortMapObjectRef.GetExportPointsCostsForResource(singleResourceGroup.ResourceType));
            nextItem.UpdateItemCounter(items);
            nextItem._onMouseButtonLeftClick += AddResourceToExportResources;
            nextItem._onMouseButtonRightClick += RemoveResourceFromExportResources;
        }

        UpdateExportResourceBalance();
    }

    public void UpdateExportResourceBalance()
    {
        // Same sum as the import balance, using per-unit export costs.
        exportBalance = PortMapObjectRef.ExportingResources.Resources.Sum(r => r.Items.Count() * PortMapObjectRef.GetExportPointsCostsForResource(r.ResourceType));
        ExportBalanceLabel.SetText(exportBalance.ToString());
        ExportButton.Interactable = CanExport();
    }

    /// <summary>
    /// Only checks the ship and a nonzero balance. Stock limits are enforced when units are added
    /// and again in OnExportClick.
    /// </summary>
    public bool CanExport()
    {
        if (PortMapObjectRef.ShipState != ShipState.Arrived
            || exportBalance == 0)
            return false;

        return true;
    }

    /// <summary>
    /// Groups and items are copied with ToList because RemoveResource changes them during the loop.
    /// Only types that have a stock slot are exported; each unit adds its export cost to the port's
    /// Knowledge and takes one unit from both stock and basket.
    /// </summary>
    public void OnExportClick()
    {
        foreach (var singleResourceGroup in PortMapObjectRef.ExportingResources.Resources.ToList())
        {
            if (StockItems.Any(r => r.ResourceType == singleResourceGroup.ResourceType))
            {
                foreach (var singleResourceItem in singleResourceGroup.Items.ToList())
                {
                    PortMapObjectRef.Knowledge += PortMapObjectRef.GetExportPointsCostsForResource(singleResourceGroup.ResourceType);
                    PortMapObjectRef.ResourcesInStock.RemoveResource(singleResourceGroup.ResourceType, true);
                    PortMapObjectRef.ExportingResources.RemoveResource(singleResourceGroup.ResourceType);
                }
            }
        }

        // Stock slots are rebuilt before export slots because export availability is read from
        // StockItems.
        UpdateStockItems();
        UpdateExportStockItems();
        SoundController.Instance.PlaySound(SoundController.Instance.Money);
        SteamController.Instance?.StatsAndAchievements.UnlockAchievement(AchievementType.FIRST_IMPORT_EXPORT);
    }

    #endregion Export
    #endregion Functions

    #region Init

    /// <summary>
    /// Sets the typed reference, the base MapObjectRef used by the base LateUpdate and HidePopup,
    /// and the transport component's target.
    /// </summary>
    public void SetMapObject(PortMapObject portMapObject)
    {
        PortMapObjectRef = portMapObject;
        MapObjectRef = portMapObject;
        TransportComponent.StockMapObject = portMapObject;
    }

    /// <summary>
    /// Stock is refreshed first so the export section sees current stock slots.
    /// </summary>
    public override void UpdatePopup()
    {
        UpdateStockItems();
        TransportComponent.UpdateStockResources();
        UpdateImportStockItems();
        UpdateExportStockItems();

        if (PortMapObjectRef.ShipState == ShipState.Arrived)
        {
            ImportShipStateValue.SetText(LocalizationManager.Instance.GetLocalizedValue("GameScene_PortPopup_NextShip_Arrived"));
            ExportShipStateValue.SetText(LocalizationManager.Instance.GetLocalizedValue("GameScene_PortPopup_NextShip_Arrived"));

            try
            {
                // Shows minutes and seconds only, so hours are dropped: 3725 seconds gives
                // "02:05". If TimeSpan.FromSeconds throws on an unusable value, the catch logs a
                // warning and the previous text stays.
                TimeSpan t = TimeSpan.FromSeconds(PortMapObjectRef.WaitingTime);
                ImportShipArrivalTimeValue.SetText(string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds));
                ExportShipArrivalTimeValue.SetText(string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds));
            }
            catch
            {
                Debug.LogWarning("Problem with ship waiting time.");
            }
        }
        else
        {
            ImportShipStateValue.SetText(LocalizationManager.Instance.GetLocalizedValue("GameScene_PortPopup_NextShip_OnItsWay"));
            ExportShipStateValue.SetText(LocalizationManager.Instance.GetLocalizedValue("GameScene_PortPopup_NextShip_OnItsWay"));

            try
            {
                // While the ship is on its way, ShipTime is shown instead of WaitingTime,
                // formatted the same way.
                TimeSpan t = TimeSpan.FromSeconds(PortMapObjectRef.ShipTime);
                ImportShipArrivalTimeValue.SetText(string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds));
                ExportShipArrivalTimeValue.SetText(string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds));
            }
            catch
            {
                Debug.LogWarning("Problem with 'on its way' ship time.");
            }
        }

        ImportShipStateValue.color = (PortMapObjectRef.ShipState == ShipState.Arrived) ? GameColors.Font_Green : GameColors.Font_Default;
        ExportShipStateValue.color = (PortMapObjectRef.ShipState == ShipState.Arrived) ? GameColors.Font_Green : GameColors.Font_Default;
    }

    #endregion init

    #region update functions

    /// <summary>
    /// The base method's early return only ends the base method, so this code also runs during the
    /// close animation. It then replaces the base alpha and position with an unclamped projection,
    /// whatever PopupMoveable is set to.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (PortMapObjectRef == null || PortMapObjectRef.PopupPlaceholder == null)
        {
            return;
        }

        CanvasGroup.alpha = ((RectTransform)transform).IsFullyVisibleFrom(Camera.main) ? 1 : 0;

        transform.position = Camera.main.WorldToScreenPoint(PortMapObjectRef.PopupPlaceholder.transform.position);
    }
    #endregion update functions
}

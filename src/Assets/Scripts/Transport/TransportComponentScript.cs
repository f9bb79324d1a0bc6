/*
 * Drives the transport panel of a stock building. The StockResources slots mirror the building's
 * stock, and the single TransportResource slot holds items loaded for transport. Start binds a
 * right click on the transport slot to ClearTransportResource and a left press to DragResource,
 * and UpdateStockResources rebinds each filled stock slot's left click to AddToTransportResource.
 * Loading moves items from ResourcesInStock into StockMapObject.TransportResources, clearing moves
 * them back, and dragging hands the loaded group to a TransportDragScript. UpdateStockResources
 * must run after any change to stock so that slot types, counts and click handlers match the
 * building again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TransportComponentScript : MonoBehaviour
{
    public StockMapObject StockMapObject;

    [Header("GameObjects")]
    public GameObject Popup;
    public UIStockResource[] StockResources;
    public UIStockResource TransportResource;

    /// <summary>
    /// Loads items of the clicked stock slot's type into the transport slot. The transport slot
    /// holds one type at a time, so a click on a different type while it is loaded is ignored.
    /// </summary>
    private void AddToTransportResource(UIStockResource stockResource)
    {
        if (TransportResource.ResourceType != ResourceType.None && TransportResource.ResourceType != stockResource.ResourceType)
        {
            return;
        }

        // The first load starts a fresh transport group tagged with this type, replacing any
        // earlier group object.
        if (TransportResource.ResourceType == ResourceType.None)
        {
            StockMapObject.TransportResources = new StockResourceGroup();
            StockMapObject.TransportResources.ResourceType = stockResource.ResourceType;
            TransportResource.ResourceType = stockResource.ResourceType;
            TransportResource.SetResourceIcon(stockResource.ResourceType);
        }

        // With either Shift key held, the whole stack shown on the slot is requested, otherwise a
        // single item; e.g. a slot showing 5 Wood loads up to 5.
        int resourceAmount = (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift)) ? stockResource.Count : 1;

        // Only items with no RequestedResourceItemRef are taken, so the result can be shorter than
        // requested, or empty.
        List<StockResourceItem> stockResourceItems = StockMapObject.ResourcesInStock.Resources
                .SelectMany(i => i.Items)
                .Where(r => r.ResourceType == stockResource.ResourceType && r.RequestedResourceItemRef == null)
                .Take(resourceAmount)
                .ToList();

        if (!stockResourceItems.Any())
        {
            return;
        }

        // For each selected item, one item of its type is removed from stock and a new item owned
        // by this building is added to the transport group.
        foreach (var resource in stockResourceItems)
        {
            StockMapObject.ResourcesInStock.RemoveResource(resource.ResourceType, true);
            StockMapObject.TransportResources.Items.Add(new StockResourceItem(resource.ResourceType, StockMapObject));
        }

        var newStockResourceGroup = StockMapObject.ResourcesInStock.Resources.FirstOrDefault(r => r.ResourceType == stockResource.ResourceType);

        int count = newStockResourceGroup == null ? 0 : newStockResourceGroup.Items.Count();

        // When the stock of this type has run out, the slot is blanked and all slots are rebuilt,
        // so the remaining groups shift over to fill the gap.
        if (count == 0)
        {
            stockResource.ResourceType = ResourceType.None;
            stockResource.SetResourceIcon(ResourceType.None);
            stockResource.UpdateItemCounter(0);
            UpdateStockResources();
        }
        else
        {
            stockResource.UpdateItemCounter(count);
        }

        TransportResource.UpdateItemCounter(StockMapObject.TransportResources.Items.Count());
    }

    /// <summary>
    /// Right-click handler of the transport slot: returns every loaded item to the building's
    /// stock, and does nothing when the slot is empty.
    /// </summary>
    private void ClearTransportResource(UIStockResource stockResource)
    {
        if (stockResource.ResourceType == ResourceType.None)
        {
            return;
        }

        int count = StockMapObject.TransportResources.Items.Count();

        // count drops by one per returned item, so it reaches zero once all loaded items have gone
        // back.
        foreach (var resource in StockMapObject.TransportResources.Items)
        {
            StockMapObject.ResourcesInStock.AddResource(resource.ResourceType);
            count--;
        }

        // Slots are rebuilt before the transport group is emptied below, so at this point they
        // still read the loaded items.
        UpdateStockResources();

        if (count == 0)
        {
            TransportResource.ResourceType = ResourceType.None;
            TransportResource.SetResourceIcon(ResourceType.None);
            TransportResource.UpdateItemCounter(0);

            StockMapObject.TransportResources.Items.Clear();
            StockMapObject.TransportResources.ResourceType = ResourceType.None;
            return;
        }

        TransportResource.UpdateItemCounter(count);
    }

    /// <summary>
    /// Left-press handler of the transport slot: starts dragging the loaded group, and does nothing
    /// when nothing is loaded. The popup hidden here is shown again by the drag item when the drop
    /// is refused or lands on nothing.
    /// </summary>
    public void DragResource(UIStockResource stockResource)
    {
        if(StockMapObject.TransportResources == null || StockMapObject.TransportResources.ResourceType == ResourceType.None)
        {
            return;
        }

        Popup.gameObject.SetActive(false);

        // The drag item is registered on WorldController and given the popup and origin before
        // Init reads the transport group for its icon and count.
        var go = Instantiate(PrefabController.Instance.UIResourceDragItem, Vector3.zero, Quaternion.identity, UIController.Instance.DraggingPanel.transform);
        WorldController.Instance.DraggingResourceItem = go.GetComponent<TransportDragScript>();
        WorldController.Instance.DraggingResourceItem.PopupRef = Popup;
        WorldController.Instance.DraggingResourceItem.OriginMapObject = StockMapObject;
        WorldController.Instance.DraggingResourceItem.Init(StockMapObject.TransportResources);
        SoundController.Instance.PlaySound(SoundController.Instance.DragResource);
    }

    /// <summary>
    /// Rebuilds all slots from StockMapObject: the transport slot shows the loaded type and count,
    /// or an empty slot when nothing is loaded.
    /// </summary>
    public void UpdateStockResources()
    {    
        if(StockMapObject.TransportResources == null || !StockMapObject.TransportResources.Items.Any())
        {
            TransportResource.ResourceType = ResourceType.None;
            TransportResource.StockMapObjectRef = StockMapObject;
            TransportResource.SetResourceIcon(ResourceType.None);
            TransportResource.UpdateItemCounter(0);
        }
        else
        {
            TransportResource.ResourceType = StockMapObject.TransportResources.ResourceType;
            TransportResource.StockMapObjectRef = StockMapObject;
            TransportResource.SetResourceIcon(StockMapObject.TransportResources.ResourceType);
            TransportResource.UpdateItemCounter(StockMapObject.TransportResources.Items.Count());
        }

        // Every stock slot is first reset to empty with no click handler, so slots without a
        // matching group end up blank and inert.
        foreach (var resource in StockResources)
        {
            resource.StockMapObjectRef = StockMapObject;
            resource.ResourceIcon.GetComponent<Image>().color = GameColors.IconColor;
            resource.ResourceCounter.GetComponent<Image>().color = GameColors.ResourceCounterActive;
            resource.ResourceType = ResourceType.None;
            resource.SetResourceIcon(ResourceType.None);
            resource.SetPointCosts(false);
            resource.UpdateItemCounter(0);
            resource._onMouseButtonLeftClick = null;
        }

        int stockResourceIndex = 0;
        // Non-empty groups are packed into slots from index 0 in ResourceType order; more
        // non-empty groups than StockResources entries would throw IndexOutOfRangeException.
        foreach (var resourceGroup in StockMapObject.ResourcesInStock.Resources.OrderBy(r => r.ResourceType))
        {
            int count = resourceGroup.Items.Count();
            if (count == 0)
            {
                continue;
            }

            StockResources[stockResourceIndex].ResourceType = resourceGroup.ResourceType;
            StockResources[stockResourceIndex].SetResourceIcon(resourceGroup.ResourceType);
            StockResources[stockResourceIndex].UpdateItemCounter(count);
            StockResources[stockResourceIndex]._onMouseButtonLeftClick = new UIStockResource.OnMouseButtonLeftClick(AddToTransportResource);                              
            stockResourceIndex++;
        }        
    }

    void Start()
    {
        TransportResource._onMouseButtonRightClick = null;
        TransportResource._onMouseButtonRightClick = new UIStockResource.OnMouseButtonRightClick(ClearTransportResource);
       
        TransportResource._onMouseButtonLeftDown = new UIStockResource.OnMouseButtonLeftDown(DragResource);
    }
   
}

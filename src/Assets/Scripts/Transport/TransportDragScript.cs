/*
 * Follows the mouse while a loaded transport group is dragged from a stock building, and delivers
 * the group on release. Init records the type and count and places count labels over each
 * connected building. Each LateUpdate then checks the hovered object, colors Selection to show
 * whether a drop there is allowed, and stores that result. Once the left button is up, a valid
 * target receives the items through TransferResources and any other drop shows the origin popup
 * again. Whatever the outcome, the labels are then removed, the drag references on WorldController
 * and UIController are cleared, and the item destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TransportDragScript : MonoBehaviour
{
    /// <summary>
    /// Result of the latest hover check, read when the mouse button is released.
    /// </summary>
    private bool IsCurrentTransportStateValid;
    /// <summary>
    /// Type and count of the dragged group as captured by Init; the count is not updated
    /// afterwards.
    /// </summary>
    private ResourceType ResourceType;
    private int ResourceCount;
    public StockMapObject OriginMapObject;

    [Header("GameObjects")]
    [ReadOnly] public GameObject PopupRef;
    public Image Selection;
    public Image Icon;
    public GameObject Counter;

    /// <summary>
    /// Both helpers cast to StockMapObject and read the destination's open transports from
    /// GetOpenTransports, one as a list of their resource types, the other as the number for a
    /// single type.
    /// </summary>
    List<ResourceType> GetOpenTransportResourceTypes(IConnectableMapObject destinationMapObject)
    {
        return ((StockMapObject)destinationMapObject).GetOpenTransports().Select(r => r.StockResourceItem.ResourceType).ToList();
    }

    int GetOpenTransportAmount(ResourceType resourceType, IConnectableMapObject destinationMapObject)
    {
        return ((StockMapObject)destinationMapObject).GetOpenTransports(resourceType).Count();
    }

    /// <summary>
    /// Hides the building and tile UI and places a counter over each connected building showing its
    /// stored items of the dragged type plus its open transports of that type; Trade and Landmark
    /// buildings get no counter.
    /// </summary>
    void ShowDestinationResourceAmount()
    {
        UIController.Instance.BuildingUIContainer.SetActive(false);
        UIController.Instance.BuildingUIPopupContainer.SetActive(false);
        UIController.Instance.HexTileUIContainer.SetActive(false);

        foreach (var connection in OriginMapObject.Connections)
        {
            // A connection can list this building at either end, so the other end is picked.
            IConnectableMapObject connectedMapObject = connection.MapObject_Origin == OriginMapObject ? connection.MapObject_Destination : connection.MapObject_Origin;
            if (connectedMapObject.BuildType == BuildType.Trade || connectedMapObject.BuildType == BuildType.Landmark)
            {
                continue;
            }
                  
            int openTransportAmount = GetOpenTransportAmount(ResourceType, connectedMapObject);
            int count = connectedMapObject.ResourcesInStock.Resources.Any(r => r.ResourceType == ResourceType) ? 
                connectedMapObject.ResourcesInStock.Resources
                .SelectMany(i => i.Items)
                .Where(r => r.ResourceType == ResourceType).Count() + openTransportAmount : openTransportAmount;

            var go = Instantiate(PrefabController.Instance.UIStockResource, Vector3.zero, Quaternion.identity, UIController.Instance.ResourceAmountUIContainer.transform);
            var stockResource = go.GetComponent<UIStockResource>();

            // The root Image of the spawned slot is dropped, so the counter shows without that
            // image.
            Destroy(stockResource.GetComponent<Image>());
            stockResource.StockMapObjectRef = (StockMapObject)connectedMapObject;
            stockResource.UpdatePositionInWorld = true;
            stockResource.ShowColorInCounter = true;
            stockResource.ShowCounterOnEmpty = true;
            stockResource.SetResource(ResourceType);
            stockResource.UpdateItemCounter(count);
        }
    }

    /// <summary>
    /// Undoes ShowDestinationResourceAmount: destroys every spawned counter and shows the
    /// containers it hid.
    /// </summary>
    static void HideDestinationResourceAmount()
    {
        foreach (Transform child in UIController.Instance.ResourceAmountUIContainer.transform) {
            Destroy(child.gameObject);
        }

        UIController.Instance.BuildingUIContainer.SetActive(true);
        UIController.Instance.BuildingUIPopupContainer.SetActive(true);
        UIController.Instance.HexTileUIContainer.SetActive(true);
    }

    public void Init(StockResourceGroup stockResourceGroup)
    {
        ResourceType = stockResourceGroup.ResourceType;
        ResourceCount = stockResourceGroup.Items.Count();
        ShowDestinationResourceAmount();
        Icon.sprite = Helper.GetResourceSprite(ResourceType);
        Counter.GetComponentInChildren<TextMeshProUGUI>().SetText(ResourceCount.ToString());
    }

    /// <summary>
    /// Creates one resource per loaded item, up to the destination's free room for this type, and
    /// returns the rest to the origin's stock. Example: 5 loaded, MaxStockResourceAmount 10, 4
    /// stored and 2 open transports leave room for 4, so 4 are created and 1 goes back. LateUpdate
    /// only allows a drop while stored plus open items stay below the maximum, so there is room for
    /// at least 1 here.
    /// </summary>
    public void TransferResources(IConnectableMapObject destinationMapObject)
    {
        int maxAmount = Mathf.Min(OriginMapObject.TransportResources.Items.Count, destinationMapObject.MaxStockResourceAmount - (destinationMapObject.GetResourcesInStock(ResourceType).Count() + GetOpenTransportAmount(ResourceType, destinationMapObject)));

        foreach (var resource in OriginMapObject.TransportResources.Items.Take(maxAmount))
        {
            Helper.CreateResource(resource, destinationMapObject, WorldController.Instance.CurrentSeason);
        }

        // The overflow is measured against ResourceCount from Init rather than the current item
        // list.
        if(ResourceCount > maxAmount)
        {
            for (int i = 0; i < ResourceCount - maxAmount; i++)
            {
                OriginMapObject.ResourcesInStock.AddResource(ResourceType);
            }
        }

        // The loaded items are cleared in every case, since each has either been sent on or
        // replaced by a stock item.
        OriginMapObject.TransportResources.Items.Clear();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Only a connectable object that is joined to the origin by a visible connection can be a
        // target.
        if (WorldController.Instance.HoveredMapObject != null && WorldController.Instance.HoveredMapObject is IConnectableMapObject)
        {
            IConnectableMapObject destinationMapObject = (IConnectableMapObject)WorldController.Instance.HoveredMapObject;

            if (WorldController.Instance.HasConnection(OriginMapObject, destinationMapObject, ConnectionState.Visible))
            {
                var openTransportResourceTypes = GetOpenTransportResourceTypes(destinationMapObject);
                var stockResourceTypes = destinationMapObject.ResourcesInStock.Resources.Select(r => r.ResourceType);
                // Types the destination stores or has open, used to test its limit of distinct
                // types (MaxStock).
                var combinedResourceTypes = openTransportResourceTypes.Union(stockResourceTypes).Distinct();
                int amount = destinationMapObject.GetResourcesInStock(ResourceType).Count() + 
                    GetOpenTransportAmount(ResourceType, destinationMapObject);

                // Since && binds tighter than ||, a drop is refused when the target is a Trade
                // building, when it already has MaxStock types and none of its stored items is of
                // the dragged type, or when stored plus open items of this type reach
                // MaxStockResourceAmount. Example: with MaxStock 3, Wood and Stone stored and Fish
                // open, a Milk drop is refused.
                if (destinationMapObject.BuildType == BuildType.Trade ||
                    (combinedResourceTypes.Count() >= destinationMapObject.MaxStock
                    && !destinationMapObject.ResourcesInStock.Resources
                    .SelectMany(i => i.Items)
                    .Any(r => r.ResourceType == ResourceType) || amount >= destinationMapObject.MaxStockResourceAmount))
                {
                    Selection.color = GameColors.UIResourceDrag_Invalid;
                    IsCurrentTransportStateValid = false;
                }
                else
                { 
                    // The fit color is used when every dragged item fits in the remaining room,
                    // and the limited color when only part will be taken and TransferResources
                    // returns the rest.
                    if(ResourceCount <= destinationMapObject.MaxStockResourceAmount - amount)
                    {
                        Selection.color = GameColors.UIResourceDrag_Valid;
                    }
                    else
                    {
                        Selection.color = GameColors.UIResourceDrag_ValidWithResourceLimit;
                    }
                    
                    IsCurrentTransportStateValid = true;
                }
            }
            else
            {
                Selection.color = GameColors.UIResourceDrag_Invalid;
                IsCurrentTransportStateValid = false;
            }
        }
        else
        {
            Selection.color = GameColors.UIResourceDrag_Invalid;
            IsCurrentTransportStateValid = false;
        }

        if (!Input.GetMouseButton(0))
        {
            if (WorldController.Instance.HoveredMapObject != null)
            {
                if (!IsCurrentTransportStateValid)
                {
                    PopupRef.SetActive(true);
                    GameObject fadingLabel = Instantiate(PrefabController.Instance.UIFadingLabelPrefab,
                                transform.position,
                                Quaternion.identity,
                                UIController.Instance.HexTileUIContainer.transform);
                    fadingLabel.GetComponent<FadingLabel>().OriginPosition = WorldController.Instance.HoveredMapObject.PopupPlaceholder.transform.position;

                    // The message distinguishes a visibly connected target whose storage is full
                    // from a target with no such connection.
                    if (OriginMapObject != null && WorldController.Instance.HoveredMapObject is IConnectableMapObject destinationMapObject && WorldController.Instance.HasConnection(OriginMapObject, destinationMapObject, ConnectionState.Visible))
                    {
                        fadingLabel.GetComponent<TextMeshProUGUI>().SetText(Helper.GetSizedColoredText(LocalizationManager.Instance.GetLocalizedValue("GameScene_Transport_NoMoreStorage"), GameColors.Font_Red));
                    }
                    else
                    {
                        fadingLabel.GetComponent<TextMeshProUGUI>().SetText(Helper.GetSizedColoredText(LocalizationManager.Instance.GetLocalizedValue("GameScene_Transport_NoConnection"), GameColors.Font_Red));
                    }

                    SoundController.Instance.PlaySound(SoundController.Instance.NonAllowedConnection);
                }
                else
                {
                    TransferResources((IConnectableMapObject)WorldController.Instance.HoveredMapObject);                   
                    // After a transfer, the origin's transport group is reset and the origin is
                    // deselected, and the popup stays hidden.
                    OriginMapObject.TransportResources.Reset();
                    OriginMapObject.DeselectMapObject();
                    SoundController.Instance.PlaySound(SoundController.Instance.DragReleaseResource);
                   
                }
            }
            else
            {                             
                PopupRef.SetActive(true);
            }
            // This cleanup runs for every release outcome before the object destroys itself.
            WorldController.Instance.DraggingResourceItem = null;
            UIController.Instance.SelectedComponent = null;
            HideDestinationResourceAmount();

            Destroy(gameObject);
        }
        else
        {
            // While the button is held, the item tracks the mouse in screen coordinates.
            WorldController.Instance.DraggingResourceItem.transform.position = Input.mousePosition;
        }
    }
}

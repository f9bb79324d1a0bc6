/*
 * Base for buildings that hold and move resources. It keeps a stock of resource groups limited by
 * MaxStock, which caps the number of resource types, and MaxStockResourceAmount, which caps the
 * items per type. It also keeps a TransportResources group for items queued to send by hand. Items
 * come in through AddResourceToStock, which checks a connected stock for room, or through
 * ResourceDelivered when an open transport arrives. ResourceSent takes them out of the origin by
 * its TransportMode. CanConnect checks limits against the world's active connection. Start must
 * run before use, because it creates the stock containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public abstract class StockMapObject : MapObject, IConnectableMapObject
{
    /// <summary>
    /// Holds the value before the last Knowledge change and is used only to compute the difference.
    /// </summary>
    private float previousKnowledge;
    private float knowledge;

    public UIMapObjectConnectedSprite ConnectedImage;
    public List<LineConnection> Connections { get; set; }
    public bool IsConnected;
    public StockResourceGroup TransportResources;

    [Header("StockMapObject - Properties")]
    public string Name;

    public float Knowledge
    {
        get => knowledge;
        set
        {
            previousKnowledge = knowledge;
            knowledge = value;

            if (previousKnowledge == knowledge)
            {
                return;
            }

            // Only the difference goes into the world total, so changing Knowledge from 3 to 5
            // adds 2, and setting it back subtracts 2. Equal values return early, with no total
            // change and no UI refresh.
            WorldController.Instance.TotalKnowledge += knowledge - previousKnowledge;
            UIController.Instance.UpdateUI();
        }
    }

    public int MaxStock { get; set; }
    public int MaxStockResourceAmount { get; set; }
    public StockResources ResourcesInStock { get; set; }
    public TransportMode TransportMode { get; set; }

    /// <summary>
    /// These counters feed the UI, and like Knowledge, each setter refreshes the UI only when the
    /// value really changes.
    /// </summary>
    private int previousFigure_TransportedResources = 0;
    private int figure_TransportedResources = 0;
    public int Figure_TransportedResources
    {
        get => figure_TransportedResources;
        set
        {
            previousFigure_TransportedResources = figure_TransportedResources;
            figure_TransportedResources = value;

            if (previousFigure_TransportedResources == figure_TransportedResources)
            {
                return;
            }

            UIController.Instance.UpdateUI();
        }
    }

    private int previousFigure_TransportedDistance = 0;
    private int figure_TransportedDistance = 0;
    public int Figure_TransportedDistance {
        get => figure_TransportedDistance;
        set
        {
            previousFigure_TransportedDistance = figure_TransportedDistance;
            figure_TransportedDistance = value;

            if (previousFigure_TransportedDistance == figure_TransportedDistance)
            {
                return;
            }

            UIController.Instance.UpdateUI();
        }
    }

    public StockMapObject()
    {
        // The list is created in the constructor, so it exists before Start or any connection code
        // runs.
        Connections = new List<LineConnection>();
    }

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        // IsConnected is set only after the base connect coroutine has finished.
        IsConnected = true;

        if (ConnectedImage != null)
        {
            ConnectedImage.gameObject.SetActive(false);
        }
    }

    public override IEnumerator OnDisconnect()
    {
        yield return StartCoroutine(base.OnDisconnect());
        IsConnected = false;

        // The marker comes back only when WorldController reports no remaining connection for this
        // building, so losing one of several connections keeps it hidden.
        if (!WorldController.Instance.HasConnection(this) && ConnectedImage != null)
        {
            ConnectedImage.gameObject.SetActive(true);
        }
    }

    #region Connections & Transport

    /// <summary>
    /// Returns the distinct resource types that are stored here or already heading here in open
    /// transports. AddResourceToStock compares this count with MaxStock, so types still in transit
    /// also take a type slot.
    /// </summary>
    private List<ResourceType> GetResourceTypesInStockAndTransport()
    {
        var resourcesInStock = ResourcesInStock
            .Resources
            .Select(g => g.ResourceType)
            .Distinct()
            .ToList();

        var resourcesInTransport = GetOpenTransports()
            .Select(g => g.StockResourceItem.ResourceType)
            .Distinct()
            .ToList();

        return resourcesInStock
            .Union(resourcesInTransport)
            .Distinct()
            .ToList();
    }

    private KeyValuePair<IEnumerable<BuildType>, int?> GetConnectionTypeItem(IConnectableMapObject mapObject)
    {
        // Returns the first build-type entry of this building's connection types that lists the
        // other object's type, paired with its optional limit. With no match it returns the
        // default pair with a null key, which CanConnect tests for.
        return ConnectionTypes
            .SelectMany(t => t.BuildTypes)
            .FirstOrDefault(ct => ct.Key.Contains(mapObject.BuildType));
    }

    // Check whether all the Connections are valid (MaxConnections Restriction)
    private bool AllConnectionsValid(IConnectableMapObject mapObject, List<KeyValuePair<BuildType, int>> connections)
    {
        // For each of the other object's connection types, sums the counts that connections gives
        // for its build types, and returns false once a sum reaches that type's limit. For
        // example, a limit of 2 with City counted twice gives 2 >= 2, so false. A null limit never
        // compares true in C#, so it never rejects.
        var howMany = 0;

        foreach (var connectionType in ((MapObject)mapObject).ConnectionTypes)
        {
            foreach (KeyValuePair<IEnumerable<BuildType>, int?> buildType in connectionType.BuildTypes)
            {
                foreach (var singleBuildType in buildType.Key)
                {
                    KeyValuePair<BuildType, int> itemFound = connections.FirstOrDefault((c) => c.Key == singleBuildType);

                    if (itemFound.Equals(default(KeyValuePair<BuildType, int>)))
                    {
                        // The inner loop stops at the first build type that has no entry in
                        // connections.
                        break;
                    }

                    howMany += itemFound.Value;
                }

                if (howMany >= buildType.Value)
                {
                    return false;
                }
            }

            howMany = 0;
        }

        return true;
    }

    public virtual float GetTransportSpeed(IConnectableMapObject connectedMapObject)
    {
        // Base speed is 1 for every connected object, and derived classes may return another
        // value.
        return 1;
    }

    public List<ResourceModelScript> GetOpenTransports()
    {
        // Open transports here are those in WorldController whose destination is this building,
        // whatever their origin.
        return WorldController.Instance.OpenTransports.Items.Where(ot => ot.MapObject_Destination == this).ToList();
    }

    public List<ResourceModelScript> GetOpenTransports(ResourceType resourceType)
    {
        return WorldController.Instance.OpenTransports.Items.Where(t => t.StockResourceItem.ResourceType == resourceType && t.MapObject_Destination == this).ToList();
    }

    public List<StockResourceItem> GetResourcesInStock(ResourceType resourceType)
    {
        // Only items not reserved by a request, where RequestedResourceItemRef is null, count as
        // available.
        return ResourcesInStock.Resources.SelectMany(i => i.Items).Where(r => r.ResourceType == resourceType && r.RequestedResourceItemRef == null).ToList();
    }

    public StockResourceItem GetStockResourceItem(RequestedResourceItem resourceItem)
    {
        // An item already tied to this request is returned first, so repeated calls for one
        // request can find it again.
        var stockResourceItem = ResourcesInStock.Resources.SelectMany(i => i.Items).FirstOrDefault(r => r.ResourceType == resourceItem.ResourceType && r.RequestedResourceItemRef == resourceItem);

        if (stockResourceItem != null)
        {
            return stockResourceItem;
        }

        // Otherwise the first free item of that type is linked to the request through
        // Helper.SetResourceReferences and returned. If there is none, null is returned.
        StockResourceItem firstResourceInStock = GetResourcesInStock(resourceItem.ResourceType).FirstOrDefault();

        if(firstResourceInStock == null)
        {
            return null;
        }

        Helper.SetResourceReferences(firstResourceInStock, resourceItem);
        return firstResourceInStock;
    }

    public void CheckTransportToMapObject(ResourceType resourceType, StockMapObject destinationStockMapObject)
    {
        var originResource = GetResourcesInStock(resourceType);
        var destinationResource = destinationStockMapObject.GetResourcesInStock(resourceType);

        var destinationResourceTypeCount = destinationStockMapObject.ResourcesInStock.Resources.Count();
        var transports = destinationStockMapObject.GetOpenTransports(resourceType);

        // A send starts when this building has free items and the destination has room. With none
        // of the type there, its open transports of that type must be under MaxStockResourceAmount
        // and its group count under MaxStock. With some there, stored plus in-transit items must
        // stay under MaxStockResourceAmount. ShowMode skips the room checks. For example, a cap of
        // 5 with 3 stored and 1 in transit gives 4 < 5, so the send starts.
        if (originResource.Any() &&
            (!destinationResource.Any() && transports.Count() < destinationStockMapObject.MaxStockResourceAmount && destinationResourceTypeCount < destinationStockMapObject.MaxStock 
            || (destinationResource.Any() && destinationResource.Count() + transports.Count() < destinationStockMapObject.MaxStockResourceAmount)
            || WorldController.Instance.ShowMode))
        {

            // Trade buildings send every free item of the type in one call, while other buildings
            // send only the first.
            if (BuildType == BuildType.Trade)
            {
                foreach (var resource in originResource)
                {
                    Helper.CreateResource(resource, destinationStockMapObject, WorldController.Instance.CurrentSeason);
                }
            }
            else
            {
                Helper.CreateResource(originResource.First(), destinationStockMapObject, WorldController.Instance.CurrentSeason);
            }
        }
    }

    public void DebugAddResource(ResourceType resourceType, IConnectableMapObject mapObject)
    {
        // Counts groups of this type, not items, and skips adding once that count reaches
        // MaxStockResourceAmount. After adding, the groups are re-sorted by type.
        var count = ResourcesInStock.Resources.Where(r => r.ResourceType == resourceType).Count();

        if (count >= MaxStockResourceAmount)
        {
            return;
        }

        var stockResourceItem = new StockResourceItem(resourceType, mapObject);
        ResourcesInStock.AddResource(stockResourceItem);

        if (ResourcesInStock.HasResource(stockResourceItem.ResourceType))
        {
            ResourcesInStock.Resources = ResourcesInStock.Resources.OrderBy(r => r.ResourceType).ToList();
        }
    }

    #endregion

    #region Remove Building

    public void RemoveBuildingConnections()
    {
        int connectionsRemoved = 0;

        // The list is copied with ToList before removal, because RemoveConnection changes
        // WorldController.Instance.Connections during the loop.
        foreach (var lineConnection in WorldController.Instance.Connections.Where(c => c.MapObject_Origin == this || c.MapObject_Destination == this).ToList())
        {
            WorldController.Instance.RemoveConnection(lineConnection);
            connectionsRemoved++;
        }

        // The fly-back effect toward the connection button and the sound both run only when at
        // least one connection was removed.
        if (connectionsRemoved == 0)
        {
            return;
        }

        StartCoroutine(Helper.CreateNewBuildingItemEffect(
            UIController.Instance.ConnectionButton,
            Camera.main.WorldToScreenPoint(transform.position),
            connectionsRemoved
        ));

        SoundController.Instance.PlaySound(SoundController.Instance.RemoveConnection);
    }

    #endregion

    #region Resources

    public bool AddResourceToStock(ResourceType resourceType, bool cityOrStorageNeeded = false)
    {

        // The target is a visible connected stock: only a city or storage when cityOrStorageNeeded
        // is true, and otherwise also an industry or port. The items themselves are added to this
        // building's own stock.
        StockMapObject mapObjectRef = cityOrStorageNeeded ? WorldController.Instance.GetConnectionToMapObject<StockMapObject>(this, BuildType.City | BuildType.Storage, ConnectionState.Visible) : WorldController.Instance.GetConnectionToMapObject<StockMapObject>(this, BuildType.City | BuildType.Industry | BuildType.Storage | BuildType.Port, ConnectionState.Visible);

        if(mapObjectRef == null)
        {
            Debug.LogWarning("No connection found!");
            return false;
        }

        var labelText = string.Empty;
        // The label is created before the room check, so both outcomes show text. Without a
        // connection, no label is made.
        GameObject labelObject = Instantiate(PrefabController.Instance.UIFadingLabelPrefab, transform.position, Quaternion.identity, UIController.Instance.HexTileUIContainer.transform);
        labelObject.GetComponent<FadingLabel>().OriginPosition = transform.position;

        var resourceAlreadyInStorage = mapObjectRef.ResourcesInStock.HasResource(resourceType);
        var resourceAmount = Helper.GetResourceAmount(resourceType);
        var resourcesInCity = mapObjectRef.GetResourcesInStock(resourceType).Count();
        var resourcesInTransport = mapObjectRef.GetOpenTransports().Where(t => t.StockResourceItem.ResourceType == resourceType).Count();
        var resourcesToTransport = TransportResources.Items.Where(g => g.ResourceType == resourceType).Count();
        var resourceTypesInStockAndTransport = mapObjectRef.GetResourceTypesInStockAndTransport();

        bool resourceTypeAlreadyPresent = resourceTypesInStockAndTransport.Any((r) => r == resourceType);
        int resourceTypesInStockAndTransportCount = resourceTypesInStockAndTransport.Count();

        // The type check lets a type already present use up to MaxStock types, while a new type
        // needs a slot below MaxStock. The amount check adds up in-transit, produced and queued
        // items, plus free stored ones if the type is stored, and requires the total to stay at or
        // below MaxStockResourceAmount. For example, a cap of 10 with 4 stored, 3 in transit, 1
        // queued and an amount of 2 gives 10 <= 10, so it is accepted, but an amount of 3 is
        // refused.
        if (((resourceTypeAlreadyPresent && resourceTypesInStockAndTransportCount <= mapObjectRef.MaxStock) || (!resourceTypeAlreadyPresent && resourceTypesInStockAndTransportCount < mapObjectRef.MaxStock)) &&
           ((resourceAlreadyInStorage && resourcesInCity + resourcesInTransport + resourceAmount + resourcesToTransport <= mapObjectRef.MaxStockResourceAmount) || 
           (!resourceAlreadyInStorage && resourcesInTransport + resourceAmount + resourcesToTransport <= mapObjectRef.MaxStockResourceAmount )))
        {
            for (int i = 1; i <= resourceAmount; i++)
            {
                // Each produced item is created with this building as its map object.
                var stockResourceItem = new StockResourceItem(resourceType, this);
                ResourcesInStock.AddResource(stockResourceItem);
            }

            if (ResourcesInStock.HasResource(resourceType))
            {
                ResourcesInStock.Resources = ResourcesInStock.Resources.OrderBy(r => r.ResourceType).ToList();
            }

            labelText = string.Format("<color={0}>+{1}</color>", Helper.Color32ToHex(GameColors.Font_GreenLight), resourceAmount);
        }
        else
        {
            labelText = "<color=" + Helper.Color32ToHex(GameColors.Font_Red) + ">" + LocalizationManager.Instance.GetLocalizedValue("GameScene_Transport_NoMoreStorage") + "</color>";
        }

        // The achievements are checked whether or not the items were accepted.
        if (Helper.GetResourceLevel(resourceType) == ResourceLevel.Level2)
        {
            SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_RESOURCE_LEVEL2);
        }

        if (Helper.GetResourceLevel(resourceType) == ResourceLevel.Level3)
        {
            SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_RESOURCE_LEVEL3);
        }

        labelObject.GetComponent<TextMeshProUGUI>().SetText(labelText);

        // Returns true whenever a connected stock was found, even if the items were refused for
        // lack of room. It returns false only when no connection exists.
        return true;
    }

    public virtual void RemoveResourceFromStock(StockResourceItem resourceItem)
    {
        ResourcesInStock.RemoveResource(resourceItem);
    }

    public virtual void RemoveResourceFromTransportStock(StockResourceItem resourceItem)
    {
        TransportResources.Items.Remove(resourceItem);

        if (!TransportResources.Items.Any())
        {
            // Once the transport group is empty, its type is reset to None.
            TransportResources.ResourceType = ResourceType.None;
        }
    }

    public virtual bool CheckTransport(ResourceType resourceType)
    {
        // The base version sends nothing itself. It returns false in Manual mode and true
        // otherwise.
        if (TransportMode == TransportMode.Manual)
        {
            return false;
        }
        
        return true;
    }

    public virtual void ResourceSent(ResourceModelScript resourceModel)
    {
        // In Automatic mode the item leaves the origin's stock, and in Manual mode it leaves the
        // origin's transport group. After that the moving model starts.
        if (resourceModel.MapObject_Origin.TransportMode == TransportMode.Automatic)
        {
            resourceModel.MapObject_Origin.RemoveResourceFromStock(resourceModel.StockResourceItem);
        }

        if (resourceModel.MapObject_Origin.TransportMode == TransportMode.Manual)
        {
            resourceModel.MapObject_Origin.RemoveResourceFromTransportStock(resourceModel.StockResourceItem);
        }

        resourceModel.ActivateTransport();
    }

    public virtual void ResourceDelivered(StockResourceItem resourceData)
    {
        // The delivery is counted and the item is linked to this building even in ShowMode, where
        // it is then not stored.
        Figure_TransportedResources++;
        resourceData.MapObjectRef = this;

        if (WorldController.Instance.ShowMode)
        {
            Debug.Log(string.Format("Resource of type \"{0}\" not added since Game is in ShowMode", resourceData.ResourceType));
            return;
        }

        ResourcesInStock.AddResource(resourceData);
    }

    #endregion

    #region Utility

    public virtual bool CanConnect() {

        IConnectableMapObject mapObjectOrigin = this;
        // The other end is whichever side of WorldController's active connection is not this
        // building.
        IConnectableMapObject mapObjectDestination = WorldController.Instance.ActiveConnection.MapObject_Origin == this ? WorldController.Instance.ActiveConnection.MapObject_Destination : WorldController.Instance.ActiveConnection.MapObject_Origin;
        
        KeyValuePair<IEnumerable<BuildType>, int?> mapObjectOriginConnectionTypeItem = GetConnectionTypeItem(mapObjectDestination);

        // None of this building's connection types lists the other side's build type, so they
        // cannot connect.
        if (mapObjectOriginConnectionTypeItem.Equals(default(KeyValuePair<IEnumerable<BuildType>, int?>)))
        {
            return false;
        }

        var activeConnections = mapObjectOriginConnectionTypeItem.Key;

        // Keeps connections whose other side has one of the matched build types, whether this
        // building is the origin or the destination.
        var mapObjectConnections = mapObjectOrigin.Connections
            .Where(c => (c.MapObject_Origin == this && activeConnections.Any(k => k == c.MapObject_Destination.BuildType)) || (c.MapObject_Destination == this && activeConnections.Any(k => k == c.MapObject_Origin.BuildType))).ToList();

        var mapObjectConnectionCount = mapObjectConnections.Count(c => c.ConnectionState == ConnectionState.Visible);

        // Both limits must hold: visible connections under MaxConnections, and visible links to
        // the matched types under that entry's limit. The explicit null check is needed because
        // comparing against a null int? is always false. For example, a limit of 1 with one
        // visible link of that type returns false.
        if (mapObjectOrigin.Connections.Count(c => c.ConnectionState == ConnectionState.Visible) < MaxConnections 
            && (mapObjectConnectionCount < mapObjectOriginConnectionTypeItem.Value || mapObjectOriginConnectionTypeItem.Value == null))
        {
            return true;
        }

        return false;
    }

    public void InitConnectedImage(bool connectedState)
    {
        // The sprite is created under the building UI container rather than the building itself,
        // and its visibility starts as the given state.
        ConnectedImage = Instantiate(
            PrefabController.Instance.UICityMapObjectConnectedSprite,
            Vector3.zero,
            Quaternion.identity,
            UIController.Instance.BuildingUIContainer.transform
        ).GetComponent<UIMapObjectConnectedSprite>();

        ConnectedImage.MapObjectRef = this;
        ConnectedImage.gameObject.SetActive(connectedState);
    }

    public override void RemoveBuilding()
    {
        // The sprite is not a child of the building, so it is destroyed here explicitly.
        // InitConnectedImage must have run first.
        Destroy(ConnectedImage.gameObject);

        base.RemoveBuilding();
    }

    #endregion

    public override void Start()
    {
        base.Start();
        // New stocks start in Manual mode with an empty stock and an empty transport group.
        // StorageMapObject's Start calls this first and then sets its capacities.
        TransportMode = TransportMode.Manual;
        ResourcesInStock = new StockResources(this);
        TransportResources = new StockResourceGroup();
    }
}

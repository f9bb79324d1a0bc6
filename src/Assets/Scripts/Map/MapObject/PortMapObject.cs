/*
 * Runs a port building whose ship cycles through a timed state machine and whose import and export
 * offers change with each visit. Update reads ShipState every frame. Once the current phase is
 * finished (destination reached or countdown elapsed), it calls SetShipState with that same state,
 * which performs the transition into the next phase: Start, OnItsWay, Arrived, Leaving, Away, then
 * back to Start. Arrival fills ImportingResources from the level's event configuration and
 * ExportingResources by weighted chance, and leaving empties both. Start must run before Update
 * because it allocates the path object and the resource collections and caches the ship's base
 * speed.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;
using System.Collections.Generic;
using System;

public class PortMapObject : StockMapObject, IConnectableMapObject
{
    #region Variables

    #region Ship

    /// <summary>
    /// NavMesh agent that SetShipState warps, shows, hides and sends to destinations; Update
    /// rewrites its speed every frame from CurrentShipSpeed.
    /// </summary>
    public NavMeshAgent Ship;

    /// <summary>
    /// Estimated seconds until arrival, recomputed on each OnItsWay frame as the remaining path
    /// length divided by the current ship speed.
    /// </summary>
    [ReadOnly]
    public float ShipTime;

    /// <summary>
    /// Countdown shared by the Arrived, Leaving and Away phases; each phase sets it on entry and
    /// Update lowers it by game-speed-scaled frame time.
    /// </summary>
    [ReadOnly]
    public float WaitingTime;

    /// <summary>
    /// Target the ship is sent to by the Start transition.
    /// </summary>
    [ReadOnly]
    public GameObject ShipArrivalSpot;

    /// <summary>
    /// Allocated once in Start and refilled on each OnItsWay frame by NavMesh.CalculatePath.
    /// </summary>
    private NavMeshPath CurrentShipPath;

    /// <summary>
    /// Sum of corner-to-corner lengths of CurrentShipPath, written by CalculateRemainingPath.
    /// </summary>
    private float CurrentShipPathLength;

    /// <summary>
    /// Base ship speed read in Start; Update multiplies this cached value by the game speed, so the
    /// scaling never compounds across frames.
    /// </summary>
    private float CurrentShipSpeed;

    /// <summary>
    /// Margin added beyond the outermost tile positions so spawn and exit points lie outside the
    /// tiled area.
    /// </summary>
    const int hexTileOffset = 5;

    public ShipState ShipState;

    /// <summary>
    /// Sums the straight distances between consecutive path corners; with fewer than two corners
    /// the loop does not run and the length stays 0. Example: corners (0,0,0), (3,0,0), (3,0,4)
    /// give 3 + 4 = 7.
    /// </summary>
    private void CalculateRemainingPath()
    {
        // Reset first because the field accumulates and is reused every frame.
        CurrentShipPathLength = 0;
        
        for (int i = 0; i < CurrentShipPath.corners.Length - 1; i++)
        {
            CurrentShipPathLength += Vector3.Distance(CurrentShipPath.corners[i], CurrentShipPath.corners[i + 1]);
        }
    } //CalculateRemainingPath

    /// <summary>
    /// Picks a random point on one of the four edges of a rectangle enclosing all hex tiles plus
    /// hexTileOffset; the rectangle's MinY and MaxY hold world z coordinates. The result serves
    /// both as spawn point and as the ship's exit target.
    /// </summary>
    private Vector3 GetRandomShipSpawnPosition()
    {
        // The integer overload excludes the upper bound, so side is 1 to 4.
        int side = UnityEngine.Random.Range(1, 5);

        // Tile positions are truncated to int before the offset is applied; e.g. tiles spanning x
        // 0.5 to 40.8 give MinX -5 and MaxX 45.
        LevelBounds ShipLevelBounds = new LevelBounds
        {
            MinX = (int)WorldController.Instance.HexTiles.Min(ht => ht.transform.position.x) - hexTileOffset,
            MaxX = (int)WorldController.Instance.HexTiles.Max(ht => ht.transform.position.x) + hexTileOffset,
            MinY = (int)WorldController.Instance.HexTiles.Min(ht => ht.transform.position.z) - hexTileOffset,
            MaxY = (int)WorldController.Instance.HexTiles.Max(ht => ht.transform.position.z) + hexTileOffset
        };

        if (side == 1)
        {
            // Side 1: random x along the low-z edge; the int Range excludes MaxX.
            return new Vector3(UnityEngine.Random.Range(ShipLevelBounds.MinX, ShipLevelBounds.MaxX), 0, ShipLevelBounds.MinY);
        }
        else if (side == 2)
        {
            // Side 2: the high-x edge with a random z; sides 3 and 4 use the high-z and low-x
            // edges the same way.
            return new Vector3(ShipLevelBounds.MaxX, 0, UnityEngine.Random.Range(ShipLevelBounds.MinY, ShipLevelBounds.MaxY));
        }
        else if (side == 3)
        {
            return new Vector3(UnityEngine.Random.Range(ShipLevelBounds.MinX, ShipLevelBounds.MaxX), 0, ShipLevelBounds.MaxY);
        }
        else if (side == 4)
        {
            return new Vector3(ShipLevelBounds.MinX, 0, UnityEngine.Random.Range(ShipLevelBounds.MinY, ShipLevelBounds.MaxY));
        }

        throw new Exception($"Return value in function \"GetRandomShipSpawnPosition()\" does not have a valid value!");
    } //GetRandomShipSpawnPosition

    /// <summary>
    /// Collects resource types producible on the map: the level-1 types of every tile always, plus
    /// the level-2 or level-3 types of every tile only when at least one industry building already
    /// runs at that level. Union removes duplicates, so each type appears once.
    /// </summary>
    private List<ResourceType> GetCurrentlyAvailableResources()
    {
        var level1 = WorldController.Instance.HexTiles.Select(ht => Helper.GetResourceType(ht.TileType, ResourceLevel.Level1));
        var level2 = WorldController.Instance.Buildings.OfType<IndustryMapObject>().Any(i => (i.ResourceLevel == ResourceLevel.Level2)) ? WorldController.Instance.HexTiles.Select(ht => Helper.GetResourceType(ht.TileType, ResourceLevel.Level2)) : new List<ResourceType>();
        var level3 = WorldController.Instance.Buildings.OfType<IndustryMapObject>().Any(i => (i.ResourceLevel == ResourceLevel.Level3)) ? WorldController.Instance.HexTiles.Select(ht => Helper.GetResourceType(ht.TileType, ResourceLevel.Level3)) : new List<ResourceType>();
        return level1.Union(level2).Union(level3).ToList();
    }

    /// <summary>
    /// Same union as GetCurrentlyAvailableResources, but all three levels are included regardless
    /// of built industries.
    /// </summary>
    private List<ResourceType> GetAllResources()
    {
        var level1 = WorldController.Instance.HexTiles.Select(ht => Helper.GetResourceType(ht.TileType, ResourceLevel.Level1));
        var level2 = WorldController.Instance.HexTiles.Select(ht => Helper.GetResourceType(ht.TileType, ResourceLevel.Level2));
        var level3 = WorldController.Instance.HexTiles.Select(ht => Helper.GetResourceType(ht.TileType, ResourceLevel.Level3));
        return level1.Union(level2).Union(level3).ToList();
    }

    /// <summary>
    /// Performs the transition out of the given phase. Update passes the current ShipState once
    /// that phase is finished, so each case sets the next state itself; e.g. passing Arrived starts
    /// the Leaving phase.
    /// </summary>
    private void SetShipState(ShipState shipState)
    {
        switch (shipState)
        {
            case ShipState.Start:
                // Warp places the agent at a random edge point without pathing there; the object
                // is then activated and sent to the arrival spot.
                Ship.Warp(GetRandomShipSpawnPosition());
                Ship.gameObject.SetActive(true);
                Ship.SetDestination(ShipArrivalSpot.transform.position);
                ShipState = ShipState.OnItsWay;
                break;

            case ShipState.OnItsWay:
                // The notification's callback passes this port's game object to FocusMapObject.
                NotificationManager.Instance.AddNotification(
                    NotificationType.PortShipArrived, 
                    NotificationManager.Instance.GetNotificationTextByType(NotificationType.PortShipArrived), 
                    (go) => FocusMapObject(this.gameObject)
                );

                // Starts the docking countdown; the Arrived phase ends when it reaches zero.
                WaitingTime = GameplayConfig.PortMapObject_ShipWaitingTime;
                ShipState = ShipState.Arrived;

                // Offers are chosen after the state becomes Arrived and remain until the Arrived
                // transition clears them.
                ChooseImportResources();
                ChooseExportResources();
                break;

            case ShipState.Arrived:
                // In Leaving, WaitingTime caps the sailing time; Update moves on to Away when it
                // elapses or when the ship reaches its exit point, whichever comes first.
                WaitingTime = GameplayConfig.PortMapObject_ShipMaxLeavingTime;
                ShipState = ShipState.Leaving;
                // The exit target is a fresh random edge point, independent of where the ship
                // spawned.
                Ship.SetDestination(GetRandomShipSpawnPosition());

                // Drops this visit's import and export offers and unlinks requested stock items.
                ClearResources();

                break;

            case ShipState.Leaving:

                // Random away duration between the configured minimum and maximum, using the float
                // overload.
                WaitingTime = UnityEngine.Random.Range(GameplayConfig.PortMapObject_ShipMinAwayTime, GameplayConfig.PortMapObject_ShipMaxAwayTime);
                ShipState = ShipState.Away;

                // The hidden ship is not moved; the Start transition warps it before reactivating
                // it.
                Ship.gameObject.SetActive(false);

                break;

            case ShipState.Away:
                // Setting Start makes the next Update run the Start transition.
                ShipState = ShipState.Start;
                break;

            default:

                break;
        }
    } //SetShipState

    /// <summary>
    /// Keeps an open popup for this port in sync after the base class removes the item.
    /// </summary>
    public override void RemoveResourceFromStock(StockResourceItem resourceItem)
    {
        base.RemoveResourceFromStock(resourceItem);

        if (PopupController.Instance.PortMapObjectPopupScript.IsVisible(this))
            PopupController.Instance.PortMapObjectPopupScript.UpdatePopup();
    }

    #endregion Ship

    #endregion Variables

    #region Functions

    #region access variables

    public StockResources ImportingResources { get; set; }

    public StockResources ExportingResources { get; set; }

    #endregion access variables

    /// <summary>
    /// CheckTransport for the delivered type runs last, after the base handling of the delivery and
    /// the popup refresh.
    /// </summary>
    public override void ResourceDelivered(StockResourceItem resourceData)
    {
        base.ResourceDelivered(resourceData);

        if (PopupController.Instance.PortMapObjectPopupScript.IsVisible(this))
            PopupController.Instance.PortMapObjectPopupScript.UpdatePopup();

        CheckTransport(resourceData.ResourceType);
    }

    public override void SelectMapObject()
    {
        base.SelectMapObject();

        PopupController.Instance.PortMapObjectPopupScript.SetMapObject(this);
        PopupController.Instance.PortMapObjectPopupScript.ShowPopup();
        // Opens the first tab every time the port is selected.
        PopupController.Instance.PortMapObjectPopupScript.TabControl.Items[0].Button.ChooseItem();
    } //SelectMapObject

    public override void DeselectMapObject()
    {
        base.DeselectMapObject();

        PopupController.Instance.PortMapObjectPopupScript.HidePopup();

        // Each item left in TransportResources goes back to stock as one resource of its type
        // before the list is reset; resetting first would lose those items.
        foreach (var resource in TransportResources.Items)
            ResourcesInStock.AddResource(resource.ResourceType);

        TransportResources.Reset();
    } //DeselectMapObject

    public override void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = true)
    {
        base.PlaceBuilding(hexTile, automaticallyPlaced);

        // A water direction is chosen at random; the building faces it and records it as
        // BuildingDirection.
        List<HexTileDirection> waterDirectionTiles = hexTile.GetWaterDirectionTiles();
        HexTileDirection randomWaterTile = waterDirectionTiles[UnityEngine.Random.Range(0, waterDirectionTiles.Count())];
        transform.rotation = hexTile.GetRotationForHexTileDirection(randomWaterTile);
        BuildingDirection = randomWaterTile;

        // The coast piece on that side is hidden if the tile has one.
        GameObject coastTile = hexTile.GetCoastTile(randomWaterTile);

        if (coastTile != null)
            coastTile.SetActive(false);
    }

    public override void RemoveBuilding()
    {
        base.RemoveBuilding();

        // Restores the coast pieces in every water direction of the tile, which includes the one
        // hidden in PlaceBuilding.
        foreach (HexTileDirection direction in HexTileRef.GetWaterDirectionTiles()) // gib alle leeren Richtungen zurueck
        {
            GameObject coastTile = HexTileRef.GetCoastTile(direction);

            if (coastTile != null)
                coastTile.SetActive(true);
        }
    }

    /// <summary>
    /// Maps each resource type to its configured import point cost; a type without a case throws
    /// instead of returning a default.
    /// </summary>
    public int GetImportPointsCostsForResource(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Stone:
                return GameplayConfig.Resource_Stone_ImportCosts;

            case ResourceType.Copper:
                return GameplayConfig.Resource_Copper_ImportCosts;

            case ResourceType.Sugar:
                return GameplayConfig.Resource_Sugar_ImportCosts;

            case ResourceType.Cow:
                return GameplayConfig.Resource_Cow_ImportCosts;

            case ResourceType.Milk:
                return GameplayConfig.Resource_Milk_ImportCosts;

            case ResourceType.Leather:
                return GameplayConfig.Resource_Leather_ImportCosts;

            case ResourceType.Wheat:
                return GameplayConfig.Resource_Wheat_ImportCosts;

            case ResourceType.Flour:
                return GameplayConfig.Resource_Flour_ImportCosts;

            case ResourceType.Bread:
                return GameplayConfig.Resource_Bread_ImportCosts;

            case ResourceType.Wood:
                return GameplayConfig.Resource_Wood_ImportCosts;

            case ResourceType.Planks:
                return GameplayConfig.Resource_Planks_ImportCosts;

            case ResourceType.Furniture:
                return GameplayConfig.Resource_Furniture_ImportCosts;

            case ResourceType.Grapes:
                return GameplayConfig.Resource_Grapes_ImportCosts;

            case ResourceType.Grapejuice:
                return GameplayConfig.Resource_Grapejuice_ImportCosts;
            case ResourceType.Wine:
                return GameplayConfig.Resource_Wine_ImportCosts;
            case ResourceType.Potatos:
                return GameplayConfig.Resource_Potatos_ImportCosts;
            case ResourceType.Alcohol:
                return GameplayConfig.Resource_Alcohol_ImportCosts;
            case ResourceType.Booze:
                return GameplayConfig.Resource_Booze_ImportCosts;
            case ResourceType.Sheep:
                return GameplayConfig.Resource_Sheep_ImportCosts;
            case ResourceType.Wool:
                return GameplayConfig.Resource_Wool_ImportCosts;
            case ResourceType.Clothes:
                return GameplayConfig.Resource_Clothes_ImportCosts;
            case ResourceType.IronOre:
                return GameplayConfig.Resource_IronOre_ImportCosts;
            case ResourceType.Steel:
                return GameplayConfig.Resource_Steel_ImportCosts;
            case ResourceType.Tools:
                return GameplayConfig.Resource_Tools_ImportCosts;
            case ResourceType.GoldOre:
                return GameplayConfig.Resource_GoldOre_ImportCosts;
            case ResourceType.GoldBar:
                return GameplayConfig.Resource_GoldBar_ImportCosts;
            case ResourceType.Jewelry:
                return GameplayConfig.Resource_Jewelry_ImportCosts;
            case ResourceType.Fish:
                return GameplayConfig.Resource_Fish_ImportCosts;
            case ResourceType.CookingOil:
                return GameplayConfig.Resource_CookingOil_ImportCosts;
            case ResourceType.TinCan:
                return GameplayConfig.Resource_TinCan_ImportCosts;

            default:
                throw new Exception($"ResourceType \"{resourceType}\" could not be found in function \"GetImportPointsCostsForResource\".");
        }
    } //GetImportPointsCostsForResource

    /// <summary>
    /// Export counterpart of GetImportPointsCostsForResource, covering the same types and throwing
    /// in the same way for unlisted ones.
    /// </summary>
    public int GetExportPointsCostsForResource(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Stone:
                return GameplayConfig.Resource_Stone_ExportCosts;
            case ResourceType.Copper:
                return GameplayConfig.Resource_Copper_ExportCosts;
            case ResourceType.Sugar:
                return GameplayConfig.Resource_Sugar_ExportCosts;
            case ResourceType.Cow:
                return GameplayConfig.Resource_Cow_ExportCosts;
            case ResourceType.Milk:
                return GameplayConfig.Resource_Milk_ExportCosts;
            case ResourceType.Leather:
                return GameplayConfig.Resource_Leather_ExportCosts;
            case ResourceType.Wheat:
                return GameplayConfig.Resource_Wheat_ExportCosts;
            case ResourceType.Flour:
                return GameplayConfig.Resource_Flour_ExportCosts;
            case ResourceType.Bread:
                return GameplayConfig.Resource_Bread_ExportCosts;
            case ResourceType.Wood:
                return GameplayConfig.Resource_Wood_ExportCosts;
            case ResourceType.Planks:
                return GameplayConfig.Resource_Planks_ExportCosts;
            case ResourceType.Furniture:
                return GameplayConfig.Resource_Furniture_ExportCosts;
            case ResourceType.Grapes:
                return GameplayConfig.Resource_Grapes_ExportCosts;
            case ResourceType.Grapejuice:
                return GameplayConfig.Resource_Grapejuice_ExportCosts;
            case ResourceType.Wine:
                return GameplayConfig.Resource_Wine_ExportCosts;
            case ResourceType.Potatos:
                return GameplayConfig.Resource_Potatos_ExportCosts;
            case ResourceType.Alcohol:
                return GameplayConfig.Resource_Alcohol_ExportCosts;
            case ResourceType.Booze:
                return GameplayConfig.Resource_Booze_ExportCosts;
            case ResourceType.Sheep:
                return GameplayConfig.Resource_Sheep_ExportCosts;
            case ResourceType.Wool:
                return GameplayConfig.Resource_Wool_ExportCosts;
            case ResourceType.Clothes:
                return GameplayConfig.Resource_Clothes_ExportCosts;
            case ResourceType.IronOre:
                return GameplayConfig.Resource_IronOre_ExportCosts;
            case ResourceType.Steel:
                return GameplayConfig.Resource_Steel_ExportCosts;
            case ResourceType.Tools:
                return GameplayConfig.Resource_Tools_ExportCosts;
            case ResourceType.GoldOre:
                return GameplayConfig.Resource_GoldOre_ExportCosts;
            case ResourceType.GoldBar:
                return GameplayConfig.Resource_GoldBar_ExportCosts;
            case ResourceType.Jewelry:
                return GameplayConfig.Resource_Jewelry_ExportCosts;
            case ResourceType.Fish:
                return GameplayConfig.Resource_Fish_ExportCosts;
            case ResourceType.CookingOil:
                return GameplayConfig.Resource_CookingOil_ExportCosts;
            case ResourceType.TinCan:
                return GameplayConfig.Resource_TinCan_ExportCosts;

            default:
                throw new Exception($"ResourceType \"{resourceType}\" could not be found in function \"GetExportPointsCostsForResource\".");
        }
    } //GetExportPointsCostsForResource

    /// <summary>
    /// Picks this visit's import offer from the level's ImportableResourceEvent entries. A one-time
    /// event for exactly the current month wins; otherwise the permanent event with the latest
    /// start month not after the current month applies. One entry of the event's ResourceTypes is
    /// chosen at random, and each type in that entry becomes an import slot. With no matching
    /// event, nothing is added.
    /// </summary>
    public void ChooseImportResources()
    {
        var importableResourceEvent = WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.Events.OfType<ImportableResourceEvent>().OrderByDescending(e => e.OccurenceType)
                                                                                                                                                .Where(e => (e.Type == LevelEventType.ImportableResource &&
                                                                                                                                                                e.OccurenceType == OccurenceType.Once &&
                                                                                                                                                                WorldController.Instance.Month == e.Month))
                                                                                                                                                .FirstOrDefault();

        // The second OrderByDescending re-sorts by Month, so the first match is the most recent
        // permanent event that has already started. Example: in month 6, permanent events from
        // months 1 and 4 select the one from month 4.
        if (importableResourceEvent == null)
            importableResourceEvent = WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.Events.OfType<ImportableResourceEvent>().OrderByDescending(e => e.OccurenceType)
                                                                                                                                                   .OrderByDescending(e => e.Month)
                                                                                                                                                   .Where(e => (e.Type == LevelEventType.ImportableResource &&
                                                                                                                                                                e.OccurenceType == OccurenceType.Permanent &&
                                                                                                                                                                WorldController.Instance.Month >= e.Month))
                                                                                                                                                   .FirstOrDefault();

        if (importableResourceEvent == null)
        {
            UnityEngine.Debug.Log($"No importable resource event found! No resources can be imported in this month.");
            return;
        }

        // ResourceTypes is indexed as a list of groups; the int Range excludes Count, so any group
        // index from 0 to Count - 1 can be picked.
        foreach (var resourceType in importableResourceEvent.ResourceTypes[UnityEngine.Random.Range(0, importableResourceEvent.ResourceTypes.Count)])
        {
            ImportingResources.AddResourceSlot(new StockResourceItem(resourceType, this));
        }
    } //ChooseImportResources

    /// <summary>
    /// Gives every currently available resource a chance to be exported, weighted by its request
    /// possibility relative to all requested resources shown in the UI.
    /// </summary>
    public void ChooseExportResources()
    {
        foreach (var resourceType in GetCurrentlyAvailableResources())
        {
            var random = UnityEngine.Random.Range(0f, 100f);
            // chance is the sum of the shown requests' possibilities divided by 100, so a
            // resource's threshold is its share of that sum in percent. Example: possibilities
            // summing to 200 give chance 2; a resource with possibility 30 gets threshold 15, so
            // the roll from 0 to 100 adds it about 15 percent of the time.
            var chance = (float)UIController.Instance.RequestedResourcesValue.GetComponentsInChildren<UIGlobalRequestedResource>().Sum(r => Helper.GetResourceRequestPossibility(r.ResourceType)) / 100;

            if (random <= Mathf.RoundToInt(Helper.GetResourceRequestPossibility(resourceType) / chance))
                ExportingResources.AddResourceSlot(new StockResourceItem(resourceType, this));
        }
    } //ChooseExportResources

    public void ClearResources()
    {
        // Unlinks stock items tied to a requested resource; ToList takes a snapshot before the
        // items are changed.
        foreach (var resource in ResourcesInStock.Resources.SelectMany(i => i.Items).Where(r => r.RequestedResourceItemRef != null).ToList())
        {
            resource.RequestedResourceItemRef = null;
        }

        // Replaced with new empty collections; anything still holding the old instances keeps
        // their contents.
        ImportingResources = new StockResources(this);
        ExportingResources = new StockResources(this);

        if (PopupController.Instance.PortMapObjectPopupScript.IsVisible(this))
            PopupController.Instance.PortMapObjectPopupScript.UpdatePopup();
    } //ClearResources

    #endregion Functions

    #region Unity Methods

    public override void Start()
    {
        base.Start();

        // set variables

        MaxStock = GameplayConfig.StockCapacity_Port;

        MaxStockResourceAmount = GameplayConfig.InitialMaxStockResources;

        TransportMode = TransportMode.Manual;

        MaxConnections = GameplayConfig.MaxConnections_Port;

        // Ship

        CurrentShipPath = new NavMeshPath();
        CurrentShipSpeed = Ship.speed;

        // Set the Building Materials

        ImportingResources = new StockResources(this);
        ExportingResources = new StockResources(this);

        // Transport

        ConnectionTypes.Add(new MapObjectConnectionType(new List<BuildType>() { BuildType.City, BuildType.Storage }, 1));
    } //Start

    public override void Update()
    {
        base.Update();

        // change Speed

        Ship.speed = CurrentShipSpeed * (int)WorldController.Instance.GameSpeed;

        // Ship

        switch (ShipState)
        {
            // A state without a case is left unchanged.
            default:

                break;

            case ShipState.Start:
                // Start has no condition, so its transition runs on the first frame in this state.
                SetShipState(ShipState.Start);
                break;

            case ShipState.OnItsWay:

                if (PopupController.Instance.PortMapObjectPopupScript.IsVisible(this))
                    PopupController.Instance.PortMapObjectPopupScript.UpdatePopup();

                // Recomputes the path from the ship's current position to its destination every
                // frame, so ShipTime reflects only the distance still left.
                NavMesh.CalculatePath(Ship.transform.position, Ship.destination, NavMesh.AllAreas, CurrentShipPath);
                CalculateRemainingPath();
                ShipTime = CurrentShipPathLength / Ship.speed;

                // Arrival requires a resolved path, the ship within stopping distance, and either
                // no path left or zero velocity, so a ship that is still moving does not count as
                // arrived.
                if (!Ship.pathPending && Ship.remainingDistance <= Ship.stoppingDistance)
                {
                    if (!Ship.hasPath || Ship.velocity.sqrMagnitude == 0)
                        SetShipState(ShipState.OnItsWay);
                }

                break;

            case ShipState.Arrived:
                // The countdown uses game-speed-scaled frame time, matching the scaling of the
                // ship's speed.
                WaitingTime -= Time.deltaTime * (int)WorldController.Instance.GameSpeed;

                if (PopupController.Instance.PortMapObjectPopupScript.IsVisible(this))
                    PopupController.Instance.PortMapObjectPopupScript.UpdatePopup();

                if (WaitingTime <= 0)
                    SetShipState(ShipState.Arrived);

                break;

            case ShipState.Leaving:
                WaitingTime -= Time.deltaTime * (int)WorldController.Instance.GameSpeed;
                // Timer expiry takes priority; the break keeps the distance check below from
                // running the Leaving transition a second time in the same frame, which would
                // re-roll the away time.
                if (WaitingTime <= 0)
                {
                    SetShipState(ShipState.Leaving);
                    break;
                }

                if (!Ship.pathPending && Ship.remainingDistance <= Ship.stoppingDistance)
                {
                    if (!Ship.hasPath || Ship.velocity.sqrMagnitude == 0)
                        SetShipState(ShipState.Leaving);
                }

                break;

            case ShipState.Away:
                // When the away time runs out, the state becomes Start and the next frame spawns
                // the ship again.
                WaitingTime -= Time.deltaTime * (int)WorldController.Instance.GameSpeed;

                if (WaitingTime <= 0)
                    SetShipState(ShipState.Away);

                break;
        }
    } //Update

    #endregion Unity Methods
} //PortMapObject

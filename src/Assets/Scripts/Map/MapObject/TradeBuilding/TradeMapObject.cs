/*
 * Base production logic for resource-producing buildings. Each unpaused frame, if the building has
 * a visible connection to a city, industry or storage and its resource is in season, progress
 * grows by frame time × integer game speed × ProductionSpeed × season factor. When progress passes
 * the resource's speed value, the building adds one unit to stock, gains knowledge, offers the
 * stock for transport and restarts at zero. Without a connection, or out of season, progress is
 * held at zero. Connecting takes ProductionSpeed from a connected city, and disconnecting restores
 * the default. Tile landscape objects mirror the progress fraction.
 */
using System.Collections;
using UnityEngine;

// Trade map object class.
public class TradeMapObject : StockMapObject, IConnectableMapObject
{
    // Progress.
    [Header("Trade - Progress values"), SerializeField]
    private float progress;

    // Goal progress of next empire item.
    private float goalProgress;

    // Production speed.
    [ReadOnly]
    public float ProductionSpeed;

    // Resource type of trading.
    [ReadOnly]
    public ResourceType ResourceType;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        UpdateUpgradeValues();
    }

    public override IEnumerator OnDisconnect()
    {
        ProductionSpeed = GameplayConfig.Default_ProductionSpeed;
        yield return StartCoroutine(base.OnDisconnect());
    }

    private void UpdateLandscapeMapObject()
    {
        // The default lookup skips inactive children, so a landscape object hidden by a subclass
        // is not updated.
        LandscapeMapObject[] lmos = HexTileRef.LandscapeGameObject.GetComponentsInChildren<LandscapeMapObject>();
        foreach (LandscapeMapObject lmo in lmos)
        {
            // Same fraction as GetProducingProgress; it can briefly pass 1 on the frame an item
            // completes, because this runs before the reset.
            lmo.Progress01 = progress / Helper.GetResourceSpeed(ResourceType);
        }
    }

    public override void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = true)
    {
        base.PlaceBuilding(hexTile, automaticallyPlaced);
        // Start also reads ResourceType, to set MaxStockResourceAmount, so that value only
        // reflects this tile if PlaceBuilding runs before Start.
        ResourceType = Helper.GetResourceType(HexTileRef.TileType, ResourceLevel.Level1);

        // Connections - Tutorial
        if (GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Connections))
            GlobalDataController.Instance.ShowTutorial(TutorialType.Connections);
    }

    public override void SelectMapObject()
    {
        base.SelectMapObject();
        PopupController.Instance.TradeMapObjectPopupScript.TradeMapObjectRef = this;
        PopupController.Instance.TradeMapObjectPopupScript.MapObjectRef = this;
        PopupController.Instance.TradeMapObjectPopupScript.ShowPopup();
    }

    public override void DeselectMapObject()
    {
        base.DeselectMapObject();
        PopupController.Instance.TradeMapObjectPopupScript.HidePopup();
    }

    /// <summary>
    /// Get producing progress in percentages.
    /// </summary>
    public float GetProducingProgress()
    {
        // Fraction of the current item, e.g. progress 3 against a resource speed of 6 gives 0.5.
        return progress / Helper.GetResourceSpeed(ResourceType);
    }

    /// <summary>
    /// Update speed through city value.
    /// </summary>
    public void UpdateUpgradeValues()
    {
        // With no visible city connection the speed falls back to the default, the same value
        // OnDisconnect sets.
        CityMapObject cmo = WorldController.Instance.GetConnectionToMapObject<CityMapObject>(this, BuildType.City, ConnectionState.Visible);
        ProductionSpeed = cmo == null ? GameplayConfig.Default_ProductionSpeed : cmo.ProductionSpeedTradeValue;
    }

    public override bool CheckTransport(ResourceType resourceType)
    {
        // The base check must pass before any destination is tried.
        if (!base.CheckTransport(resourceType))
            return false;

        CityMapObject cmo = WorldController.Instance.GetConnectionToMapObject<CityMapObject>(this, BuildType.City, ConnectionState.Visible);
        IndustryMapObject imo = WorldController.Instance.GetConnectionToMapObject<IndustryMapObject>(this, BuildType.Industry, ConnectionState.Visible);
        StorageMapObject smo = WorldController.Instance.GetConnectionToMapObject<StorageMapObject>(this, BuildType.Storage, ConnectionState.Visible);
        PortMapObject pmo = WorldController.Instance.GetConnectionToMapObject<PortMapObject>(this, BuildType.Port, ConnectionState.Visible);

        // Destinations are tried in a fixed order: city, industry, storage, port. Each is tried
        // only while TransportMode is Automatic.
        if (cmo != null && TransportMode == TransportMode.Automatic)
        {
            CheckTransportToMapObject(resourceType, cmo);
        }

        if (imo != null && TransportMode == TransportMode.Automatic)
        {
            CheckTransportToMapObject(resourceType, imo);
        }

        if (smo != null && TransportMode == TransportMode.Automatic)
        {
            CheckTransportToMapObject(resourceType, smo);
        }

        if (pmo != null && TransportMode == TransportMode.Automatic)
        {
            CheckTransportToMapObject(resourceType, pmo);
        }

        // Returns true once the base check passes, even if no destination was connected.
        return true;
    }

    public override void Start()
    {
        base.Start();
        MaxStock = GameplayConfig.StockCapacity_Trade;
        MaxStockResourceAmount = Helper.GetResourceAmount(ResourceType);
        TransportMode = TransportMode.Automatic;
        ProductionSpeed = GameplayConfig.Default_ProductionSpeed;
        MaxConnections = GameplayConfig.MaxConnections_Trade;
        // Only City, Storage and Industry are listed here; Port is not in this connection type
        // even though CheckTransport looks for one.
        ConnectionTypes.Add(new MapObjectConnectionType(new System.Collections.Generic.List<BuildType>() { BuildType.City, BuildType.Storage, BuildType.Industry }, 1));
    }

    public override void Update()
    {
        base.Update();

        // no current game speed; no processing
        if (WorldController.Instance.GameSpeed == GameSpeed.Pause)
            return;

        // no connection or resource out of season; no production
        if (WorldController.Instance.GetConnectionToMapObject<StockMapObject>(this, BuildType.City | BuildType.Industry | BuildType.Storage, ConnectionState.Visible) == null
         || !Helper.IsResourceInSeason(ResourceType)
        )
        {
            // Any partial progress is lost, and landscape objects are shown as empty.
            progress = 0f;
            UpdateLandscapeMapObject();
            return;
        }

        // For example, a 0.02 s frame at integer speed 1 with both multipliers at 1 adds 0.02, so
        // a goal of 5 completes after about 250 frames.
        progress += Time.deltaTime * (int)WorldController.Instance.GameSpeed * ProductionSpeed * WorldController.Instance.SeasonProductionSpeed;
        goalProgress = Helper.GetResourceSpeed(ResourceType);
        UpdateLandscapeMapObject();
        // Strictly greater, so progress must pass the goal; any overshoot is dropped by the reset
        // to 0.
        if (progress > goalProgress)
        {
            Knowledge += GameplayConfig.TradeMapObject_Knowledge_Production;
            AddResourceToStock(ResourceType);
            CheckTransport(ResourceType);
            progress = 0;
        }
    }

}

using System.Collections.Generic;
using System.Linq;
using Unity.AI.Navigation;
using UnityEngine;

public class WorldController : MonoBehaviour
{
    public static WorldController Instance;

    [Header("World containers")]
    public GameObject TilesContainer;
    public GameObject ResourcesContainer;
    public GameObject HexTileSelection;
    public NavMeshSurface TilesNavMesh;
    public GameObject LandmarkPrefab;

    [Header("Weather")]
    public ParticleSystem RainParticleSystem;
    public ParticleSystem SnowParticleSystem;

    [Header("Level")]
    [ReadOnly]
    public CampaignData CurrentCampaignLevel;
    [ReadOnly]
    public float CurrentLevelTime;
    [ReadOnly]
    public int Month;
    [ReadOnly]
    public int People;
    [ReadOnly]
    public float TotalKnowledge;
    [ReadOnly]
    public bool CriticalSituationOccured;
    [ReadOnly]
    public bool PlayingTimeInterrupted;
    [ReadOnly]
    public int FailedTransportCounter;
    public Dictionary<ResourceType, int> GlobalResources = new Dictionary<ResourceType, int>();

    public GameSpeed GameSpeed { get; private set; } = GameSpeed.Speedx1;

    [Header("Seasons")]
    [ReadOnly]
    public Season CurrentSeason = Season.Spring;
    [ReadOnly]
    public bool SeasonTransition;
    [ReadOnly]
    public bool IsInMonthTransition;
    [ReadOnly]
    public float SeasonProductionSpeed = GameplayConfig.Season_DefaultProductionSpeed;
    [ReadOnly]
    public float SeasonTransportSpeed = GameplayConfig.Season_DefaultTransportSpeed;

    [Header("Map")]
    public List<HexTile> HexTiles = new List<HexTile>();
    public List<MapObject> Buildings = new List<MapObject>();
    public List<LineConnection> Connections = new List<LineConnection>();
    public TransportHandler OpenTransports = new TransportHandler();

    [Header("Interaction")]
    [ReadOnly]
    public LineConnection ActiveConnection;
    [ReadOnly]
    public MapObject SelectedMapObject;
    [ReadOnly]
    public MapObject HoveredMapObject;
    [ReadOnly]
    public TransportDragScript DraggingResourceItem;
    [ReadOnly]
    public bool DeleteMode;
    [ReadOnly]
    public bool ShowMode;
    private bool showResourceSprites;
    [ReadOnly]
    public NewBuildingItemsMode NewBuildingItemsMode = NewBuildingItemsMode.None;

    private int lastId;
    // Time: what passes is Time.deltaTime times the game speed, so nothing passes at pause.
    private MonthlySummaryEvent monthlySummaryEvent;
    private List<MonthlyBuildingType> offeredConnections = new List<MonthlyBuildingType>();
    private List<MonthlyBuildingType> offeredBuildings = new List<MonthlyBuildingType>();
    private readonly List<(CityAppearanceLevelEvent, int)> placedCityAppearances = new List<(CityAppearanceLevelEvent, int)>();
    private List<ILevelRequestedResource> requestableResources = new List<ILevelRequestedResource>();
    private float monthProgress;
    private float seasonProgress;
    private int seasonsPassed;
    private bool raining;
    private bool snowing;
    private bool levelEnded;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        LoadingController.Instance.LoadLevel(GlobalDataController.Instance.LevelToLoad);
        StartLevelTime();
        UIController.Instance.UpdateUI();
        StartCoroutine(GlobalDataController.Instance.ShowInitialTutorial());
    }

    public void InitHexTiles()
    {
        foreach (var hexTile in HexTiles)
        {
            hexTile.Init();
        }
    }

    public HexTile GetHexTile(Vector2 offset)
    {
        return HexTiles.FirstOrDefault(t => t.MapData.Q == (int)offset.x && t.MapData.R == (int)offset.y);
    }

    public void UpdateAllTileColors()
    {
        foreach (var hexTile in HexTiles)
        {
            hexTile.UpdateTileColor();
        }
    }

    public int CreateNewId()
    {
        return ++lastId;
    }

    // updateUi: the player's own speed change (speed panel and its sound). A modal pause (updateUi false) leaves
    // the panel as it is; the speed play resumes with is shown.
    public void SetGameSpeed(GameSpeed gameSpeed, bool updateUi = true)
    {
        GameSpeed = gameSpeed;

        if (updateUi || gameSpeed != GameSpeed.Pause)
        {
            UpdateSpeedUi();
        }

        if (!updateUi)
        {
            return;
        }

        switch (gameSpeed)
        {
            case GameSpeed.Speedx1:
                SoundController.Instance.PlaySound(SoundController.Instance.Speed_Default);
                break;
            case GameSpeed.Speedx2:
                SoundController.Instance.PlaySound(SoundController.Instance.Speed_2x);
                break;
            case GameSpeed.Speedx4:
                SoundController.Instance.PlaySound(SoundController.Instance.Speed_4x);
                break;
        }
    }

    private void UpdateSpeedUi()
    {
        UIController.Instance.PauseImage.gameObject.SetActive(GameSpeed == GameSpeed.Pause);
        UIController.Instance.SpeedImage.gameObject.SetActive(GameSpeed != GameSpeed.Pause);
        UIController.Instance.SpeedLabel.SetText(GameSpeed == GameSpeed.Pause ? string.Empty : "x" + (int)GameSpeed);
    }

    public bool ShowResourceSprites
    {
        get => showResourceSprites;
        set
        {
            showResourceSprites = value;
            foreach (var hexTile in HexTiles.Where(t => t.ResourceSprite != null))
            {
                hexTile.ResourceSprite.gameObject.SetActive(value);
            }
        }
    }

    public void SetBuildMode(string buildType)
    {
        var selectedBuildType = (BuildType)System.Enum.Parse(typeof(BuildType), buildType);
        IUIActionScript actionButton = selectedBuildType == BuildType.Remove ? UIController.Instance.RemoveButton : Helper.GetActionButton(selectedBuildType);

        actionButton.OnClick();
        UIController.Instance.SelectedBuildOption = ((MonoBehaviour)actionButton).gameObject;
        UIController.Instance.SetBuildType(selectedBuildType);

        UpdateAllTileColors();
        InputController.Instance.UpdateActiveHexTile();
    }

    public void ResetBuildMode()
    {
        ResetAllButtons();
        UIController.Instance.SelectedBuildOption = null;
        UIController.Instance.ValidBuild = false;
        UIController.Instance.SetBuildType(BuildType.None);
        UIController.Instance.UIDeleteButtonContainer.gameObject.SetActive(false);
        ShowResourceSprites = false;

        UpdateAllTileColors();
        InputController.Instance.UpdateActiveHexTile();
    }

    public void ResetAllButtons()
    {
        UIController.Instance.ConnectionButton.ResetButton();
        UIController.Instance.TradeButton.ResetButton();
        UIController.Instance.IndustryButton.ResetButton();
        UIController.Instance.StorageButton.ResetButton();
        UIController.Instance.PortButton.ResetButton();
        UIController.Instance.RemoveButton.ResetButton();
        DeleteMode = false;
    }

    public void BuildMapObject(HexTile hexTile, BuildingType buildingType)
    {
        var buildType = Helper.GetBuildType(buildingType);
        var actionButton = Helper.GetActionButton(buildType);
        if (actionButton.Counter <= 0 || hexTile.MapObject != null || !hexTile.IsAvailable(buildType))
        {
            return;
        }

        var mapObject = Instantiate(Helper.GetMapObjectPrefab(buildingType), hexTile.transform.position, Quaternion.identity, hexTile.transform).GetComponent<StockMapObject>();
        mapObject.PlaceBuilding(hexTile, false);
        mapObject.InitConnectedImage(true);

        actionButton.Counter--;
        if (actionButton.Counter == 0)
        {
            ResetBuildMode();
            return;
        }

        UpdateAllTileColors();
    }

    // Hex steps between two tiles (offset coordinates, odd rows shifted right).
    private static int GetDistance(HexTile origin, HexTile destination)
    {
        var originX = origin.MapData.Q - (origin.MapData.R - Mathf.Abs(origin.MapData.R % 2)) / 2;
        var destinationX = destination.MapData.Q - (destination.MapData.R - Mathf.Abs(destination.MapData.R % 2)) / 2;
        var x = originX - destinationX;
        var z = origin.MapData.R - destination.MapData.R;
        return (Mathf.Abs(x) + Mathf.Abs(z) + Mathf.Abs(x + z)) / 2;
    }

    // A new city on a free grass tile at least the asked distance from every other city; start cities take the level's spawn points.
    public void PlaceCity(bool isStartCity, bool automaticallyPlaced, PlacementDistanceType placementDistanceType)
    {
        var distance = placementDistanceType == PlacementDistanceType.VeryFar ? GameplayConfig.CityPlacementDistanceVeryFar : GameplayConfig.CityPlacementDistanceFar;
        var cityTiles = Buildings.OfType<CityMapObject>().Select(c => c.HexTileRef).ToList();
        var freeTiles = HexTiles.Where(t => t.MapObject == null && !t.IsDisabled && t.IsAvailable(BuildType.City) && cityTiles.All(c => GetDistance(c, t) >= distance)).ToList();
        if (isStartCity && freeTiles.Any(t => t.MapData.SpawnPoint))
        {
            freeTiles = freeTiles.Where(t => t.MapData.SpawnPoint).ToList();
        }

        if (!freeTiles.Any())
        {
            return;
        }

        var hexTile = freeTiles[Random.Range(0, freeTiles.Count)];
        var city = Instantiate(PrefabController.Instance.City_Level1_Prefab, hexTile.transform.position, Quaternion.identity, hexTile.transform).GetComponent<CityMapObject>();
        city.PlaceBuilding(hexTile, automaticallyPlaced);
        city.InitConnectedImage(true);
        city.SpawnVillager(CityType.Level1);

        if (!isStartCity)
        {
            NotificationManager.Instance.AddNotification(NotificationType.NewCity, NotificationManager.Instance.GetNotificationTextByType(NotificationType.NewCity), go => MapObject.FocusMapObject(city.gameObject));
        }
    }

    public SpecialCityData GetSpecialCity(CountryCity countryCity)
    {
        switch (countryCity)
        {
            case CountryCity.Rome:
                return new SpecialCityData { LandmarkType = LandmarkType.Colosseum };
            case CountryCity.Berlin:
                return new SpecialCityData { LandmarkType = LandmarkType.BrandenburgGate };
            case CountryCity.Paris:
                return new SpecialCityData { LandmarkType = LandmarkType.EiffelTower };
            case CountryCity.Madrid:
                return new SpecialCityData { LandmarkType = LandmarkType.AqueductOfSegovia };
            default:
                return null;
        }
    }

    // The special city's landmark on its tile.
    public void PlaceSpecialCity(HexTile hexTile, SpecialCityData specialCity)
    {
        var landmark = Instantiate(LandmarkPrefab, hexTile.transform.position, Quaternion.identity, hexTile.transform).GetComponent<LandmarkMapObject>();
        landmark.LandmarkType = specialCity.LandmarkType;
        landmark.PlaceBuilding(hexTile, true);
        landmark.InitConnectedImage(true);
    }

    // A resource the city asks for: drawn by the request possibilities of the level's requested resources in season
    // (Helper.CreateResourceTypePossibilityList, in percent), among those the city's type may ask for.
    public ResourceType RequestNewResource(CityMapObject city)
    {
        if (!GlobalResources.Keys.Any(r => Helper.IsResourceTypeAvailableForCity(r, city.CityType)))
        {
            return ResourceType.None;
        }

        var possibilities = Helper.CreateResourceTypePossibilityList(requestableResources);
        ResourceType resourceType;
        do
        {
            var random = Random.Range(0f, 100f);
            resourceType = possibilities.Last(p => p.Value <= random).Key;
        }
        while (!Helper.IsResourceTypeAvailableForCity(resourceType, city.CityType));

        return resourceType;
    }

    public void UpdateUpgradableBuildings()
    {
        foreach (var city in Buildings.OfType<CityMapObject>())
        {
            city.UpdateUpgradeable();
        }

        foreach (var industry in Buildings.OfType<IndustryMapObject>())
        {
            industry.UpdateUpgradeable();
        }
    }

    // The dragged road becomes a connection: its tiles get their roads, both buildings connect (after their connect
    // delay) and the connection button gives one connection.
    public void AddConnection()
    {
        var connection = ActiveConnection;
        connection.SetCurrentSelectionToRoadTypes();
        connection.ConnectionState = ConnectionState.Visible;
        connection.Distance = connection.Tiles.Count - 1;
        connection.SetToConnectionLayer();
        connection.SetColor();
        connection.SetVisible(false);

        Connections.Add(connection);
        connection.MapObject_Origin.Connections.Add(connection);
        connection.MapObject_Destination.Connections.Add(connection);

        foreach (var mapObject in new[] { (MapObject)connection.MapObject_Origin, (MapObject)connection.MapObject_Destination })
        {
            mapObject.HideConnectionPopup();
            mapObject.StartCoroutine(mapObject.OnConnect());
        }

        SoundController.Instance.PlaySound(SoundController.Instance.PlaceConnection);

        UIController.Instance.ConnectionButton.Counter--;
        if (UIController.Instance.ConnectionButton.Counter == 0)
        {
            ResetBuildMode();
        }
    }

    // A removed road disconnects its buildings. While goods still travel on it, it stays as an inactive road until the
    // last of them has arrived (RemoveConnection(connection, destination)); else it goes at once. A connection that was
    // never added (the dragged one) has nothing to undo.
    public void RemoveConnection(LineConnection connection)
    {
        if (!Connections.Contains(connection))
        {
            return;
        }

        if (connection.ConnectionState == ConnectionState.Visible)
        {
            foreach (var mapObject in new[] { (MapObject)connection.MapObject_Origin, (MapObject)connection.MapObject_Destination })
            {
                mapObject.StartCoroutine(mapObject.OnDisconnect());
            }
        }

        if (connection.GetOpenTransports().Any())
        {
            connection.SetInactive();
            return;
        }

        DeleteConnection(connection);
    }

    // The last transport on an inactive road has arrived: the road goes and its connection flies back to the button
    // from the building the goods arrived at (a removed building has given its roads back already).
    public void RemoveConnection(LineConnection connection, IConnectableMapObject destination)
    {
        DeleteConnection(connection);
        if (((MapObject)connection.MapObject_Origin).Destroyed || ((MapObject)connection.MapObject_Destination).Destroyed)
        {
            return;
        }

        StartCoroutine(Helper.CreateNewBuildingItemEffect(UIController.Instance.ConnectionButton, Camera.main.WorldToScreenPoint(((MonoBehaviour)destination).transform.position), 1));
    }

    private void DeleteConnection(LineConnection connection)
    {
        connection.ClearTiles();
        Connections.Remove(connection);
        connection.MapObject_Origin.Connections.Remove(connection);
        connection.MapObject_Destination.Connections.Remove(connection);
        Destroy(connection.gameObject);
    }

    public void HideAllConnections()
    {
        Connections.ForEach(c => c.SetVisible(false));
    }

    public bool HasConnection(IConnectableMapObject mapObject)
    {
        return Connections.Any(c => c.ConnectionState == ConnectionState.Visible && (c.MapObject_Origin == mapObject || c.MapObject_Destination == mapObject));
    }

    public bool HasConnection(IConnectableMapObject origin, IConnectableMapObject destination, ConnectionState state)
    {
        return GetConnection(origin, destination, state) != null;
    }

    // The road between the two buildings (either way round) in that state.
    public LineConnection GetConnection(IConnectableMapObject origin, IConnectableMapObject destination, ConnectionState state)
    {
        return Connections.FirstOrDefault(c => c.ConnectionState == state
            && ((c.MapObject_Origin == origin && c.MapObject_Destination == destination) || (c.MapObject_Origin == destination && c.MapObject_Destination == origin)));
    }

    public List<LineConnection> GetConnections(IConnectableMapObject mapObject)
    {
        return Connections.Where(c => c.MapObject_Origin == mapObject || c.MapObject_Destination == mapObject).ToList();
    }

    // The buildings of those types directly connected to mapObject.
    public List<T> GetConnections<T>(IConnectableMapObject mapObject, BuildType buildType)
    {
        return GetConnections(mapObject).Where(c => c.ConnectionState == ConnectionState.Visible)
            .Select(c => c.MapObject_Origin == mapObject ? c.MapObject_Destination : c.MapObject_Origin)
            .Where(m => (m.BuildType & buildType) != 0)
            .OfType<T>()
            .ToList();
    }

    // The nearest building of the asked types (and of type T) that mapObject reaches over connections in that state,
    // through the buildings between them; nearest by the length of the roads.
    public T GetConnectionToMapObject<T>(IConnectableMapObject mapObject, BuildType buildTypes, ConnectionState state = ConnectionState.Visible)
    {
        var distances = new Dictionary<IConnectableMapObject, int> { { mapObject, 0 } };
        var open = new List<IConnectableMapObject> { mapObject };
        while (open.Any())
        {
            var current = open.OrderBy(m => distances[m]).First();
            open.Remove(current);
            if (current != mapObject && (current.BuildType & buildTypes) != 0 && current is T found)
            {
                return found;
            }

            foreach (var connection in current.Connections.Where(c => c.ConnectionState == state))
            {
                var next = connection.MapObject_Origin == current ? connection.MapObject_Destination : connection.MapObject_Origin;
                var distance = distances[current] + connection.Distance;
                if (!distances.TryGetValue(next, out var known))
                {
                    open.Add(next);
                }
                else if (distance >= known)
                {
                    continue;
                }

                distances[next] = distance;
            }
        }

        return default;
    }

    public Season GetNextSeason()
    {
        return CurrentSeason == Season.Winter ? Season.Spring : CurrentSeason + 1;
    }

    public Color32 GetSeasonColor(TileType tileType, Season season)
    {
        switch (season)
        {
            case Season.Summer:
                return GameColors.HexTile_Summer_DefaultColor;
            case Season.Autumn:
                return GameColors.HexTile_Autumn_DefaultColor;
            case Season.Winter:
                return GameColors.HexTile_Winter_DefaultColor;
            default:
                return GameColors.HexTile_Spring_DefaultColor;
        }
    }

    // The tiles' colour change from the last season's colours to the current one's, 0..1 over the season's transition time.
    public float GetSeasonTransitionValue()
    {
        return Mathf.Clamp01(seasonProgress / GetSeasonTransitionTime(CurrentSeason));
    }

    // How far the current season has gone, 0..1 (the season panel slides the next season in).
    public float SeasonTransitionProgress01()
    {
        return Mathf.Clamp01(seasonProgress / GameplayConfig.Season_Duration);
    }

    // The level's CityAppearance events of this season and year place their new cities (once each).
    public void GenerateCityAppearancesForSeason()
    {
        var cityAppearances = CurrentCampaignLevel.LevelConfiguration.Events.OfType<CityAppearanceLevelEvent>()
            .Where(e => e.Season == CurrentSeason && (e.OccurenceType == OccurenceType.Permanent ? Year >= e.Year : Year == e.Year))
            .Where(e => !placedCityAppearances.Contains((e, Year)))
            .ToList();

        foreach (var cityAppearance in cityAppearances)
        {
            placedCityAppearances.Add((cityAppearance, Year));
            PlaceCity(false, true, cityAppearance.PlacementDistanceType);
        }
    }

    // The MonthlySummary event offered at the end of this month: the month's Once event, else the latest Permanent one.
    public void SetMonthlySummaryEvent()
    {
        var monthlySummaryEvents = CurrentCampaignLevel.LevelConfiguration.Events.OfType<MonthlySummaryEvent>().ToList();

        monthlySummaryEvent = monthlySummaryEvents.FirstOrDefault(e => e.OccurenceType == OccurenceType.Once && e.Month == Month)
            ?? monthlySummaryEvents.Where(e => e.OccurenceType == OccurenceType.Permanent && Month >= e.Month).OrderByDescending(e => e.Month).FirstOrDefault();
    }

    // The month-end choice. In Connections mode the month's roads are offered first; once taken (the item effect calls
    // this again), the mode goes back to None and the other building items are offered. Choosing one ends the month.
    public void ShowNewBuildingItemsToChoose()
    {
        var items = offeredBuildings.Any() ? offeredBuildings : offeredConnections;

        if (NewBuildingItemsMode == NewBuildingItemsMode.Connections)
        {
            if (offeredConnections.Any())
            {
                items = offeredConnections;
                offeredConnections = new List<MonthlyBuildingType>();
            }
            else
            {
                NewBuildingItemsMode = NewBuildingItemsMode.None;
            }
        }

        var slots = UIController.Instance.NewBuildingItemsContainerItems.GetComponentsInChildren<UINewBuildingItemScript>(true);
        for (var i = 0; i < slots.Length; i++)
        {
            slots[i].gameObject.SetActive(i < items.Count);
            if (i < items.Count)
            {
                slots[i].Init(items[i].Amount, Helper.GetActionButton(items[i].BuildType));
            }
        }

        UIController.Instance.NewBuildingItemsContainer.SetActive(true);
        UIController.Instance.NewBuildingItemsContainer.GetComponent<CanvasGroup>().alpha = 1;
    }

    // The level's years count whole rounds of four seasons from its start season.
    private int Year => 1 + seasonsPassed / 4;

    private void StartLevelTime()
    {
        raining = CurrentSeason == Season.Autumn;
        snowing = CurrentSeason == Season.Winter;
        UpdateRequestableResources();
        UpdateSeasonEvents();
        SetMonthlySummaryEvent();
        UpdateSpeedUi();
        UIController.Instance.SeasonContainer.MonthLabel.SetText((Month + 1).ToString());
        SoundController.Instance.InitTracks();
        SoundController.Instance.PlayMusicWithFade();
    }

    private void Update()
    {
        UIController.Instance.UpdateUI();
        CheckCampaignGoal();

        var deltaTime = Time.deltaTime * (int)GameSpeed;
        if (deltaTime <= 0f || PlayingTimeInterrupted)
        {
            return;
        }

        CurrentLevelTime += deltaTime;

        if (CurrentCampaignLevel.LevelConfiguration.Season.Active)
        {
            UpdateSeason(deltaTime);
        }

        monthProgress += deltaTime;
        if (monthProgress >= GameplayConfig.DaysInMonth * GameplayConfig.DayProgress)
        {
            monthProgress = 0f;
            Month++;
            UIController.Instance.SeasonContainer.MonthLabel.SetText((Month + 1).ToString());
            EndMonth();
        }
    }

    // Month end: the game pauses and offers the month's building items (those not at their Limit).
    private void EndMonth()
    {
        var offer = monthlySummaryEvent == null ? new List<MonthlyBuildingType>() : monthlySummaryEvent.Buildings.SelectMany(b => b).Where(b => !Helper.MaxInventarReached(b)).ToList();
        if (!offer.Any())
        {
            NotificationManager.Instance.AddNotification(NotificationType.NoFutureMonthlySummary, NotificationManager.Instance.GetNotificationTextByType(NotificationType.NoFutureMonthlySummary));
            GenerateCityAppearancesForSeason();
            SetMonthlySummaryEvent();
            return;
        }

        offeredConnections = offer.Where(b => b.BuildType == BuildType.Connection).ToList();
        offeredBuildings = offer.Where(b => b.BuildType != BuildType.Connection).ToList();

        IsInMonthTransition = true;
        SetGameSpeed(GameSpeed.Pause, false);
        GlobalDataController.Instance.BlockCameraInteractions = true;
        GlobalDataController.Instance.BlockKeyInteractions = true;
        UIController.Instance.TogglePanels.SetActive(false);
        SoundController.Instance.PlaySound(SoundController.Instance.MonthIsOver);

        NewBuildingItemsMode = offeredConnections.Any() && offeredBuildings.Any() ? NewBuildingItemsMode.Connections : NewBuildingItemsMode.None;
        ShowNewBuildingItemsToChoose();
    }

    // Seasons last Season_Duration; a new season starts with its transition (tile colours), its requestable
    // resources and its season events. Rain and snow start and stop around autumn and winter.
    private void UpdateSeason(float deltaTime)
    {
        seasonProgress += deltaTime;

        if (seasonProgress >= GameplayConfig.Season_Duration)
        {
            seasonProgress = 0f;
            seasonsPassed++;
            CurrentSeason = GetNextSeason();
            SeasonTransition = true;

            foreach (var hexTile in HexTiles)
            {
                hexTile.ResetSeason();
            }

            UpdateRequestableResources();
            UpdateSeasonEvents();

            if (!SoundController.Instance.IsPlayingMusic(SoundController.Instance.CriticalSituation))
            {
                SoundController.Instance.PlayMusicWithCrossFade(GetSeasonTrack(CurrentSeason));
            }
        }
        else if (SeasonTransition && GetSeasonTransitionValue() >= 1f)
        {
            SeasonTransition = false;

            foreach (var hexTile in HexTiles)
            {
                hexTile.UpdateTileMaterial(1f);
            }

            UpdateAllTileColors();
        }

        var timeLeft = GameplayConfig.Season_Duration - seasonProgress;
        var rain = (CurrentSeason == Season.Summer && timeLeft <= GameplayConfig.Season_Autumn_StartRainBeforeSeasonBegin)
                   || (CurrentSeason == Season.Autumn && timeLeft > GameplayConfig.Season_Autumn_StopRainBeforeSeasonEnd);
        var snow = (CurrentSeason == Season.Autumn && timeLeft <= GameplayConfig.Season_Winter_StartSnowBeforeSeasonBegin)
                   || (CurrentSeason == Season.Winter && timeLeft > GameplayConfig.Season_Winter_StopSnowBeforeSeasonEnd);

        if (rain != raining)
        {
            raining = rain;
            SetRain(rain);
        }

        if (snow != snowing)
        {
            snowing = snow;
            SetSnow(snow);
        }
    }

    private static float GetSeasonTransitionTime(Season season)
    {
        switch (season)
        {
            case Season.Summer: return GameplayConfig.Season_Summer_Transition;
            case Season.Autumn: return GameplayConfig.Season_Autumn_Transition;
            case Season.Winter: return GameplayConfig.Season_Winter_Transition;
            default: return GameplayConfig.Season_Spring_Transition;
        }
    }

    private static AudioClip GetSeasonTrack(Season season)
    {
        switch (season)
        {
            case Season.Summer: return SoundController.Instance.SummerTrack;
            case Season.Autumn: return SoundController.Instance.AutumnTrack;
            case Season.Winter: return SoundController.Instance.WinterTrack;
            default: return SoundController.Instance.SpringTrack;
        }
    }

    // The season events of this season and year slow production or transport (by the figures
    // Helper.SeasonTypeToString shows), fill the season tooltip and mark the season's sprite.
    private void UpdateSeasonEvents()
    {
        SeasonProductionSpeed = GameplayConfig.Season_DefaultProductionSpeed;
        SeasonTransportSpeed = GameplayConfig.Season_DefaultTransportSpeed;
        UIController.Instance.ClearSeasonToolTip();

        var seasonEvents = CurrentCampaignLevel.LevelConfiguration.Events.OfType<SeasonLevelEvent>()
            .Where(e => e.Season == CurrentSeason && (e.OccurenceType == OccurenceType.Permanent ? Year >= e.Year : Year == e.Year))
            .ToList();

        foreach (var seasonEvent in seasonEvents)
        {
            switch (seasonEvent.SeasonType)
            {
                case SeasonType.LessProductionSpeed5:
                    SeasonProductionSpeed -= 0.05f;
                    break;
                case SeasonType.LessProductionSpeed10:
                    SeasonProductionSpeed -= 0.1f;
                    break;
                case SeasonType.SlowTransport10:
                    SeasonTransportSpeed -= 0.1f;
                    break;
                case SeasonType.SlowTransport25:
                    SeasonTransportSpeed -= 0.25f;
                    break;
            }

            UIController.Instance.AddSeasonToolTipMessage(seasonEvent.SeasonType);
            NotificationManager.Instance.AddNotification(NotificationType.SeasonEvent, NotificationManager.Instance.GetNotificationTextByType(NotificationType.SeasonEvent));
        }

        foreach (var seasonSprite in UIController.Instance.SeasonContainer.GetComponentsInChildren<SeasonSpriteScript>(true))
        {
            seasonSprite.HasWarning = seasonSprite.Season == CurrentSeason && seasonEvents.Any();
        }
    }

    // The resources cities may ask for now: the level's RequestedResource events in season (a random one takes one of its
    // types in season, drawn again each season). They fill the global requested resources panel with their possibilities
    // (level 1 in the first row, higher levels in the second) and GlobalResources; a resource new to them is notified.
    private void UpdateRequestableResources()
    {
        foreach (var randomResource in CurrentCampaignLevel.LevelConfiguration.Events.OfType<LevelRandomRequestedResource>())
        {
            var inSeason = randomResource.AvailableResourceTypes.Where(r => Helper.GetResourceSeasons(r).Contains(CurrentSeason)).ToList();
            var types = inSeason.Any() ? inSeason : randomResource.AvailableResourceTypes;
            randomResource.ResourceType = types[Random.Range(0, types.Count)];
        }

        requestableResources = CurrentCampaignLevel.LevelConfiguration.Events.OfType<ILevelRequestedResource>()
            .Where(r => Helper.IsResourceInSeason(r.ResourceType))
            .GroupBy(r => r.ResourceType)
            .Select(g => g.First())
            .ToList();

        var possibilitySum = requestableResources.Sum(r => Helper.GetResourceRequestPossibility(r.ResourceType));
        var newResource = GlobalResources.Any() && requestableResources.Any(r => !GlobalResources.ContainsKey(r.ResourceType));
        GlobalResources = requestableResources.ToDictionary(r => r.ResourceType, r => Mathf.RoundToInt(100f * Helper.GetResourceRequestPossibility(r.ResourceType) / possibilitySum));

        FillGlobalRequestedResources(UIController.Instance.RequestedResourcesFirstRow, requestableResources.Where(r => Helper.GetResourceLevel(r.ResourceType) == ResourceLevel.Level1).ToList());
        FillGlobalRequestedResources(UIController.Instance.RequestedResourcesSecondRow, requestableResources.Where(r => Helper.GetResourceLevel(r.ResourceType) != ResourceLevel.Level1).ToList());

        if (newResource)
        {
            NotificationManager.Instance.AddNotification(NotificationType.NewResource, NotificationManager.Instance.GetNotificationTextByType(NotificationType.NewResource));
        }
    }

    private void FillGlobalRequestedResources(GameObject row, List<ILevelRequestedResource> resources)
    {
        var slots = row.GetComponentsInChildren<UIGlobalRequestedResource>(true);
        for (var i = 0; i < slots.Length; i++)
        {
            slots[i].gameObject.SetActive(i < resources.Count);
            if (i < resources.Count)
            {
                slots[i].ResourceType = resources[i].ResourceType;
                slots[i].SetResourceIcon(Helper.GetResourceSprite(resources[i].ResourceType));
                slots[i].PossibilityLabel.SetText(GlobalResources[resources[i].ResourceType] + "%");
            }
        }
    }

    // Reaching the level's campaign goal ends it: success panel, the level saved as completed with its best time
    // and whether it was played without a critical situation, and the achievements.
    private void CheckCampaignGoal()
    {
        var campaignGoal = (CampaignGoal)CurrentCampaignLevel.LevelConfiguration.CampaignGoal;
        var goalReached = campaignGoal.GoalType == CampaignGoalType.People ? People >= campaignGoal.Amount : TotalKnowledge >= campaignGoal.Amount;
        if (levelEnded || !goalReached)
        {
            return;
        }

        levelEnded = true;

        SetGameSpeed(GameSpeed.Pause);
        Buildings.FirstOrDefault(b => b.IsSelected)?.DeselectMapObject();
        Instantiate(UIController.Instance.SuccessPanel, UIController.Instance.Canvas.transform.position, Quaternion.identity, UIController.Instance.Canvas.transform);
        SoundController.Instance.PlaySoundWithFade(SoundController.Instance.SfxSource, SoundController.Instance.JingleWin);
        SoundController.Instance.StopMusicWithFade();

        var levelItem = LevelController.Instance.CurrentLevel;
        var completedWithoutCriticalSituation = levelItem.Completed && levelItem.CriticalSituationType != CriticalSituationType.NotCompleted;
        if (!levelItem.Completed || CurrentLevelTime < levelItem.Besttime)
        {
            levelItem.Besttime = CurrentLevelTime;
            levelItem.CriticalSituationType = !CriticalSituationOccured ? CriticalSituationType.UpToDate
                : completedWithoutCriticalSituation ? CriticalSituationType.None : CriticalSituationType.NotCompleted;
        }
        else if (!CriticalSituationOccured && levelItem.CriticalSituationType == CriticalSituationType.NotCompleted)
        {
            levelItem.CriticalSituationType = CriticalSituationType.None;
        }

        levelItem.Completed = true;
        GlobalDataController.Instance.SaveWorlds();

        SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.FIRST_LEVEL_COMPLETED);
        if (!CriticalSituationOccured)
        {
            SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.LEVEL_WITHOUT_CRITICAL_SITUATION);
        }
    }

    public void ShowHelp(TutorialType tutorialType)
    {
        var helpPopup = UIController.Instance.HelpContainer.GetComponent<HelpPopupScript>();
        helpPopup.gameObject.SetActive(true);
        helpPopup.UpdatePopup();
        helpPopup.ChangeIndex(tutorialType);
        helpPopup.SetIndex();
    }

    public void SetRain(bool on)
    {
        SetWeather(RainParticleSystem, SoundController.Instance.Environment_Rain, on);
    }

    public void SetSnow(bool on)
    {
        SetWeather(SnowParticleSystem, SoundController.Instance.Environment_Snow, on);
    }

    // The weather's particles and its environment sound (on the weather object's AudioSource).
    private static void SetWeather(ParticleSystem weather, AudioClip sound, bool on)
    {
        var source = weather.GetComponent<AudioSource>();
        if (!on)
        {
            weather.Stop();
            source.Stop();
            return;
        }

        weather.Play();
        source.clip = sound;
        source.loop = true;
        if (SoundController.Instance.SoundEnabled)
        {
            source.Play();
        }
    }
}

using System.Collections.Generic;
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
    public float SeasonProductionSpeed = 1f;
    [ReadOnly]
    public float SeasonTransportSpeed = 1f;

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
    [ReadOnly]
    public bool ShowResourceSprites;
    [ReadOnly]
    public NewBuildingItemsMode NewBuildingItemsMode = NewBuildingItemsMode.None;

    private void Awake()
    {
        Instance = this;
    }

    public void InitHexTiles()
    {
    }

    public HexTile GetHexTile(Vector2 offset)
    {
        return null;
    }

    public void UpdateAllTileColors()
    {
    }

    public int CreateNewId()
    {
        return 0;
    }

    public void SetGameSpeed(GameSpeed gameSpeed, bool updateUi = true)
    {
    }

    public void SetBuildMode(string buildType)
    {
    }

    public void ResetBuildMode()
    {
    }

    public void ResetAllButtons()
    {
    }

    public void BuildMapObject(HexTile hexTile, BuildingType buildingType)
    {
    }

    public void PlaceCity(bool isStartCity, bool automaticallyPlaced, PlacementDistanceType placementDistanceType)
    {
    }

    public SpecialCityData GetSpecialCity(CountryCity countryCity)
    {
        return null;
    }

    public void PlaceSpecialCity(HexTile hexTile, SpecialCityData specialCity)
    {
    }

    public ResourceType RequestNewResource(CityMapObject city)
    {
        return ResourceType.None;
    }

    public void UpdateUpgradableBuildings()
    {
    }

    public void AddConnection()
    {
    }

    public void RemoveConnection(LineConnection connection)
    {
    }

    public void RemoveConnection(LineConnection connection, IConnectableMapObject destination)
    {
    }

    public void HideAllConnections()
    {
    }

    public bool HasConnection(IConnectableMapObject mapObject)
    {
        return false;
    }

    public bool HasConnection(IConnectableMapObject origin, IConnectableMapObject destination, ConnectionState state)
    {
        return false;
    }

    public LineConnection GetConnection(IConnectableMapObject origin, IConnectableMapObject destination, ConnectionState state)
    {
        return null;
    }

    public List<LineConnection> GetConnections(IConnectableMapObject mapObject)
    {
        return null;
    }

    public List<T> GetConnections<T>(IConnectableMapObject mapObject, BuildType buildType)
    {
        return null;
    }

    public T GetConnectionToMapObject<T>(IConnectableMapObject mapObject, BuildType buildTypes, ConnectionState state = ConnectionState.Visible)
    {
        return default;
    }

    public Season GetNextSeason()
    {
        return default;
    }

    public Color32 GetSeasonColor(TileType tileType, Season season)
    {
        return default;
    }

    public float GetSeasonTransitionValue()
    {
        return 0f;
    }

    public float SeasonTransitionProgress01()
    {
        return 0f;
    }

    public void GenerateCityAppearancesForSeason()
    {
    }

    public void SetMonthlySummaryEvent()
    {
    }

    public void ShowNewBuildingItemsToChoose()
    {
    }

    public void ShowHelp(TutorialType tutorialType)
    {
    }

    public void SetRain(bool on)
    {
    }

    public void SetSnow(bool on)
    {
    }
}

/*
 * Runs the loading scene and builds a level's map. Start launches PrepareLevel, which loads the
 * level's animation clip and shows simulated progress for four seconds, driven by Update. It then
 * loads the game scene asynchronously and displays the higher of the simulated and real progress.
 * LoadLevel reads the level JSON of the world held by LevelController.Instance and deserializes it
 * with converters that pick concrete goal and event types. It then configures the five build
 * buttons and instantiates one hex tile per map item. Last, it links neighbors, adds coasts and
 * places the start cities, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Random = UnityEngine.Random;

public class LoadingController : MonoBehaviour
{
    public static LoadingController Instance;
    public Slider Progress;
    public VideoPlayer LoadingMapImage;

    /// <summary>
    /// preLoading is true only during the four-second simulated phase. In that phase
    /// preLoadingProgress rises at preLoadingProgressStep per second, and preLoadingProgressSwitch
    /// times a new random step every 0.5 s.
    /// </summary>
    private bool preLoading;
    private float preLoadingProgress;
    private float preLoadingProgressSwitch;
    private float preLoadingProgressStep;

    private IEnumerator PrepareLevel()
    {
        // The clip is loaded from Resources at {world key}/{LevelToLoad}_Animation.
        LoadingMapImage.clip = Resources.Load<VideoClip>(LevelController.Instance.CurrentWorld.Key + "/" + GlobalDataController.Instance.LevelToLoad + "_Animation");
        yield return new WaitForSeconds(1F);

        Progress.gameObject.SetActive(true);
        preLoading = true;
        // During this wait Update advances the slider; at rates between 0.02 and 0.2 per second it
        // ends somewhere between 0.08 and 0.8.
        yield return new WaitForSeconds(4F);
        preLoading = false;
        var async = SceneManager.LoadSceneAsync(SceneType.GameScene.ToString());
        async.allowSceneActivation = true;
        while (!async.isDone)
        {
            // Unity reports async load progress only up to 0.9 before the scene activates, so
            // dividing by 0.9 maps it onto 0..1; e.g. 0.45 shows as 0.5.
            float loadingProgress = Mathf.Clamp01(async.progress / .9f);
            // Taking the larger value keeps the bar from dropping below what the simulated phase
            // already showed.
            Progress.value = Mathf.Min(1, Mathf.Max(preLoadingProgress, loadingProgress));
            yield return null;
        }
    }

    private void FindNeighborsForHexTiles()
    {
        foreach (var hexTile in WorldController.Instance.TilesContainer.GetComponentsInChildren<HexTile>(true))
        {
            foreach (var offset in HexTile.HexTileDirections)
            {
                // For tiles with odd |y|, offsets that change the row get one added to x. For
                // example, a direction (-1, 1) from (2, 3) looks up (2, 4), while from (2, 2) it
                // looks up (1, 3).
                var offsetResult = Mathf.Abs(hexTile.MapData.ReturnVector.y) % 2 == 1 && offset.y != 0
                    ? hexTile.MapData.ReturnVector + (offset + Vector2.right)
                    : hexTile.MapData.ReturnVector + offset;
                var neighborHexTile = WorldController.Instance.GetHexTile(offsetResult);
                // Missing tiles are skipped, so edge tiles keep fewer than six neighbors, which
                // CreateCoasts uses to choose its candidates.
                if (neighborHexTile == null) continue;
                hexTile.NeighborHexTiles.Add(neighborHexTile);
            }
        }
    }

    private void CreateCoasts()
    {
        // Only non-water tiles missing at least one neighbor are checked.
        foreach (var hexTile in WorldController.Instance.HexTiles.Where(ht => ht.TileType != TileType.Water && ht.NeighborHexTiles.Count < 6))
        {
            foreach (var direction in hexTile.GetCoastHexTileDirections().Where(c => c != HexTileDirection.None))
            {
                var neighbor = hexTile.GetNeighborByDirection(direction);
                // A coast piece is skipped when the tile across that side is land and already has
                // the matching piece facing back, so a shared edge doesn't get two coasts.
                var invertedCoast = neighbor == null || neighbor.TileType == TileType.Water ? null : neighbor.GetCoastTileByInvertedDirection(direction);
                var coast = hexTile.GetCoastTile(direction);
                if (coast == null || invertedCoast != null) continue;
                // Beach tiles turn the piece off; other land tiles turn it on.
                coast.SetActive(hexTile.TileType != TileType.Beach);
            }
        }
    }

    public static JsonSerializerSettings GetJsonSerializerSettings()
    {
        var jsonSettings = new JsonSerializerSettings();
        // Objects with a GoalType property become CampaignGoal. Events are chosen by their Type
        // string, and RequestedResource becomes LevelRandomRequestedResource when
        // AvailableResourceTypes is present and LevelRequestedResource when it is absent.
        var goalConverter = new InheritedTypeConverter<ICampaignGoal>();
        goalConverter.AddSelector<CampaignGoal>(jsonObj => jsonObj["GoalType"] != null);
        var converter = new InheritedTypeConverter<ILevelEvent>();
        converter.AddSelector<CityAppearanceLevelEvent>(jsonObj => jsonObj["Type"].ToString() == LevelEventType.CityAppearance.ToString());
        converter.AddSelector<LevelRequestedResource>(jsonObj => jsonObj["Type"].ToString() == LevelEventType.RequestedResource.ToString() && jsonObj["AvailableResourceTypes"] == null);
        converter.AddSelector<LevelRandomRequestedResource>(jsonObj => jsonObj["Type"].ToString() == LevelEventType.RequestedResource.ToString() && jsonObj["AvailableResourceTypes"] != null);
        converter.AddSelector<SeasonLevelEvent>(jsonObj => jsonObj["Type"].ToString() == LevelEventType.Season.ToString());
        converter.AddSelector<MonthlySummaryEvent>(jsonObj => jsonObj["Type"].ToString() == LevelEventType.MonthlySummary.ToString());
        converter.AddSelector<ImportableResourceEvent>(jsonObj => jsonObj["Type"].ToString() == LevelEventType.ImportableResource.ToString());
        jsonSettings.Converters.Add(goalConverter);
        jsonSettings.Converters.Add(converter);
        return jsonSettings;
    }

    public void LoadLevel(string filename)
    {
        // The level is a TextAsset in Resources at {world key}/{filename}, with the world key read
        // through LevelController.Instance.
        string jsonText = (Resources.Load(LevelController.Instance.CurrentWorld.Key + "/" + filename) as TextAsset).text;

        var jsonSettings = GetJsonSerializerSettings();
        var level = JsonConvert.DeserializeObject<CampaignData>(jsonText, jsonSettings);

        // A level must contain a permanent MonthlySummary event; otherwise loading stops with an
        // exception before any world state is changed.
        if (!level.LevelConfiguration.Events.Any(e => e.Type == LevelEventType.MonthlySummary && e.OccurenceType == OccurenceType.Permanent))
        {
            throw new Exception($"No permanent event found for {nameof(LevelEventType)} \"{nameof(LevelEventType.MonthlySummary)}\".");
        }

        WorldController.Instance.CurrentCampaignLevel = level;
        WorldController.Instance.CurrentSeason = level.LevelConfiguration.Season.StartSeason;

        // Each of the five build types needs an entry in ActionButtons, since First throws
        // otherwise. Available both enables the button and shows or hides it, and Counter is
        // copied unchanged.
        var connectionButton = level.LevelConfiguration.ActionButtons.First(ab => ab.BuildType == BuildType.Connection);
        UIController.Instance.ConnectionButton.Available = connectionButton.Available;
        UIController.Instance.ConnectionButton.gameObject.SetActive(connectionButton.Available);
        UIController.Instance.ConnectionButton.Counter = connectionButton.Counter;

        var tradeButton = level.LevelConfiguration.ActionButtons.First(ab => ab.BuildType == BuildType.Trade);
        UIController.Instance.TradeButton.Available = tradeButton.Available;
        UIController.Instance.TradeButton.gameObject.SetActive(tradeButton.Available);
        UIController.Instance.TradeButton.Counter = tradeButton.Counter;

        var industryButton = level.LevelConfiguration.ActionButtons.First(ab => ab.BuildType == BuildType.Industry);
        UIController.Instance.IndustryButton.Available = industryButton.Available;
        UIController.Instance.IndustryButton.gameObject.SetActive(industryButton.Available);
        UIController.Instance.IndustryButton.Counter = industryButton.Counter;

        var storageButton = level.LevelConfiguration.ActionButtons.First(ab => ab.BuildType == BuildType.Storage);
        UIController.Instance.StorageButton.Available = storageButton.Available;
        UIController.Instance.StorageButton.gameObject.SetActive(storageButton.Available);
        UIController.Instance.StorageButton.Counter = storageButton.Counter;

        var portButton = level.LevelConfiguration.ActionButtons.First(ab => ab.BuildType == BuildType.Port);
        UIController.Instance.PortButton.Available = portButton.Available;
        UIController.Instance.PortButton.gameObject.SetActive(portButton.Available);
        UIController.Instance.PortButton.Counter = portButton.Counter;

        // The port popup's balances are refreshed only when it is already open.
        if (PopupController.Instance.PortMapObjectPopupScript.IsVisible())
        {
            PopupController.Instance.PortMapObjectPopupScript.UpdateImportResourceBalance();
            PopupController.Instance.PortMapObjectPopupScript.UpdateExportResourceBalance();
        }

        // Tile indexes start at 1 and follow the order of level.Items.
        var index = 1;
        foreach (var mapObject in level.Items)
        {
            HexTile hexTile = Instantiate(this.GetHexTilePrefab(mapObject.TileType), mapObject.GetPosition(), Quaternion.identity, WorldController.Instance.TilesContainer.transform).GetComponentInChildren<HexTile>();
            hexTile.PreInitWithMapData(index, mapObject);
            // Water tiles are created and added to HexTiles like any other tile, but their meshes
            // are hidden.
            if (hexTile.TileType == TileType.Water)
            {
                foreach (MeshRenderer render in hexTile.GetComponentsInChildren<MeshRenderer>())
                {
                    render.enabled = false;
                }
            }
            WorldController.Instance.HexTiles.Add(hexTile);
            index++;
        }

        // The nav mesh is built only after every tile has been instantiated.
        WorldController.Instance.TilesNavMesh.BuildNavMesh();
        // Both effects are cleared first; then rain is turned on for autumn and snow for winter,
        // so other seasons have neither.
        WorldController.Instance.SetRain(false);
        WorldController.Instance.SetSnow(false);
        if (WorldController.Instance.CurrentSeason == Season.Autumn)
            WorldController.Instance.SetRain(true);
        if (WorldController.Instance.CurrentSeason == Season.Winter)
            WorldController.Instance.SetSnow(true);

        // Neighbors are linked before InitHexTiles and CreateCoasts run; CreateCoasts reads
        // NeighborHexTiles.
        FindNeighborsForHexTiles();

        WorldController.Instance.InitHexTiles();
        CreateCoasts();
        // One city is placed per StartCityPlacement, after the map is complete.
        foreach (StartCityPlacement startCityPlacement in level.LevelConfiguration.StartCityPlacements)
        {
            WorldController.Instance.PlaceCity(true, true, startCityPlacement.PlacementDistanceType);
        }
    }

    private GameObject GetHexTilePrefab(TileType tileType)
    {
        // Beach and MountainWithWaterfall use their own prefabs; every other type uses the generic
        // hex tile prefab.
        switch (tileType)
        {
            case TileType.Beach:
                return PrefabController.Instance.HexTileBeachPrefab;

            case TileType.MountainWithWaterfall:
                return PrefabController.Instance.HexTileWaterfallPrefab;

            default:
                return PrefabController.Instance.HexTilePrefab;
        }
    }

    private void Start()
    {
        Instance = this;
        // Without a Progress slider the loading sequence isn't started; Instance is still set, so
        // LoadLevel stays callable.
        if (Progress == null) return;
        Progress.gameObject.SetActive(false);
        StartCoroutine(PrepareLevel());
    }

    private void Update()
    {
        if (!preLoading) return;
        preLoadingProgressSwitch += Time.deltaTime;
        // Every 0.5 s a new random rate between 0.02 and 0.2 per second is drawn, so the simulated
        // bar advances unevenly.
        if (preLoadingProgressSwitch > .5F)
        {
            preLoadingProgressStep = Random.Range(0.02F, 0.2F);
            preLoadingProgressSwitch = 0F;
        }

        preLoadingProgress += Time.deltaTime * preLoadingProgressStep;
        Progress.value = preLoadingProgress;
    }
}

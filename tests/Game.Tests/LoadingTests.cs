using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoadingSceneShowsItsProgressRisingThenLoadsGameScene()
    {
        using var host = new TestHost();
        host.Run("click StartButton", "wait 2", "click PlayButton", "wait 2");
        Assert.True(SceneManager.GetSceneByName("LoadingScene").isLoaded);
        var progress = GameHost.Find("Progress").GetComponent<Slider>();
        var first = progress.value;
        host.Run("wait 2");
        Assert.True(progress.value > first);
        Assert.False(SceneManager.GetSceneByName("GameScene").isLoaded);

        host.Run("wait 4");
        Assert.True(SceneManager.GetSceneByName("GameScene").isLoaded);
        Assert.False(SceneManager.GetSceneByName("LoadingScene").isLoaded);
        Assert.Equal(11, WorldController.Instance.CurrentCampaignLevel.LevelId);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheLevelsMapStandsWithItsTilesNeighboursAndCoasts()
    {
        using var host = new TestHost();
        host.StartLevel();
        var map = host.Run("map");
        Assert.Contains(" 0 W.  W.  ..  ..  M.  F.  ..  ..  S.  S.  ..", map);
        Assert.Contains(" 1   W.  W.  ..  ..  ..  ~.  ..  ..  ..  ..  b.", map);

        var level = WorldController.Instance.CurrentCampaignLevel;
        Assert.Equal(level.Items.Count, WorldController.Instance.TilesContainer.transform.childCount);
        Assert.All(WorldController.Instance.HexTiles, t => Assert.Equal(t.MapData.GetPosition(), t.transform.position));
        Assert.All(GameHost.FindTile(5, 1).GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
        Assert.IsType<WaterfallHexTile>(GameHost.FindTile(5, 0));
        Assert.NotNull(GameHost.FindTile(10, 1).GetComponentInChildren<BeachHexTileModel>());
        var trees = GameHost.FindTile(0, 0).LandscapeGameObject.GetComponentsInChildren<TreeScript>().Where(t => t.TreeType != TreeType.None).ToList();
        Assert.NotEmpty(trees);
        Assert.All(trees, t => Assert.Single(new[] { t.Tree_Stump, t.Tree_Small, t.Tree_Medium, t.Tree_Large }, m => m.activeSelf));
        Assert.NotNull(GameHost.FindTile(8, 0).LandscapeGameObject.GetComponentInChildren<StoneLandscapeScript>());

        Assert.Equal(6, GameHost.FindTile(4, 4).NeighborHexTiles.Count);
        Assert.Equal(2, GameHost.FindTile(0, 0).NeighborHexTiles.Count);
        Assert.True(GameHost.FindTile(4, 0).GetCoastTile(HexTileDirection.NW).activeSelf);
        Assert.False(GameHost.FindTile(4, 0).GetCoastTile(HexTileDirection.SE).activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StartCitiesStandAtTheirDistanceWithTheLevelsNames()
    {
        using var host = TestHost.InLevel("Europe_Croatia");
        var cities = WorldController.Instance.Buildings.OfType<CityMapObject>().ToList();
        Assert.Equal(2, cities.Count);
        var names = WorldController.Instance.CurrentCampaignLevel.LevelConfiguration.CityNames;
        Assert.All(cities, c => Assert.Contains(c.Name, names));
        Assert.NotEqual(cities[0].Name, cities[1].Name);
        Assert.All(cities, c => Assert.Same(c, c.HexTileRef.MapObject));
        Assert.True(cities[0].HexTileRef.MapData.SpawnPoint);
        Assert.True(HexSteps(cities[0].HexTileRef, cities[1].HexTileRef) >= GameplayConfig.CityPlacementDistanceVeryFar);
        Assert.Equal(GameplayConfig.CityVillager_Level1, cities[0].GetComponentsInChildren<PeopleVillagerScript>().Length);
        Assert.Equal(2, host.Run("map").Split('\n').Sum(l => l.Split(' ').Count(code => code.Length == 2 && code[1] == 'C')));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ActionButtonsAndLabelsShowTheLevelsValues()
    {
        using var host = new TestHost();
        host.StartLevel();
        var screen = host.Run("show");
        Assert.Contains("LevelGoalLabel: Reach 250 people", screen);
        Assert.Contains("PeopleLabel: 0", screen);
        Assert.Contains("KnowledgeLabel: 0", screen);
        Assert.Matches("LevelTimeLabel: 00:0[0-9]", screen);
        Assert.Contains("ConnectionButtonCounter: 6", screen);
        Assert.Contains("TradeButtonCounter: 3", screen);
        Assert.Contains("PortButtonCounter: 1", screen);
        Assert.True(UIController.Instance.IndustryButton.Available);
        Assert.True(UIController.Instance.StorageButton.ButtonState);
        Assert.Empty(Engine.Exceptions);
    }

    // Rules the jobs rest on.

    [Fact]
    public void AppearingCitiesKeepTheirDistanceAndFindNoPlaceWhenTheMapIsFull()
    {
        using var host = new TestHost();
        host.StartLevel();
        var world = WorldController.Instance;
        world.PlaceCity(false, true, PlacementDistanceType.Far);
        var cities = world.Buildings.OfType<CityMapObject>().ToList();
        Assert.Equal(2, cities.Count);
        Assert.True(HexSteps(cities[0].HexTileRef, cities[1].HexTileRef) >= GameplayConfig.CityPlacementDistanceFar);
        Assert.Equal(TileType.Grass, cities[1].HexTileRef.TileType);
        Assert.NotEqual(cities[0].Id, cities[1].Id);

        for (var i = 0; i < 10; i++)
            world.PlaceCity(false, true, PlacementDistanceType.VeryFar);
        var all = world.Buildings.OfType<CityMapObject>().ToList();
        Assert.All(all.Skip(2), c => Assert.All(all.Where(o => o != c), o => Assert.True(HexSteps(c.HexTileRef, o.HexTileRef) >= GameplayConfig.CityPlacementDistanceVeryFar)));
        Assert.True(all.Count < 12);
    }

    // Hex steps between two tiles of odd-row-shifted offset coordinates.
    private static int HexSteps(HexTile a, HexTile b)
    {
        int X(HexTile t) => t.MapData.Q - (t.MapData.R - (t.MapData.R & 1)) / 2;
        var dx = X(a) - X(b);
        var dz = a.MapData.R - b.MapData.R;
        return (System.Math.Abs(dx) + System.Math.Abs(dz) + System.Math.Abs(dx + dz)) / 2;
    }
}

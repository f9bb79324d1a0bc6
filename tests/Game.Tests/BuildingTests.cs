using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Building and removing on the first level's map (Europe_Switzerland): action buttons and keys, the mouse on the map,
// every building type, remove mode.
public class BuildingTests
{
    // A free grass tile, inside the map (six neighbours) or at its edge, with no building next to it.
    private static HexTile FreeGrass(bool inside = true, int skip = 0) => WorldController.Instance.HexTiles
        .Where(t => t.TileType == TileType.Grass && (t.NeighborHexTiles.Count == 6) == inside && t.MapObject == null && t.NeighborHexTiles.All(n => n.MapObject == null))
        .Skip(skip).First();

    private static UIController Ui => UIController.Instance;

    [Fact]
    public void KeysAndButtonsChooseTheBuildModeAndRightClickOrEscapeLeaveIt()
    {
        using var host = TestHost.InLevel();
        var keys = new[] { ("Alpha1", BuildType.Connection), ("Alpha2", BuildType.Trade), ("Alpha3", BuildType.Industry), ("Alpha4", BuildType.Storage), ("Alpha5", BuildType.Port) };
        foreach (var (key, type) in keys)
        {
            host.Run("key " + key);
            Assert.Equal(type, Ui.SelectedBuildType);
            Assert.Same(Helper.GetActionButton(type).gameObject, Ui.SelectedBuildOption);
        }
        host.Run("key Alpha0");
        Assert.Equal(BuildType.Remove, Ui.SelectedBuildType);
        Assert.True(WorldController.Instance.DeleteMode);

        host.Run("click TradeButton");
        Assert.Equal(BuildType.Trade, Ui.SelectedBuildType);
        Assert.False(WorldController.Instance.DeleteMode);
        Assert.True(GameHost.FindTile(0, 0).ResourceSprite.gameObject.activeSelf);

        var screen = host.Run("enter StorageButton", "wait 0.5", "show");
        Assert.Contains("BuildingLabel: Storage", screen);
        Assert.Same(Ui.StorageButton.GetComponent<UIComponent>(), Ui.SelectedComponent);
        host.Run("leave StorageButton", "wait 0.5");
        Assert.False(Ui.UIBuildToolTip.activeSelf);
        Assert.Null(Ui.SelectedComponent);

        host.Run("rclick " + TestHost.At(FreeGrass()));
        Assert.Equal(BuildType.None, Ui.SelectedBuildType);
        Assert.Null(Ui.SelectedBuildOption);
        Assert.False(GameHost.FindTile(0, 0).ResourceSprite.gameObject.activeSelf);

        host.Run("click IndustryButton", "key Escape");
        Assert.Equal(BuildType.None, Ui.SelectedBuildType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachTradeBuildingStandsOnItsTileWithItsPeopleAndAnimals()
    {
        using var host = TestHost.InLevel();
        var buildings = new (int q, int r, Type type, ResourceType resource)[]
        {
            (0, 0, typeof(WoodcutterMapObject), ResourceType.Wood), (8, 0, typeof(StoneMapObject), ResourceType.Stone),
            (8, 7, typeof(MineMapObject), ResourceType.Copper), (0, 6, typeof(MineMapObject), ResourceType.IronOre),
            (1, 7, typeof(MineMapObject), ResourceType.GoldOre), (2, 2, typeof(PotatoMapObject), ResourceType.Potatos),
            (6, 4, typeof(GrapesMapObject), ResourceType.Grapes), (7, 2, typeof(WindmillMapObject), ResourceType.Wheat),
            (0, 3, typeof(SheepFarmMapObject), ResourceType.Sheep), (3, 4, typeof(CowFarmMapObject), ResourceType.Cow),
            (4, 6, typeof(SugarCaneMapObject), ResourceType.Sugar), (11, 3, typeof(FishermanHutMapObject), ResourceType.Fish)
        };
        Ui.TradeButton.Counter = buildings.Length;
        host.Run("key Alpha2");
        foreach (var (q, r, _, _) in buildings)
            host.Run($"lclick {q} {r}");
        host.Run("wait 1");

        foreach (var (q, r, type, resource) in buildings)
        {
            var building = Assert.IsAssignableFrom<TradeMapObject>(GameHost.FindTile(q, r).MapObject);
            Assert.Equal(type, building.GetType());
            Assert.Equal(resource, building.ResourceType);
            Assert.Contains(building, WorldController.Instance.Buildings);
            Assert.All(building.HexTileRef.LandscapeGameObject.GetComponentsInChildren<LandscapeMapObject>(), l => Assert.Equal(0f, l.Progress01));
        }
        Assert.Equal(0, Ui.TradeButton.Counter);
        Assert.Equal(BuildType.None, Ui.SelectedBuildType);
        Assert.Contains(" 0 WT  W.", host.Run("map"));
        Assert.NotNull(GameHost.FindTile(0, 0).MapObject.GetComponentInChildren<PeopleWoodcutterScript>(true));
        Assert.NotNull(GameHost.FindTile(11, 3).MapObject.GetComponentInChildren<PeopleScript>(true));

        var sheep = GameHost.FindTile(0, 3).MapObject.GetComponentInChildren<WalkAnimationScript>();
        var start = sheep.transform.position;
        host.Run("wait 3");
        Assert.NotEqual(start, sheep.transform.position);

        // A walker on waypoints goes on from a middle one to the last.
        var walker = UnityEngine.Object.Instantiate(PrefabController.Instance.Animal_Cow).GetComponent<WalkAnimationScript>();
        walker.FreeMovement = false;
        walker.Waypoints = new[] { 0f, 1f, 2f }.Select(x => new GameObject("Waypoint") { transform = { position = new Vector3(x, 0f, 0f) } }).ToArray();
        host.Run("wait 8");
        Assert.Equal(walker.Waypoints[2].transform.position, walker.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InSwitchControlModeArrowKeysMoveTheSelectedTile()
    {
        using var host = TestHost.InLevel();
        Ui.ControlMode = ControlMode.Switch;
        host.Run("key Return", "key RightArrow");
        Assert.True(GameHost.FindTile(1, 0).IsSelected);
        // Past the map's edge no tile is selected and further arrow keys do nothing.
        host.Run("key UpArrow", "key LeftArrow");
        Assert.False(GameHost.FindTile(1, 0).IsSelected);
        Assert.Empty(Engine.Exceptions);
    }

    // Every other tree a stump: once the woodcutter has cut the last one, he goes on when one has grown again.
    [Fact]
    public void TheWoodcutterGoesOnOnceATreeHasGrownAgain()
    {
        using var host = TestHost.InLevel();
        var city = WorldController.Instance.Buildings.OfType<CityMapObject>().First();
        var woodcutter = host.Build<WoodcutterMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, TileType.Wood));
        host.Connect(woodcutter, city);
        var trees = woodcutter.HexTileRef.LandscapeGameObject.GetComponentsInChildren<TreeScript>().Where(t => t.TreeType != TreeType.None).ToList();
        trees.Where(t => t != woodcutter.CurrentTree).ToList().ForEach(t => t.TreeType = TreeType.Stump);
        host.RunUntil(() => woodcutter.CurrentTree == null, 60f);
        host.RunUntil(() => woodcutter.CurrentTree?.TreeType == TreeType.Stump, 90f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void IndustryStorageAndPortStandOnlyWhereTheTileAllowsThemAndSpendTheirCounter()
    {
        using var host = TestHost.InLevel();
        var inside = FreeGrass();
        host.Run("key Alpha3", "lclick 0 0");
        Assert.Null(GameHost.FindTile(0, 0).MapObject);
        Assert.Equal(1, Ui.IndustryButton.Counter);
        host.Run("lclick " + TestHost.At(inside));
        Assert.IsType<IndustryMapObject>(inside.MapObject);
        Assert.Equal(0, Ui.IndustryButton.Counter);
        Assert.Equal(BuildType.None, Ui.SelectedBuildType);

        host.Run("key Alpha3");
        Assert.Equal(BuildType.None, Ui.SelectedBuildType);
        var other = FreeGrass(skip: 1);
        host.Run("click IndustryButton", "lclick " + TestHost.At(other));
        Assert.Null(other.MapObject);

        var edge = FreeGrass(inside: false);
        host.Run("key Alpha5", "lclick " + TestHost.At(other));
        Assert.Null(other.MapObject);
        Assert.Equal(1, Ui.PortButton.Counter);
        host.Run("lclick " + TestHost.At(edge));
        Assert.IsType<PortMapObject>(edge.MapObject);

        host.Run("key Alpha4", "lclick " + TestHost.At(other));
        Assert.IsType<StorageMapObject>(other.MapObject);
        Assert.Equal(0, Ui.StorageButton.Counter);
        host.Run("wait 2");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HoverMarksTheTileAndClickSelectsAndDeselectsABuilding()
    {
        using var host = TestHost.InLevel();
        var grass = FreeGrass();
        host.Run("key Alpha4", "hover " + TestHost.At(grass));
        Assert.True(grass.IsSelected);
        Assert.True(grass.ValidSelection);
        Assert.True(Ui.ValidBuild);
        host.Run("hover 0 0");
        Assert.False(grass.IsSelected);
        Assert.False(GameHost.FindTile(0, 0).ValidSelection);
        Assert.False(Ui.ValidBuild);

        host.Run("lclick " + TestHost.At(grass), "wait 1");
        var storage = Assert.IsType<StorageMapObject>(grass.MapObject);
        Assert.Same(storage, WorldController.Instance.HoveredMapObject);
        Assert.Null(WorldController.Instance.SelectedMapObject);
        host.Run("lclick " + TestHost.At(grass));
        Assert.Same(storage, WorldController.Instance.SelectedMapObject);
        Assert.True(PopupController.Instance.StorageMapObjectPopupScript.gameObject.activeSelf);

        host.Run("lclick " + TestHost.At(FreeGrass()));
        Assert.Null(WorldController.Instance.SelectedMapObject);
        Assert.False(storage.IsSelected);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RemoveModeShowsTheDeleteButtonOverABuildingAndGivesItsCounterBack()
    {
        using var host = TestHost.InLevel();
        host.Run("key Alpha2", "lclick 0 0", "rclick 0 0");
        var woodcutter = GameHost.FindTile(0, 0).MapObject;
        Assert.Equal(2, Ui.TradeButton.Counter);

        host.Run("key Alpha0", "hover " + TestHost.At(FreeGrass()));
        Assert.False(Ui.UIDeleteButtonContainer.gameObject.activeSelf);
        host.Run("hover 0 0");
        Assert.True(Ui.UIDeleteButtonContainer.RemoveObjectButton.gameObject.activeSelf);
        Assert.False(Ui.UIDeleteButtonContainer.RemoveConnectionsButton.gameObject.activeSelf);

        host.Run("click RemoveObjectButton");
        Assert.Null(GameHost.FindTile(0, 0).MapObject);
        Assert.True(woodcutter.Destroyed);
        host.Run("wait 6");
        Assert.True(woodcutter == null);
        Assert.Equal(3, Ui.TradeButton.Counter);
        Assert.False(Ui.UIDeleteButtonContainer.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheLandmarkStandsOnTheCountryCityTileAndCannotBeRemoved()
    {
        using var host = TestHost.InLevel("Europe_Italy");
        var tile = WorldController.Instance.HexTiles.Single(t => t.CountryCity == CountryCity.Rome);
        var landmark = Assert.IsType<LandmarkMapObject>(tile.MapObject);
        Assert.Equal(LandmarkType.Colosseum, landmark.LandmarkType);
        Assert.Contains(landmark, WorldController.Instance.Buildings);
        Assert.Contains(" 5   ..  ..  ..  c.  ..  ..  .L", host.Run("map"));

        Assert.Contains("LandmarkName: Colosseum", host.Run("lclick " + TestHost.At(tile), "show"));
        host.Run("key Alpha0", "hover " + TestHost.At(tile));
        Assert.False(Ui.UIDeleteButtonContainer.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // A forest starts with a tree on every spot, the small and medium ones part way through their growth: some grow
    // within the first 34 s of play.
    [Fact]
    public void ForestsStartWithATreeOnEverySpotPartWayThroughItsGrowth()
    {
        using var host = TestHost.InLevel();
        Assert.DoesNotContain(GameHost.FindTile(0, 0).LandscapeGameObject.GetComponentsInChildren<TreeScript>(), t => t.TreeType == TreeType.None);
        var trees = WorldController.Instance.HexTiles.SelectMany(t => t.LandscapeGameObject.GetComponentsInChildren<TreeScript>()).ToList();
        var types = trees.Select(t => t.TreeType).ToList();
        host.Run("key F3", "wait 8");
        Assert.Contains(trees.Zip(types), p => p.First.TreeType != p.Second);
    }

    [Fact]
    public void TheTileTypeDecidesWhatMayBeBuilt()
    {
        using var host = TestHost.InLevel();
        var inside = FreeGrass();
        var edge = FreeGrass(inside: false);
        Assert.True(inside.IsAvailable(BuildType.Industry) && inside.IsAvailable(BuildType.Storage));
        Assert.False(inside.IsAvailable(BuildType.Trade) || inside.IsAvailable(BuildType.Port) || inside.IsAvailable(BuildType.None));
        Assert.True(edge.IsAvailable(BuildType.Port));
        Assert.True(GameHost.FindTile(11, 3).IsAvailable(BuildType.Trade));
        Assert.False(GameHost.FindTile(11, 3).IsAvailable(BuildType.Storage));
        Assert.True(GameHost.FindTile(11, 3).IsAvailable(BuildType.Connection));

        Assert.Equal(BuildingType.FishTrade, Helper.GetBuildingType(BuildType.Trade, TileType.Fish));
        Assert.Equal(BuildingType.None, Helper.GetBuildingType(BuildType.Trade, TileType.Beach));
        Assert.Equal(BuildingType.Industry, Helper.GetBuildingType(BuildType.Industry, TileType.Grass));
        Assert.Same(PrefabController.Instance.WheatPrefab, Helper.GetMapObjectPrefab(BuildingType.WheatTrade));

        // a mountain is "available" for trade, but no trade building belongs there: the click builds nothing
        host.Run("key Alpha2", "lclick 4 0");
        Assert.Null(GameHost.FindTile(4, 0).MapObject);
        Assert.Equal(3, Ui.TradeButton.Counter);
        Assert.Empty(Engine.Exceptions);
    }
}

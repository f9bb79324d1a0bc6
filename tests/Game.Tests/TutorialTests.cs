using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Tutorials and help, the Escape menu, the camera and the cursor, tooltips and tabs.
public class TutorialTests
{
    private static readonly string[] InitialPages = { "Cities", "Requested resources", "Trade buildings", "Storage", "Industry", "Port", "Knowledge points" };

    private static string Header() => GameHost.Find("TutorialHeaderLabel")?.GetComponent<TMPro.TMP_Text>().text;

    // Pages through the open tutorial popup to its end; returns the headers seen.
    private static string[] ReadTutorial(TestHost host)
    {
        var headers = new System.Collections.Generic.List<string>();
        for (var i = 0; GameHost.Find("TutorialPopup") != null && i < 20; i++)
        {
            headers.Add(Header());
            host.Run("click TutorialRightButton");
        }
        return headers.ToArray();
    }

    private static HexTile FreeTile(TileType type) =>
        WorldController.Instance.HexTiles.First(t => t.TileType == type && t.MapObject == null && t.IsAvailable(BuildType.Trade));

    [Fact]
    public void FirstTutorialBlocksKeysPagesAndIsSavedAsSeen()
    {
        using var host = TestHost.InLevel(tutorials: true);
        var global = GlobalDataController.Instance;
        Assert.Equal("Cities", Header());
        Assert.True(global.BlockKeyInteractions && global.BlockCameraInteractions);
        host.Run("key P", "click TutorialLeftButton");
        Assert.Equal(GameSpeed.Speedx1, WorldController.Instance.GameSpeed);
        Assert.Equal("Cities", Header());
        host.Run("click TutorialRightButton");
        Assert.Contains("TutorialLeftButtonLabel: Back", host.Run("show"));
        host.Run("click TutorialLeftButton");
        Assert.Equal("Cities", Header());

        Assert.Equal(InitialPages, ReadTutorial(host));
        Assert.False(global.BlockKeyInteractions || global.BlockCameraInteractions);
        host.Run("key P");
        Assert.Equal(GameSpeed.Pause, WorldController.Instance.GameSpeed);
        var saved = FileEncryption.Load<GameSettingScript>(Path.Combine(host.DataPath, "Resources", "Settings.dat"));
        var seen = new[] { TutorialType.City, TutorialType.GlobalResources, TutorialType.Trade, TutorialType.Storage, TutorialType.Industry, TutorialType.Port, TutorialType.KnowledgePoints };
        Assert.Equal(seen.Select(t => (int)t).OrderBy(i => i), saved.TutorialsUnlocked.OrderBy(i => i));
        Assert.Empty(Engine.Exceptions);

        using var again = new TestHost(host.DataPath);
        again.StartLevel();
        again.Run("wait 2");
        Assert.Null(GameHost.Find("TutorialPopup"));
        Assert.False(GlobalDataController.Instance.BlockKeyInteractions);
    }

    [Fact]
    public void ASituationalTutorialShowsOnceWhenItsMomentComes()
    {
        using var host = TestHost.InLevel(tutorials: true);
        ReadTutorial(host);
        var wood = FreeTile(TileType.Wood);
        host.Run("key Alpha2", $"lclick {wood.MapData.Q} {wood.MapData.R}", "wait 1.5");
        Assert.Equal("Roads", Header());
        Assert.Contains("TutorialRightButtonLabel: Got it", host.Run("show"));
        Assert.True(GlobalDataController.Instance.BlockKeyInteractions);

        host.Run("click TutorialRightButton");
        Assert.Null(GameHost.Find("TutorialPopup"));
        wood = FreeTile(TileType.Wood);
        host.Run("key Alpha2", $"lclick {wood.MapData.Q} {wood.MapData.R}", "wait 1.5");
        Assert.Equal(2, WorldController.Instance.Buildings.OfType<TradeMapObject>().Count());
        Assert.Null(GameHost.Find("TutorialPopup"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTutorialsOffNoneIsShown()
    {
        using var host = TestHost.InLevel();
        host.Run("wait 2");
        Assert.Null(GameHost.Find("TutorialPopup"));
        Assert.False(GlobalDataController.Instance.Settings.TutorialStillUnlocked(TutorialType.Connections));
        var wood = FreeTile(TileType.Wood);
        host.Run("key Alpha2", $"lclick {wood.MapData.Q} {wood.MapData.R}", "wait 1.5");
        Assert.Single(WorldController.Instance.Buildings.OfType<TradeMapObject>());
        Assert.Null(GameHost.Find("TutorialPopup"));
        Assert.Empty(GlobalDataController.Instance.Settings.TutorialsUnlocked);
    }

    [Fact]
    public void HelpPopupListsTheSeenTutorialsOpensOneAndCloses()
    {
        using var host = TestHost.InLevel(tutorials: true);
        ReadTutorial(host);
        var shown = host.Run("click HelpButton", "show");
        Assert.Contains("HelpTopicDropDown: [Cities] | Requested resources | Locked | Locked | Locked | Trade buildings | Storage | Industry | Port | Locked | Locked | Locked | Locked | Knowledge points | Locked", shown);
        Assert.Contains("HelpDescriptionLabel: Cities ask for resources. Deliver them and the city grows.", shown);

        shown = host.Run("select HelpTopicDropDown 6", "show");
        Assert.Contains("HelpDescriptionLabel: Build a trade building on a resource tile. It produces that resource.", shown);
        shown = host.Run("select HelpTopicDropDown 3", "show");
        Assert.Contains("LockedTutorialLabel: Locked", shown);
        Assert.DoesNotContain("HelpDescriptionLabel", shown);

        host.Run("click HelpCloseButton");
        Assert.Null(GameHost.Find("HelpContainer"));
        Assert.Null(UIController.Instance.SelectedComponent);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTutorialsOffHelpOffersToUnlockThemAll()
    {
        using var host = TestHost.InLevel();
        var shown = host.Run("click HelpButton", "show");
        Assert.Contains("HelpTopicDropDown: [Locked] | Locked", shown);
        Assert.Contains("UnlockAllTutorialsButtonLabel: Unlock all tutorials", shown);
        Assert.DoesNotContain("LockedTutorialLabel", shown);

        shown = host.Run("click UnlockAllTutorialsButton", "show");
        Assert.Contains("HelpTopicDropDown: [Cities] | Requested resources | Roads | Road mode |", shown);
        Assert.Contains("HelpDescriptionLabel: Cities ask for resources.", shown);
        Assert.DoesNotContain("UnlockAllTutorialsButtonLabel", shown);
        var saved = FileEncryption.Load<GameSettingScript>(Path.Combine(host.DataPath, "Resources", "Settings.dat"));
        Assert.Equal(Enum.GetValues<TutorialType>().Length, saved.TutorialsUnlocked.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EscapePausesHidesTheUiAndBackToGameResumes()
    {
        using var host = TestHost.InLevel();
        var world = WorldController.Instance;
        host.Run("key F3", "key Escape");
        Assert.NotNull(GameHost.Find("OptionsMenuPopup"));
        Assert.Null(GameHost.Find("UIInformationContainer"));
        Assert.Equal(GameSpeed.Pause, world.GameSpeed);
        var time = world.CurrentLevelTime;
        host.Run("key F1", "wait 2");
        Assert.Equal(time, world.CurrentLevelTime);

        host.Run("click OptionsButton");
        Assert.True(SceneManager.GetSceneByName("SettingsScene").isLoaded);
        host.Run("click BackToGameButton", "wait 1");
        Assert.False(SceneManager.GetSceneByName("SettingsScene").isLoaded);
        Assert.Null(GameHost.Find("OptionsMenuPopup"));
        Assert.NotNull(GameHost.Find("UIInformationContainer"));
        Assert.Equal(GameSpeed.Speedx1, world.GameSpeed);
        Assert.True(world.CurrentLevelTime > time);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PausedBeforeTheMenuStaysPausedAndEscapeClosesIt()
    {
        using var host = TestHost.InLevel();
        host.Run("key P", "key Escape");
        Assert.NotNull(GameHost.Find("OptionsMenuPopup"));
        host.Run("key Escape");
        Assert.Null(GameHost.Find("OptionsMenuPopup"));
        Assert.Equal(GameSpeed.Pause, WorldController.Instance.GameSpeed);
        Assert.False(GlobalDataController.Instance.BlockKeyInteractions);
    }

    [Fact]
    public void TheMenuRestartsTheLevelGoesBackToStartAndExits()
    {
        using var host = TestHost.InLevel();
        var world = WorldController.Instance;
        host.Run("wait 3", "key Escape", "click RestartButton", "wait 8");
        Assert.NotSame(world, WorldController.Instance);
        Assert.True(WorldController.Instance.CurrentLevelTime < 3f);
        Assert.False(GlobalDataController.Instance.BlockKeyInteractions);

        host.Run("key Escape", "click BackToStartButton", "wait 2");
        Assert.NotNull(GameHost.Find("StartButton"));
        Assert.False(SceneManager.GetSceneByName("GameScene").isLoaded);

        host.StartLevel();
        host.Run("key Escape", "click ExitButton");
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCursorPointsOverTilesAndButtons()
    {
        using var host = TestHost.InLevel();
        var mouse = MouseController.Instance;
        var tile = WorldController.Instance.HexTiles.First(t => t.TileType == TileType.Grass && t.MapObject == null);
        Assert.Equal(CursorType.Default, mouse.CursorType);
        host.Run("enter HelpButton");
        Assert.Equal(CursorType.Pointer, mouse.CursorType);
        host.Run("leave HelpButton");
        Assert.Equal(CursorType.Default, mouse.CursorType);
        Assert.Same(mouse.DefaultCursor.texture, Cursor.CurrentTexture);
        host.Run($"hover {tile.MapData.Q} {tile.MapData.R}");
        Assert.Equal(CursorType.Pointer, mouse.CursorType);
    }

    [Fact]
    public void TheMiddleButtonMovesTheMapUnlessBlocked()
    {
        using var host = TestHost.InLevel();
        var camera = Camera.main.transform;
        var start = camera.position;
        host.Run("mdrag 8 0 4 4");
        var shift = GameHost.FindTile(8, 0).transform.position - GameHost.FindTile(4, 4).transform.position;
        Assert.Equal(start.x + shift.x, camera.position.x, 3);
        Assert.Equal(start.z + shift.z, camera.position.z, 3);
        Assert.Equal(CursorType.Pointer, MouseController.Instance.CursorType);

        var moved = camera.position;
        host.Run("key Escape", "mdrag 4 4 8 0");
        Assert.Equal(moved, camera.position);
    }

    [Fact]
    public void TheWheelZoomsBetweenTheDistancesUnlessBlockedAndTheCityPopupScaleFollows()
    {
        using var host = TestHost.InLevel();
        var zoom = CameraControl.Instance;
        var popup = WorldController.Instance.Buildings.OfType<CityMapObject>().First().RequestedResourcesPopup;
        host.RunUntil(() => popup.gameObject.activeSelf, 60f);
        host.Run("wait 0.5");
        var far = popup.transform.localScale.x;
        host.Run("scroll 5");
        Assert.Equal(zoom.MaxZoomDistance - 5 * zoom.ZoomSpeed, zoom.CurrentZoom);
        Assert.Equal(zoom.CurrentZoom, Camera.main.transform.position.y);
        Assert.True(popup.transform.localScale.x < far);
        host.Run("scroll 100");
        Assert.Equal(zoom.MinZoomDistance, zoom.CurrentZoom);
        host.Run("scroll -100");
        Assert.Equal(zoom.MaxZoomDistance, zoom.CurrentZoom);
        Assert.Equal(far, popup.transform.localScale.x);

        host.Run("key Escape", "scroll 5");
        Assert.Equal(zoom.MaxZoomDistance, zoom.CurrentZoom);
    }

    [Fact]
    public void PointingAtIconsShowsTheirTooltipsAndTabsSwitch()
    {
        using var host = new TestHost();
        GlobalDataController.Instance.Settings.TutorialActive = false;
        host.Run("click StartButton", "wait 2");
        Assert.Contains("ToolTipText: Spring (active)", host.Run("enter Season_Spring", "show"));
        Assert.DoesNotContain("ToolTipText", host.Run("leave Season_Spring", "show"));
        Assert.Contains("ToolTipText: Trade building", host.Run("enter UIBuildingIcon(Clone)", "show"));
        Assert.Contains("ToolTipText: Stone", host.Run("enter UILevelResourceIcon(Clone)", "show"));
        host.Run("leave UILevelResourceIcon(Clone)");

        // A tooltip aligned left stands half the icon's width left of it.
        var icon = (RectTransform)GameHost.Find("Season_Spring").transform;
        icon.GetComponent<ToolTipPopup>().TextAlignment = SpriteAlignment.LeftCenter;
        host.Run("enter Season_Spring");
        Assert.Equal(icon.position.x - icon.rect.width / 2, GameHost.Find("UIToolTip(Clone)").transform.position.x);
        host.Run("leave Season_Spring");

        host.Run("click PlayButton", "wait 8");
        Assert.Contains("KnowledgeToolTipText: Trade buildings and industries earn knowledge points.", host.Run("enter KnowledgePanel", "show"));
        host.Run("leave KnowledgePanel");
        Assert.Null(GameHost.Find("KnowledgeToolTip"));

        var city = WorldController.Instance.Buildings.OfType<CityMapObject>().First().HexTileRef;
        host.Run($"lclick {city.MapData.Q} {city.MapData.R}", "wait 0.5", "click CityUpgradesTab");
        Assert.NotNull(GameHost.Find("CityUpgradesContainer"));
        Assert.Null(GameHost.Find("CityStockContainer"));
        host.Run("click CityStockTab");
        Assert.NotNull(GameHost.Find("CityStockContainer"));
        Assert.Null(GameHost.Find("CityUpgradesContainer"));
        Assert.Empty(Engine.Exceptions);
    }
}

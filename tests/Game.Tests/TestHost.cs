using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh host on its own data folder; what it prints is kept for the test to read.
public sealed class TestHost : IDisposable
{
    public readonly string DataPath;
    public readonly GameHost Host;
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter previous = Console.Out;
    private readonly bool ownsData;

    public TestHost(string dataPath = null)
    {
        ownsData = dataPath == null;
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(output);
        Host = new GameHost(DataPath);
        Host.Boot();
    }

    public string Run(params string[] commands)
    {
        var start = output.GetStringBuilder().Length;
        foreach (var command in commands)
            Host.Execute(command);
        return output.ToString().Substring(start);
    }

    // From the start menu through the level list into the selected level's GameScene.
    public string StartLevel() => Run("click StartButton", "wait 2", "click PlayButton", "wait 8");

    // A fresh host in the level: the player's tutorial setting as asked; the level is unlocked so that the level
    // list selects it (the last unlocked one), then played.
    public static TestHost InLevel(string levelName = "Europe_Switzerland", bool tutorials = false)
    {
        var host = new TestHost();
        GlobalDataController.Instance.Settings.TutorialActive = tutorials;
        GlobalDataController.Instance.Worlds.First().Levels.First(l => l.Name == levelName).Unlocked = true;
        host.StartLevel();
        Assert.Equal(levelName, GlobalDataController.Instance.LevelToLoad);
        return host;
    }

    // A tile's or a building's map coordinates, as the host's mouse commands take them.
    public static string At(HexTile tile) => $"{tile.MapData.Q} {tile.MapData.R}";

    public static string At(MapObject mapObject) => At(mapObject.HexTileRef);

    // The free tile of that type (where the building type may stand) with the shortest road from the given tile.
    public static HexTile Nearest(HexTile from, TileType tileType, BuildType buildType = BuildType.Trade, params HexTile[] except) => WorldController.Instance.HexTiles
        .Where(t => t.TileType == tileType && t.MapObject == null && t.IsAvailable(buildType) && !except.Contains(t))
        .Select(t => (tile: t, path: Pathfinder.FindPath((GrassHexTile)from, t as GrassHexTile)))
        .Where(p => p.path != null)
        .OrderBy(p => p.path.Count)
        .First().tile;

    // Builds with the number key and a left click (a right click leaves the build mode); returns the building.
    public T Build<T>(string key, HexTile tile) where T : MapObject
    {
        Run("key " + key, "lclick " + At(tile), "rclick " + At(tile));
        return Assert.IsAssignableFrom<T>(tile.MapObject);
    }

    // A road dragged in connection mode from one building to the other, the mode left and the connection made.
    public string Connect(MapObject origin, MapObject destination) =>
        Run("key Alpha1", $"drag {At(origin)} {At(destination)}", "rclick " + At(destination), "wait 1.5");

    // Runs the game at x4 (a quarter second at a time) until done, at most maxSeconds of play; at a month end the
    // first building item offered is taken.
    public void RunUntil(Func<bool> done, float maxSeconds)
    {
        var world = WorldController.Instance;
        for (var time = 0f; !done(); time += 0.25f)
        {
            Assert.True(time < maxSeconds, "timed out\n" + Run("map", "show") + string.Join("\n", Engine.Exceptions));
            if (world.IsInMonthTransition && world.GameSpeed == GameSpeed.Pause)
                Run("click NewBuildingItem1", "wait 1");
            if (world.GameSpeed != GameSpeed.Speedx4)
                Run("key F3");
            Run("wait 0.25");
        }
    }

    public void Dispose()
    {
        Console.SetOut(previous);
        if (ownsData && Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
    }
}

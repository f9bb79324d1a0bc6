using System;
using System.IO;
using System.Linq;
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
    public static TestHost InLevel(string levelName = "Europe_Switzerland", bool tutorials = false, string dataPath = null)
    {
        var host = new TestHost(dataPath);
        GlobalDataController.Instance.Settings.TutorialActive = tutorials;
        GlobalDataController.Instance.Worlds.First().Levels.First(l => l.Name == levelName).Unlocked = true;
        host.StartLevel();
        Assert.Equal(levelName, GlobalDataController.Instance.LevelToLoad);
        return host;
    }

    public void Dispose()
    {
        Console.SetOut(previous);
        if (ownsData && Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
    }
}

using System.Linq;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    private static TestHost AtLevelList()
    {
        var host = new TestHost();
        host.Run("click StartButton", "wait 2");
        return host;
    }

    private static string Selected => LevelController.Instance.SelectedLevel.LevelItem.Name;

    [Fact]
    public void LevelListShowsEveryVisibleLevelWithItsPreview()
    {
        using var host = AtLevelList();
        var screen = host.Run("show");
        Assert.Equal(14, LevelController.Instance.LevelContainer.transform.childCount);
        Assert.Contains("CountryNameLabel: Switzerland", screen);
        Assert.Contains("CountryNameLabel: Croatia", screen);
        Assert.DoesNotContain("CountryNameLabel: Alpha", screen);
        Assert.Contains("BesttimeValue: -", screen);
        Assert.Contains("CityAmountValue: 1", screen);
        Assert.Contains("UIBuildingIcon(Clone): Trade building", screen);
        Assert.Contains("UILevelResourceIcon(Clone): Wood", screen);
        Assert.Contains("Season_Spring: Spring (active)", screen);
        Assert.Equal(13, screen.Split('\n').Count(l => l.StartsWith("NotAccessibleLabel")));

        Assert.Contains("LevelGoalText: Reach 300 people", host.Run("click GoalButton", "show"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ArrowsButtonsAndCardsSelectALevel()
    {
        using var host = AtLevelList();
        host.Run("key LeftShift+L", "click BackButton", "wait 2", "click StartButton", "wait 2");
        Assert.Equal("Europe_Croatia", Selected);
        host.Run("key LeftArrow", "wait 1");
        Assert.Equal("Europe_Spain", Selected);
        Assert.Equal(Vector3.one, LevelController.Instance.SelectedLevel.transform.localScale);
        Assert.Equal(Vector3.one * 0.8f, LevelController.Instance.LevelContainer.transform.GetChild(13).localScale);
        host.Run("key RightArrow", "wait 1");
        Assert.Equal("Europe_Croatia", Selected);
        host.Run("click LeftButton", "wait 1");
        Assert.Equal("Europe_Spain", Selected);
        host.Run("click UILevelButton(Clone) 2", "wait 1");
        Assert.Equal("Europe_Latvia", Selected);
    }

    [Fact]
    public void PlayStartsAnUnlockedLevelOnly()
    {
        using var host = AtLevelList();
        var play = GameHost.Find("PlayButton").GetComponent<UIButton>();
        host.Run("click RightButton", "wait 1");
        Assert.Equal("Europe_Latvia", Selected);
        Assert.False(play.Interactable);
        host.Run("click PlayButton", "wait 1");
        Assert.True(SceneManager.GetSceneByName("LevelScene").isLoaded);

        host.Run("click LeftButton", "wait 1");
        Assert.True(play.Interactable);
        host.Run("click PlayButton", "wait 1");
        Assert.Equal("Europe_Switzerland", GlobalDataController.Instance.LevelToLoad);
        Assert.True(SceneManager.GetSceneByName("LoadingScene").isLoaded);
    }

    [Fact]
    public void BackReturnsToTheStartScene()
    {
        using var host = AtLevelList();
        host.Run("click BackButton", "wait 2");
        Assert.True(SceneManager.GetSceneByName("StartScene").isLoaded);
    }

    [Fact]
    public void ShiftKeysUnlockAndLockLevels()
    {
        using var host = AtLevelList();
        var levels = GlobalDataController.Instance.Worlds.First().Levels;
        host.Run("key LeftShift+N");
        Assert.True(levels.Single(l => l.Name == "Europe_Latvia").Unlocked);
        Assert.False(levels.Single(l => l.Name == "Europe_Portugal").Unlocked);
        host.Run("key LeftShift+L");
        Assert.All(levels, l => Assert.True(l.Unlocked));
        host.Run("key LeftShift+R");
        Assert.Equal(new[] { "Europe_Switzerland" }, levels.Where(l => l.Unlocked).Select(l => l.Name));
    }
}

using System.Linq;
using Doozy.Engine.UI;
using Newtonsoft.Json;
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
        // The icons show their art; their names are their tooltips.
        Assert.Contains("UIBuildingIcon(Clone): [TradeSprite]", screen);
        Assert.Contains("UILevelResourceIcon(Clone): [WoodIconPrefab]", screen);
        Assert.Contains("Season_Spring: [Spring]", screen);
        Assert.DoesNotContain("UIBuildingIcon(Clone): Trade building", screen);
        Assert.Equal(13, screen.Split('\n').Count(l => l.StartsWith("NotAccessibleLabel")));

        Assert.Contains("LevelGoalText: Reach 250 people", host.Run("click GoalButton", "show"));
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
    public void AWorldKeyMatchingNoWorldLeavesTheLevelListEmpty()
    {
        using var host = new TestHost();
        GlobalDataController.Instance.WorldToLoad = "World_Nowhere";
        host.Run("click StartButton", "wait 2");
        Assert.Equal(0, LevelController.Instance.LevelContainer.transform.childCount);
        Assert.Empty(Engine.Exceptions);
        host.Run("click BackButton", "wait 2");
        Assert.True(SceneManager.GetSceneByName("StartScene").isLoaded);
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

    // A people goal within the start and appearing cities at the most people of the highest city level the upgrades
    // allow; knowledge grows as long as a trade or industry building can be built.
    [Fact]
    public void EveryLevelsGoalIsWithinWhatItsConfigurationAllows()
    {
        using var host = new TestHost();
        foreach (var name in GlobalDataController.Instance.Worlds.SelectMany(w => w.Levels.Select(l => w.Key + "/" + l.Name)))
        {
            var config = JsonConvert.DeserializeObject<CampaignData>((Resources.Load(name) as TextAsset).text, LoadingController.GetJsonSerializerSettings()).LevelConfiguration;
            var goal = (CampaignGoal)config.CampaignGoal;
            if (goal.GoalType == CampaignGoalType.KnowledgePoints)
            {
                Assert.True(config.ActionButtons.Any(b => b.Available && (b.BuildType == BuildType.Trade || b.BuildType == BuildType.Industry)), name);
                continue;
            }

            bool Allowed(ResourceLevel level) => config.CityUpgrades.Any(u => u.ResourceLevel == level && u.UpgradeAvailable);
            var peoplePerCity = !Allowed(ResourceLevel.Level2) ? GameplayConfig.CityMaxPeople_Level1
                : !Allowed(ResourceLevel.Level3) ? new[] { GameplayConfig.CityMaxPeople_Level2_Workers, GameplayConfig.CityMaxPeople_Level2_Science }.Max()
                : new[] { GameplayConfig.CityMaxPeople_Level3_WorkerCity_Trade, GameplayConfig.CityMaxPeople_Level3_WorkerCity_Industry,
                    GameplayConfig.CityMaxPeople_Level3_ScienceCity_Storage, GameplayConfig.CityMaxPeople_Level3_ScienceCity_Commerce }.Max();
            var cities = config.StartCityPlacements.Count + config.Events.OfType<CityAppearanceLevelEvent>().Count();
            Assert.True(goal.Amount <= cities * peoplePerCity, $"{name}: {goal.Amount} > {cities} x {peoplePerCity}");
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Speed, clock and months, seasons, city requests, the month-end choice and the end of a level.
public class TimeTests
{
    private static CityMapObject FirstCity() => WorldController.Instance.Buildings.OfType<CityMapObject>().First();

    [Fact]
    public void SpeedKeysPauseResumeAndSetTheSpeed()
    {
        using var host = TestHost.InLevel();
        var world = WorldController.Instance;
        var city = FirstCity();

        host.Run("key P");
        Assert.Equal(GameSpeed.Pause, world.GameSpeed);
        Assert.NotNull(GameHost.Find("PauseImage"));
        Assert.Null(GameHost.Find("SpeedImage"));
        var (levelTime, cityLifeTime) = (world.CurrentLevelTime, city.LifeTime);
        host.Run("wait 3");
        Assert.Equal(levelTime, world.CurrentLevelTime);
        Assert.Equal(cityLifeTime, city.LifeTime);

        host.Run("key Space");
        Assert.Equal(GameSpeed.Speedx1, world.GameSpeed);
        Assert.Contains("SpeedLabel: x1", host.Run("show"));
        Assert.Null(GameHost.Find("PauseImage"));
        Assert.Contains("SpeedLabel: x2", host.Run("key F2", "show"));
        Assert.Contains("SpeedLabel: x4", host.Run("key F3", "show"));
        levelTime = world.CurrentLevelTime;
        host.Run("wait 2");
        Assert.Equal(8f, world.CurrentLevelTime - levelTime, 1);
        Assert.Contains("SpeedLabel: x1", host.Run("key F1", "show"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelClockShowsMinutesAndSecondsAndMonthsPass()
    {
        using var host = TestHost.InLevel();
        Assert.Contains("MonthLabel: 1", host.Run("show"));

        var shown = host.Run("key F3", "wait 14", "show");

        // A month is GameplayConfig.DaysInMonth days of DayProgress seconds: 54 s.
        Assert.Equal(1, WorldController.Instance.Month);
        Assert.Contains("LevelTimeLabel: 00:54", shown);
        Assert.Contains("MonthLabel: 2", shown);
        host.RunUntil(() => WorldController.Instance.CurrentLevelTime >= 75f, 10f);
        Assert.Contains("LevelTimeLabel: 01:1", host.Run("show"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SeasonsChangeWithTheirTransitionWeatherAndEvents()
    {
        // Czech Republic starts in autumn, year 1: rain, and the autumn event slows production by 10 %.
        using var host = TestHost.InLevel("Europe_CzechRepublic");
        var world = WorldController.Instance;
        FirstCity().RequestingResources = false; // no critical situation meanwhile
        var rain = world.RainParticleSystem;
        var snow = world.SnowParticleSystem;
        var shown = host.Run("show");
        Assert.Contains("SeasonText: Autumn", shown);
        Assert.Contains("NotificationText: A season event has begun.", shown);
        Assert.DoesNotContain("SeasonToolTipMessage", host.Run("enter SpringSprite", "show", "leave SpringSprite"));
        Assert.Contains("SeasonToolTipMessage: Slower production", host.Run("enter AutumnSprite", "show", "leave AutumnSprite"));
        Assert.Null(GameHost.Find("UISeasonToolTip"));
        Assert.Equal(0.9f, world.SeasonProductionSpeed, 3);
        Assert.True(rain.isPlaying);
        Assert.True(rain.GetComponent<AudioSource>().isPlaying);
        Assert.Same(SoundController.Instance.Environment_Rain, rain.GetComponent<AudioSource>().clip);
        Assert.False(snow.isPlaying);

        host.RunUntil(() => world.CurrentLevelTime >= 90f, 30f);
        Assert.Equal(0.5f, world.SeasonTransitionProgress01(), 1);

        // Snow starts 6 s before winter, rain stops 2 s before autumn ends.
        host.RunUntil(() => world.CurrentLevelTime >= 175f, 30f);
        Assert.True(snow.isPlaying);
        Assert.True(rain.isPlaying);
        host.RunUntil(() => world.CurrentLevelTime >= 179f, 5f);
        Assert.False(rain.isPlaying);

        var grass = world.HexTiles.OfType<GrassHexTile>().First(t => !t.IsDisabled && t.MapObject == null);
        Color32 autumnColor = grass.DefaultColor;
        host.RunUntil(() => world.CurrentLevelTime >= 185f, 5f);
        Assert.Equal(Season.Winter, world.CurrentSeason);
        Assert.Contains("SeasonText: Winter", host.Run("show"));
        Assert.True(world.SeasonTransition);
        Assert.True(world.GetSeasonTransitionValue() > 0f && world.GetSeasonTransitionValue() < 1f);
        Assert.NotEqual(autumnColor, grass.DefaultColor);
        Assert.Equal(0.75f, world.SeasonTransportSpeed, 3);
        Assert.All(world.GlobalResources.Keys, r => Assert.Contains(Season.Winter, Helper.GetResourceSeasons(r)));
        Assert.Equal(1f, world.SeasonProductionSpeed, 3);

        // The winter transition takes 20 s; then the tiles have the winter colour.
        host.RunUntil(() => world.CurrentLevelTime >= 202f, 10f);
        Assert.False(world.SeasonTransition);
        Color32 winterColor = world.GetSeasonColor(TileType.Grass, Season.Winter);
        Assert.InRange(grass.DefaultColor.r, winterColor.r - 1, winterColor.r + 1);
        Assert.InRange(grass.DefaultColor.g, winterColor.g - 1, winterColor.g + 1);
        Assert.InRange(grass.DefaultColor.b, winterColor.b - 1, winterColor.b + 1);

        // In mobile mode the panel shows the season's icon and name.
        var panel = UIController.Instance.SeasonContainer;
        panel.WinterSprite.GetComponent<Image>().sprite = new Sprite { name = "Winter" };
        panel.SeasonText.SetText("");
        panel.IsMobile = true;
        Assert.Contains("MobileSprite: [Winter]", host.Run("wait 0.1", "show"));
        Assert.Equal("Winter", panel.SeasonText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CitiesAskForResourcesGrowShrinkAndLeftAloneEndTheLevel()
    {
        using var host = TestHost.InLevel();
        var world = WorldController.Instance;
        var city = FirstCity();
        city.PeopleActive = true; // as after its first delivery
        var popup = city.RequestedResourcesPopup;

        host.RunUntil(() => world.CurrentLevelTime >= 45f, 15f);
        Assert.Equal(2, city.RequestedResources.Count);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(2, popup.RequestedResourcesContainer.transform.childCount);
        Assert.All(city.RequestedResources, r => Assert.Contains(r.ResourceType, new[] { ResourceType.Wood, ResourceType.Stone, ResourceType.Cow, ResourceType.Wheat, ResourceType.Fish }));
        var grown = city.People;
        Assert.True(grown > 0);

        // The fifth open request starts the critical situation.
        host.RunUntil(() => world.CurrentLevelTime >= 101f, 20f);
        Assert.Equal(GameplayConfig.CityMaxRequestedResources, city.RequestedResources.Count);
        Assert.Contains($"{city.Name}</color> is waiting for too many resources!", host.Run("show"));
        Assert.True(popup.IsWarningShown());
        Assert.NotEqual(city.transform.position.x, Camera.main.transform.position.x);
        host.Run("click UINotificationItem(Clone)");
        Assert.Equal(city.transform.position.x, Camera.main.transform.position.x, 3);
        Assert.Equal(city.transform.position.z, Camera.main.transform.position.z, 3);
        Assert.Equal(20f, Camera.main.transform.position.y);
        Assert.True(world.CriticalSituationOccured);
        Assert.True(SoundController.Instance.IsPlayingMusic(SoundController.Instance.CriticalSituation));
        Assert.Null(GameHost.Find("GameOverPanel(Clone)"));

        // With four and more open requests the city shrinks; left alone for GameplayConfig.WarningTime, the level is lost.
        host.RunUntil(() => world.CurrentLevelTime >= 140f, 15f);
        Assert.True(city.People < grown);
        Assert.Null(GameHost.Find("GameOverPanel(Clone)"));
        host.RunUntil(() => GameHost.Find("GameOverPanel(Clone)") != null, 6f);
        Assert.Equal(GameSpeed.Pause, world.GameSpeed);
        var shown = host.Run("show");
        Assert.Contains("GameOverPanelMessage: Level lost", shown);
        Assert.Contains("GameOverPanelButton: (button)", shown);

        // The speed keys still run the lost level into its month end; back to the levels, the next one takes keys and the camera.
        host.Run("key F3", "wait 14");
        Assert.True(world.IsInMonthTransition);
        host.Run("click GameOverPanelButton", "wait 3", "click PlayButton", "wait 8");
        Assert.False(GlobalDataController.Instance.BlockKeyInteractions || GlobalDataController.Instance.BlockCameraInteractions);
        Assert.Empty(Engine.Exceptions);
    }

    // A long shrink at no people: once its requests are met, the city grows again at once.
    [Fact]
    public void ACityGrowsAgainAtOnceAfterALongShrink()
    {
        using var host = TestHost.InLevel();
        var city = FirstCity();
        host.RunUntil(() => city.RequestedResources.Count == 4, 100f);
        city.PeopleActive = true;
        host.RunUntil(() => WorldController.Instance.CurrentLevelTime >= 120f, 20f);
        Assert.Equal(0, city.People);
        city.RequestedResources.Clear();
        host.Run("wait 1");
        Assert.True(city.People > 0);
    }

    [Fact]
    public void MonthEndOffersRoadsThenABuildingAndCitiesAppear()
    {
        // Hungary starts in summer; its CityAppearance event places a city in summer of year 1.
        using var host = TestHost.InLevel("Europe_Hungary");
        var world = WorldController.Instance;
        host.Run("key F3", "wait 14");

        Assert.True(world.IsInMonthTransition);
        Assert.Equal(GameSpeed.Pause, world.GameSpeed);
        var shown = host.Run("show");
        Assert.Contains("NewBuildingItem1Label: Road", shown);
        Assert.Contains("NewBuildingItem1Counter: 3", shown);
        Assert.Null(GameHost.Find("NewBuildingItem2"));

        host.Run("click NewBuildingItem1", "wait 1");
        shown = host.Run("show");
        Assert.Contains("NewBuildingItem1Label: Trade building", shown);
        Assert.Contains("NewBuildingItem2Label: Industry", shown);
        Assert.Contains("NewBuildingItem3Label: Storage", shown);
        Assert.Equal(GameSpeed.Pause, world.GameSpeed);

        host.Run("click NewBuildingItem1", "wait 6");
        shown = host.Run("show");
        Assert.Contains("ConnectionButtonCounter: 9", shown);
        Assert.Contains("TradeButtonCounter: 5", shown);
        Assert.False(world.IsInMonthTransition);
        Assert.Null(GameHost.Find("NewBuildingItemsContainer"));
        Assert.Equal(GameSpeed.Speedx1, world.GameSpeed);
        Assert.Contains("SpeedLabel: x1", shown);
        Assert.Equal(2, world.Buildings.OfType<CityMapObject>().Count());
        Assert.Contains("NotificationText: A new city has been founded.", shown);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReachingTheGoalCompletesAndSavesTheLevelAndUnlocksTheNext()
    {
        SteamUserStats.ResetAllStats(true);
        using var host = TestHost.InLevel();
        var world = WorldController.Instance;
        ((CampaignGoal)world.CurrentCampaignLevel.LevelConfiguration.CampaignGoal).Amount = 5;
        FirstCity().PeopleActive = true;

        host.RunUntil(() => GameHost.Find("SuccessPanel(Clone)") != null, 10f);
        Assert.Equal(GameSpeed.Pause, world.GameSpeed);
        var shown = host.Run("show");
        Assert.Contains("SuccessPanelMessage: Level completed!", shown);
        Assert.Contains("SuccessPanelButtonLabel: Back to levels", shown);
        var level = LevelController.Instance.CurrentLevel;
        Assert.True(level.Completed);
        Assert.Equal(world.CurrentLevelTime, level.Besttime);
        Assert.Equal(CriticalSituationType.UpToDate, level.CriticalSituationType);
        var saved = FileEncryption.Load<List<WorldItem>>(Path.Combine(host.DataPath, "Resources", "Worlds.dat"));
        Assert.True(saved.First().Levels.First(l => l.Name == "Europe_Switzerland").Completed);
        Assert.True(SteamUserStats.GetAchievement("FIRST_LEVEL_COMPLETED", out var first) && first);
        Assert.True(SteamUserStats.GetAchievement("LEVEL_WITHOUT_CRITICAL_SITUATION", out var clean) && clean);

        host.Run("click SuccessPanelButton", "wait 3");
        Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("LevelScene").isLoaded);
        saved = FileEncryption.Load<List<WorldItem>>(Path.Combine(host.DataPath, "Resources", "Worlds.dat"));
        Assert.True(saved.First().Levels.First(l => l.Name == "Europe_Latvia").Unlocked);
        Assert.Equal("Europe_Latvia", LevelController.Instance.SelectedLevel.LevelItem.Name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACriticalSituationKeepsTheLevelFromCountingAsClean()
    {
        SteamUserStats.ResetAllStats(true);
        using var host = TestHost.InLevel("Europe_Croatia");
        var level = LevelController.Instance.CurrentLevel;

        // First completion (knowledge goal) after a critical situation: completed, but not without one.
        WorldController.Instance.CriticalSituationOccured = true;
        WorldController.Instance.TotalKnowledge = 500;
        host.Run("wait 1");
        Assert.True(level.Completed);
        Assert.Equal(CriticalSituationType.NotCompleted, level.CriticalSituationType);
        Assert.False(SteamUserStats.GetAchievement("LEVEL_WITHOUT_CRITICAL_SITUATION", out var clean) && clean);
        var bestTime = level.Besttime;

        // Croatia is the last level of Europe.
        host.Run("click SuccessPanelButton", "wait 3");
        Assert.True(SteamUserStats.GetAchievement("EUROPE_COMPLETED", out var europe) && europe);

        // Again, slower but without a critical situation: completed without one, not in the best time.
        host.Run("click PlayButton", "wait 8", "wait 5");
        WorldController.Instance.TotalKnowledge = 500;
        host.Run("wait 1");
        Assert.Equal(bestTime, level.Besttime);
        Assert.Equal(CriticalSituationType.None, level.CriticalSituationType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RequestsFollowTheSeasonAndTheCityLevel()
    {
        // Finland starts in winter (snow, winter tiles): its random requests Fish/Potatos/Sheep can only be sheep; Planks..Milk need a level 2 city.
        using var host = TestHost.InLevel("Europe_Finland");
        var world = WorldController.Instance;
        Assert.True(world.SnowParticleSystem.isPlaying);
        Assert.False(world.RainParticleSystem.isPlaying);
        Assert.Equal(GameColors.HexTile_Winter_DefaultColor, GameHost.FindTile(4, 4).DefaultColor);
        Assert.Equal(new[] { ResourceType.Wood, ResourceType.Stone, ResourceType.Sheep }, world.GlobalResources.Keys.Take(3));
        Assert.Equal(4, world.GlobalResources.Count);
        Assert.InRange(world.GlobalResources.Values.Sum(), 99, 101);

        var requested = Enumerable.Range(0, 300).Select(_ => world.RequestNewResource(FirstCity())).Distinct().OrderBy(r => r);
        Assert.Equal(new[] { ResourceType.Stone, ResourceType.Wood, ResourceType.Sheep }.OrderBy(r => r), requested);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithNothingLeftToOfferTheMonthEndsWithoutAChoice()
    {
        using var host = TestHost.InLevel();
        var world = WorldController.Instance;
        foreach (var item in world.CurrentCampaignLevel.LevelConfiguration.Events.OfType<MonthlySummaryEvent>().SelectMany(e => e.Buildings).SelectMany(b => b))
        {
            item.Limit = 1;
        }

        var shown = host.Run("key F3", "wait 15", "show");
        Assert.Equal(1, world.Month);
        Assert.False(world.IsInMonthTransition);
        Assert.Equal(GameSpeed.Speedx4, world.GameSpeed);
        Assert.Contains("NotificationText: No more new buildings will be offered.", shown);
        Assert.Empty(Engine.Exceptions);
    }
}

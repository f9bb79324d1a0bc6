using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The building popups, city and industry upgrades, industry production, storage and port trade.
public class PopupTests
{
    private static WorldController World => WorldController.Instance;

    private static CityMapObject City => World.Buildings.OfType<CityMapObject>().First();

    private static int Count(StockMapObject stock, ResourceType resourceType) =>
        stock.ResourcesInStock.Resources.Where(r => r.ResourceType == resourceType).Sum(r => r.Items.Count);

    private static bool Achieved(AchievementType achievement) =>
        Steamworks.SteamUserStats.GetAchievement(achievement.ToString(), out var achieved) && achieved;

    // The city at its people limit (the people a full supply would bring), then its upgrade card N chosen.
    private static void UpgradeCity(TestHost host, CityMapObject city, int card)
    {
        city.People = city.GetMaxPeopleForCityType();
        host.Run("click UICityUpgradeIcon(Clone)", $"click UICityUpgradeCard(Clone) {card}", "wait 0.5");
    }

    [Fact]
    public void TheCityPopupShowsTheCityAndItsNameIsEditedConfirmedOrDiscardedWithEscape()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var name = city.Name;
        var screen = host.Run("lclick " + TestHost.At(city), "show");
        Assert.Contains("CityNameLabel: " + name, screen);
        Assert.Contains("CityLevelLabel: Village - Level 1", screen);
        Assert.Contains("CityPeopleValueLabel: 0 / 125", screen);
        Assert.Contains("CityNameEditButton: (button)", screen);

        // A delivery shows in the stock; after a while the city asks for a resource (its request popup over the city).
        city.ResourceDelivered(new StockResourceItem(ResourceType.Planks, city));
        Assert.Contains("CityStock1Counter: 1", host.Run("show"));
        host.Run("key F3", "wait 6");
        Assert.True(city.RequestedResourcesPopup.gameObject.activeSelf);
        Assert.NotEmpty(city.RequestedResourcesPopup.RequestedResourcesContainer.GetComponentsInChildren<UIRequestedResource>());

        Assert.Contains("CityNameTextBox: (input) " + name, host.Run("click CityNameEditButton", "show"));
        screen = host.Run("type CityNameTextBox Neustadt", "click CityNameConfirmButton", "show");
        Assert.Contains("CityNameLabel: Neustadt", screen);
        Assert.Equal("Neustadt", city.Name);
        Assert.False(GlobalDataController.Instance.UIEditMode);

        // Escape leaves the edit mode without the typed name and without opening the options menu.
        host.Run("click CityNameEditButton", "type CityNameTextBox Altstadt");
        Assert.True(GlobalDataController.Instance.UIEditMode);
        screen = host.Run("key Escape", "show");
        Assert.Contains("CityNameLabel: Neustadt", screen);
        Assert.Equal("Neustadt", city.Name);
        Assert.False(GlobalDataController.Instance.UIEditMode);
        Assert.False(PopupController.Instance.OptionsMenuPopup.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACityAtItsPeopleLimitOffersItsUpgradeCardsAndTheChosenCityTypeChangesTheCity()
    {
        Steamworks.SteamUserStats.ResetAllStats(true);
        using var host = TestHost.InLevel();
        var city = City;
        Assert.Null(GameHost.Find("UICityUpgradeIcon(Clone)"));
        city.People = GameplayConfig.CityMaxPeople_Level1;
        Assert.True(city.Upgradeable);

        // The icon hides while a building is being placed.
        host.Run("key Alpha2");
        Assert.Null(GameHost.Find("UICityUpgradeIcon(Clone)"));
        host.Run("rclick " + TestHost.At(city));
        Assert.NotNull(GameHost.Find("UICityUpgradeIcon(Clone)"));

        var screen = host.Run("click UICityUpgradeIcon(Clone)", "show");
        Assert.Contains("UpgradeCardHeader: Worker city", screen);
        Assert.Contains("UpgradeCardHeader: Science city", screen);
        Assert.Contains("UpgradeCardItemText: Knowledge +10%", screen);
        Assert.Equal(GameSpeed.Pause, World.GameSpeed);
        Assert.True(GlobalDataController.Instance.BlockKeyInteractions);

        host.Run("click UICityUpgradeCard(Clone) 2", "wait 0.5");
        Assert.Equal(CityType.Level2_ScienceCity, city.CityType);
        Assert.Equal(GameplayConfig.CityMaxPeople_Level2_Science, city.GetMaxPeopleForCityType());
        Assert.Equal(GameplayConfig.CityVillager_Level1 + GameplayConfig.CityVillager_Level2, city.GetComponentsInChildren<PeopleVillagerScript>().Length);
        Assert.Equal(GameplayConfig.Default_Knowledge + GameplayConfig.Upgrade_Knowledge10, city.KnowledgeValue);
        Assert.Equal(GameplayConfig.Default_ResourceRequest - GameplayConfig.Upgrade_ResourceRequest10, city.ResourceRequestValue);
        Assert.Equal(GameplayConfig.Default_Growth + GameplayConfig.Upgrade_Growth10, city.GrowthValue);
        Assert.True(Achieved(AchievementType.FIRST_SCIENCE_CITY_LEVEL2));
        Assert.False(city.Upgradeable);
        Assert.False(UIController.Instance.UpgradeCardContainer.activeSelf);
        Assert.Equal(GameSpeed.Speedx1, World.GameSpeed);
        Assert.Null(GameHost.Find("UICityUpgradeIcon(Clone)"));

        // The popup shows the new type and its three upgrades.
        screen = host.Run("lclick " + TestHost.At(city), "wait 0.1", "click CityUpgradesTab", "show");
        Assert.Contains("CityLevelLabel: Science city - Level 2", screen);
        Assert.Contains("CityPeopleValueLabel: 125 / 250", screen);
        Assert.Equal(3, PopupController.Instance.CityMapObjectPopupScript.UpgradeContainer.GetComponentsInChildren<CityUpgradeItemScript>().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheNextCityLevelIsOfferedOnlyWhereTheLevelsCityUpgradesAllowIt()
    {
        Steamworks.SteamUserStats.ResetAllStats(true);
        // Switzerland allows level 2 cities only: a worker city at its limit offers nothing more.
        using (var host = TestHost.InLevel())
        {
            var city = City;
            UpgradeCity(host, city, 1);
            Assert.Equal(CityType.Level2_WorkerCity, city.CityType);
            city.People = GameplayConfig.CityMaxPeople_Level2_Workers;
            Assert.False(city.Upgradeable);
            Assert.Null(GameHost.Find("UICityUpgradeIcon(Clone)"));
        }

        // Italy allows level 3: a worker city becomes a trade or an industry city; a level 3 city at its limit is final.
        using (var host = TestHost.InLevel("Europe_Italy"))
        {
            var city = City;
            UpgradeCity(host, city, 1);
            city.People = GameplayConfig.CityMaxPeople_Level2_Workers;
            Assert.True(city.Upgradeable);
            var screen = host.Run("click UICityUpgradeIcon(Clone)", "show");
            Assert.Contains("UpgradeCardHeader: Trade city", screen);
            Assert.Contains("UpgradeCardHeader: Industry city", screen);
            host.Run("click UICityUpgradeCard(Clone) 2", "wait 0.5");
            Assert.Equal(CityType.Level3_WorkerCity_Industry, city.CityType);
            Assert.Equal(new[] { UpgradeType.TradeProductionSpeed10, UpgradeType.ResourceRequest20, UpgradeType.IndustryProductionSpeed15, UpgradeType.TransportSpeed25 },
                city.CityUpgrades.Select(u => u.UpgradeType));
            Assert.Equal(GameplayConfig.Default_TransportSpeed + GameplayConfig.Upgrade_TransportSpeed25, city.GetTransportSpeed(null));
            Assert.True(Achieved(AchievementType.FIRST_INDUSTRY_CITY_LEVEL3));
            city.People = GameplayConfig.CityMaxPeople_Level3_WorkerCity_Industry;
            Assert.False(city.Upgradeable);
            Assert.True(Achieved(AchievementType.FIRST_CITY_WITH_1K_PEOPLE));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void AnIndustryMakesWhatItsCraftingResourcesAndItsLevelMake()
    {
        using var host = TestHost.InLevel();
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(City.HexTileRef, TileType.Grass, BuildType.Industry));
        host.Connect(industry, City);
        ResourceType Makes(ResourceLevel level, params ResourceType[] inputs)
        {
            industry.ResourceLevel = level;
            industry.CraftingResources = new StockResources(industry);
            foreach (var input in inputs)
                industry.CraftingResources.AddResource(input);
            industry.UpdateProducingResource();
            return industry.ProducingResource;
        }

        var level1 = new Dictionary<ResourceType, ResourceType>
        {
            { ResourceType.Wood, ResourceType.Planks }, { ResourceType.Grapes, ResourceType.Wine }, { ResourceType.Potatos, ResourceType.Alcohol },
            { ResourceType.Cow, ResourceType.Milk }, { ResourceType.IronOre, ResourceType.Steel }, { ResourceType.Wheat, ResourceType.Flour },
            { ResourceType.GoldOre, ResourceType.GoldBar }, { ResourceType.Sheep, ResourceType.Wool }, { ResourceType.Fish, ResourceType.CookingOil }
        };
        foreach (var (input, result) in level1)
        {
            Assert.Equal(result, Makes(ResourceLevel.Level1, input));
            Assert.Equal(ResourceType.None, Makes(ResourceLevel.Level2, input));
        }

        var level2 = new[]
        {
            (ResourceType.Wood, ResourceType.Stone, ResourceType.Furniture), (ResourceType.Grapes, ResourceType.Sugar, ResourceType.Grapejuice),
            (ResourceType.Potatos, ResourceType.Grapes, ResourceType.Booze), (ResourceType.Cow, ResourceType.Wood, ResourceType.Leather),
            (ResourceType.IronOre, ResourceType.Wood, ResourceType.Tools), (ResourceType.Wheat, ResourceType.Milk, ResourceType.Bread),
            (ResourceType.GoldOre, ResourceType.IronOre, ResourceType.Jewelry), (ResourceType.Sheep, ResourceType.Leather, ResourceType.Clothes),
            (ResourceType.Fish, ResourceType.Steel, ResourceType.TinCan)
        };
        foreach (var (first, second, result) in level2)
        {
            Assert.Equal(result, Makes(ResourceLevel.Level2, first, second));
            Assert.Equal(result, Makes(ResourceLevel.Level2, second, first));
        }
        // Connected to the city, the industry produces only what its resources make.
        Assert.True(industry.ProductionState);
        Assert.Equal(ResourceType.None, Makes(ResourceLevel.Level2, ResourceType.Stone, ResourceType.Sugar));
        Assert.False(industry.ProductionState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheLandmarkTradeAndConnectedResourcesPopupsShowTheirState()
    {
        using var host = TestHost.InLevel("Europe_Italy");
        var city = City;
        var landmark = World.Buildings.OfType<LandmarkMapObject>().Single();
        Assert.Contains("LandmarkStateText: <color=#D2322D>You need a city of level 2 or higher", host.Run("lclick " + TestHost.At(landmark), "show"));
        UpgradeCity(host, city, 1);
        Assert.Contains("LandmarkStateText: <color=#E6B41E>Connect the landmark", host.Run("lclick " + TestHost.At(landmark), "show"));
        host.Connect(landmark, city);
        Assert.Contains("LandmarkStateText: <color=#2EA043>The landmark is connected. Well done!", host.Run("lclick " + TestHost.At(landmark), "show"));

        // The trade popup: production time, amount and the seasons the resource grows in.
        var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, TileType.Wood));
        var screen = host.Run("lclick " + TestHost.At(trade), "show");
        Assert.Contains($"TradeSpeedValue: {GameplayConfig.Resource_Wood_Frequence}s", screen);
        Assert.Contains("TradeAmountValue: 1", screen);
        Assert.Contains("Season_Winter: [Winter]", screen);

        // In connection view the popup over the city lists the level's resources: wood comes straight from the
        // connected woodcutter, the others reach it from nowhere.
        host.Connect(trade, city);
        host.Run("key V", "hover " + TestHost.At(city));
        Assert.True(city.ConnectedResourceTypesPopup.gameObject.activeSelf);
        var resources = city.ConnectedResourceTypesPopup.GetComponentsInChildren<ResourceWithIndicatorScript>().Select(r => r.ConnectedResourceType).ToList();
        Assert.Equal(World.GlobalResources.Keys, resources.Select(r => r.ResourceType));
        Assert.All(resources, r => Assert.Equal(r.ResourceType == ResourceType.Wood ? ResourceConnectionState.DirectlyConnected : ResourceConnectionState.NotConnected, r.ResourceConnectionState));
        Assert.Same(trade, resources.Single(r => r.ResourceType == ResourceType.Wood).MapObject);
        host.Run("hover " + TestHost.At(trade));
        Assert.False(city.ConnectedResourceTypesPopup.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnIndustryProducesInItsProductionTimeOnlyWhileConnectedToACityAndEarnsKnowledgeByTheResourcesLevel()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Industry, city.HexTileRef.NeighborHexTiles.ToArray()));
        industry.CraftingResources.AddResource(ResourceType.Wood);
        industry.UpdateProducingResource();
        Assert.Equal(ResourceType.Planks, industry.ProducingResource);

        // Not connected to a city or storage: nothing is made.
        host.Run("wait 2");
        Assert.Equal(0, industry.ProducedResources);
        Assert.Single(industry.CraftingResources.Resources.Single().Items);

        // Connected (in pause): from the start at x4 the inputs are taken and the planks are made in their production
        // time at the industry's speed (its own plus the season's).
        host.Run("key P");
        host.Connect(industry, city);
        var seconds = GameplayConfig.Resource_Planks_Frequence / (industry.ProductionSpeed + World.SeasonProductionSpeed) / (int)GameSpeed.Speedx4;
        host.Run("key F3", $"wait {seconds - 0.2f}");
        Assert.Empty(industry.CraftingResources.Resources);
        Assert.Equal(0, industry.ProducedResources);
        host.Run("wait 0.4");
        Assert.Equal(1, industry.ProducedResources);
        Assert.Equal(Helper.GetResourceAmount(ResourceType.Planks), industry.ResourcesInStock.Resources.Single(r => r.ResourceType == ResourceType.Planks).Items.Count);
        Assert.Equal(GameplayConfig.IndustryMapObject_Knowledge_Production_Level2, industry.Knowledge);
        Assert.Equal(ResourceType.None, industry.ProducingResource);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnIndustryIsUpgradedAfterItsProductionLimitOnlyToALevelTheLevelAllows()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Industry, city.HexTileRef.NeighborHexTiles.ToArray()));
        host.Connect(industry, city);
        industry.ProducedResources = GameplayConfig.IndustryMaxProducedResources_Level1 - 1;
        Assert.False(industry.Upgradeable);
        industry.ProducedResources++;
        Assert.True(industry.Upgradeable);
        host.Run("click UIIndustryUpgradeIcon(Clone)", "wait 0.5");
        Assert.Equal(ResourceLevel.Level2, industry.ResourceLevel);
        Assert.False(industry.Upgradeable);
        Assert.Null(GameHost.Find("UIIndustryUpgradeIcon(Clone)"));

        // Switzerland allows no level 3 industry: at its level 2 limit, producing on, it is offered no upgrade.
        industry.ProducedResources = GameplayConfig.IndustryMaxProducedResources_Level2;
        industry.CraftingResources.AddResource(ResourceType.Wood);
        industry.CraftingResources.AddResource(ResourceType.Stone);
        industry.UpdateProducingResource();
        Assert.Equal(ResourceType.Furniture, industry.ProducingResource);
        host.Run("key F3", "wait 1");
        Assert.True(industry.ProductionState);
        Assert.False(industry.Upgradeable);
        Assert.Null(GameHost.Find("UIIndustryUpgradeIcon(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnIndustryMakesTheCombinationChosenInItsPopupFromDeliveredGoodsAndIsUpgraded()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Industry, city.HexTileRef.NeighborHexTiles.ToArray()));
        var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(industry.HexTileRef, TileType.Potatos));
        host.Connect(trade, industry);
        host.Connect(industry, city);
        host.RunUntil(() => industry.ResourcesInStock.HasResource(ResourceType.Potatos), 30f);
        host.Run("key P");

        // The combinations popup (opened from the industry popup) lists every resource group.
        var screen = host.Run("lclick " + TestHost.At(industry), "wait 0.1", "click IndustryResourceCombinationsButton", "wait 0.1", "show");
        Assert.Contains("IndustryLevelLabel: Level1", screen);
        Assert.Contains("IndustryTradeResource1Counter: 1", screen);
        Assert.Contains("ResourceCombinationName: Wood", screen);
        Assert.Equal(9, UIController.Instance.ResourceCombinationsContainer.GetComponentsInChildren<ResourceCombinationScript>().Length);
        host.Run("click ResourceCombinationsCloseButton");
        Assert.False(UIController.Instance.ResourceCombinationsContainer.activeSelf);

        // Potatos into the crafting slot: alcohol, made once the game runs; knowledge for a level 2 resource.
        host.Run("click IndustryTradeResource1");
        Assert.Equal(ResourceType.Alcohol, industry.ProducingResource);
        Assert.Equal(ResourceType.Potatos, PopupController.Instance.IndustryMapObjectPopupScript.CraftingResources[0].ResourceType);
        host.Run("key P");
        host.RunUntil(() => industry.ProducedResources == 1, 30f);
        screen = host.Run("key P", "show");
        Assert.Contains($"IndustryOutput1Counter: {Helper.GetResourceAmount(ResourceType.Alcohol)}", screen);
        Assert.Contains("IndustryProducedResourcesValueLabel: 1 / 15", screen);
        Assert.Equal(GameplayConfig.IndustryMapObject_Knowledge_Production_Level2, industry.Knowledge);

        // At its production limit the upgrade icon raises it to level 2 (two crafting slots).
        industry.ProducedResources = GameplayConfig.IndustryMaxProducedResources_Level1;
        host.Run("click UIIndustryUpgradeIcon(Clone)", "wait 0.1", "lclick " + TestHost.At(industry), "wait 0.1");
        Assert.Equal(ResourceLevel.Level2, industry.ResourceLevel);
        Assert.Contains("IndustryLevelLabel: Level2", host.Run("show"));
        Assert.Equal(2, PopupController.Instance.IndustryMapObjectPopupScript.CraftingResources.Count(c => c.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AResourceAlreadyCraftingJoinsItsSlotWhileEveryCraftingSlotIsTaken()
    {
        using var host = TestHost.InLevel();
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(City.HexTileRef, TileType.Grass, BuildType.Industry));
        industry.ResourceLevel = ResourceLevel.Level3;
        foreach (var input in new[] { ResourceType.Stone, ResourceType.Sugar, ResourceType.Cow })
            industry.CraftingResources.AddResource(input);
        industry.ResourcesInStock.AddResource(ResourceType.Stone);
        var screen = host.Run("lclick " + TestHost.At(industry), "wait 0.1", "click IndustryTradeResource1", "show");
        Assert.Contains("IndustryCrafting1Counter: 2", screen);
        Assert.DoesNotContain("IndustryTradeResource1Counter", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AStorageKeepsTheGoodsOfItsConnectedBuildingsShowsThemAndPassesThemOn()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var storage = host.Build<StorageMapObject>("Alpha4", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Storage, city.HexTileRef.NeighborHexTiles.ToArray()));
        var potatos = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(storage.HexTileRef, TileType.Potatos));
        var stone = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(storage.HexTileRef, TileType.Stone));
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(storage.HexTileRef, TileType.Grass, BuildType.Industry, storage.HexTileRef.NeighborHexTiles.ToArray()));
        host.Connect(potatos, storage);
        host.Connect(stone, storage);
        host.Connect(storage, industry);
        host.RunUntil(() => Count(storage, ResourceType.Potatos) >= 2 && Count(storage, ResourceType.Stone) >= 1, 60f);
        host.Run("key P");
        var potatoCount = Count(storage, ResourceType.Potatos);
        var stoneCount = Count(storage, ResourceType.Stone);
        Assert.Equal(potatoCount + stoneCount, storage.StorageModelItems.Count(i => i.activeSelf));

        var screen = host.Run("lclick " + TestHost.At(storage), "wait 0.1", "show");
        Assert.Contains($"StorageStock1Counter: {stoneCount}", screen);
        Assert.Contains($"StorageStock2Counter: {potatoCount}", screen);

        host.Run($"transport StorageStock2 2 {TestHost.At(industry)}", "key P");
        Assert.Equal(potatoCount - 2, Count(storage, ResourceType.Potatos));
        host.RunUntil(() => Count(industry, ResourceType.Potatos) == 2, 20f);
        Assert.Empty(Engine.Exceptions);
    }

    // Storages in a ring behind the city: the connected resources popup goes round it once and finds the wood behind it.
    [Fact]
    public void TheConnectedResourcesPopupGoesRoundARingOfStoragesOnce()
    {
        using var host = TestHost.InLevel();
        var city = City;
        UIController.Instance.StorageButton.Counter = 3;
        StorageMapObject Storage(params MapObject[] away) => host.Build<StorageMapObject>("Alpha4",
            TestHost.Nearest(away[0].HexTileRef, TileType.Grass, BuildType.Storage, away.SelectMany(m => m.HexTileRef.NeighborHexTiles).ToArray()));
        var first = Storage(city);
        var second = Storage(first);
        var third = Storage(second, first);
        var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(third.HexTileRef, TileType.Wood));
        host.Connect(first, city);
        host.Connect(first, second);
        host.Connect(second, third);
        host.Connect(third, first);
        host.Connect(trade, third);
        Assert.Equal(5, World.Connections.Count);
        host.Run("key V", "hover " + TestHost.At(city));
        var wood = city.ConnectedResourceTypesPopup.GetComponentsInChildren<ResourceWithIndicatorScript>().Single(r => r.ConnectedResourceType.ResourceType == ResourceType.Wood);
        Assert.Equal(ResourceConnectionState.IndirectlyConnected, wood.ConnectedResourceType.ResourceConnectionState);
        Assert.Empty(Engine.Exceptions);
    }

    // The middle button drags the map twice its width across the screen (the storage is off screen wherever it stands) and back.
    [Fact]
    public void ASelectedBuildingsPopupHidesWhileItsBuildingIsOffScreen()
    {
        using var host = TestHost.InLevel();
        var storage = host.Build<StorageMapObject>("Alpha4", TestHost.Nearest(City.HexTileRef, TileType.Grass, BuildType.Storage));
        host.Run("lclick " + TestHost.At(storage), "wait 1");
        var popup = PopupController.Instance.StorageMapObjectPopupScript.CanvasGroup;
        Assert.Equal(1f, popup.alpha);
        host.Run("mdrag 0 4 11 3", "mdrag 0 4 11 3", "wait 0.05");
        Assert.Equal(0f, popup.alpha);
        host.Run("mdrag 11 3 0 4", "mdrag 11 3 0 4", "wait 0.05");
        Assert.Equal(1f, popup.alpha);
    }

    [Fact]
    public void APortsShipArrivesImportsAndExportsForKnowledgeThenLeavesAndComesBack()
    {
        Steamworks.SteamUserStats.ResetAllStats(true);
        using var host = TestHost.InLevel("Europe_Portugal");
        var city = City;
        var port = host.Build<PortMapObject>("Alpha5", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Port));
        host.RunUntil(() => port.ShipState == ShipState.OnItsWay, 5f);
        Assert.Contains("ImportShipStateValue: Ship on its way", host.Run("lclick " + TestHost.At(port), "wait 0.1", "click PortImportTab", "show"));
        host.RunUntil(() => port.ShipState == ShipState.Arrived, 30f);
        host.Run("key P");
        var screen = host.Run("show");
        Assert.Contains("NotificationText: A ship has arrived at the port.", screen);
        Assert.Contains("ImportShipStateValue: Ship in port", screen);

        // The ship brings one of the level's permanent import offers (from month 0 on).
        var imports = port.ImportingResources.Resources.Select(r => r.ResourceType).ToList();
        var offers = new[] { new[] { ResourceType.Sugar, ResourceType.Copper }, new[] { ResourceType.Stone, ResourceType.Wood }, new[] { ResourceType.Grapes } };
        Assert.Contains(offers, offer => offer.SequenceEqual(imports));

        // Two of the first offer bought with knowledge (what the city's deliveries would have earned).
        city.Knowledge = 100f;
        var bought = imports[0];
        var cost = port.GetImportPointsCostsForResource(bought);
        screen = host.Run("click ImportResource1", "click ImportResource1", "show");
        Assert.Contains($"ImportBalanceLabel: {2 * cost}", screen);
        host.Run("click ImportButton");
        Assert.Equal(2, Count(port, bought));
        Assert.Equal(100f - 2 * cost, World.TotalKnowledge);
        Assert.True(Achieved(AchievementType.FIRST_IMPORT_EXPORT));

        // The ship asks for them back: two exported for knowledge; a third click finds no more in stock.
        port.ExportingResources.AddResourceSlot(new StockResourceItem(bought, port));
        var slot = "ExportResource" + (port.ExportingResources.Resources.FindIndex(r => r.ResourceType == bought) + 1);
        screen = host.Run("click PortExportTab", $"click {slot}", $"click {slot}", $"click {slot}", "show");
        Assert.Contains($"ExportBalanceLabel: {2 * cost}", screen);
        host.Run("click ExportButton");
        Assert.Equal(0, Count(port, bought));
        Assert.Equal(100f, World.TotalKnowledge);

        // After its waiting time the ship leaves with the offers, is away a while and comes back.
        host.RunUntil(() => port.ShipState == ShipState.Leaving, 25f);
        Assert.Empty(port.ImportingResources.Resources);
        Assert.Empty(port.ExportingResources.Resources);
        host.RunUntil(() => port.ShipState == ShipState.Arrived, 30f);
        Assert.Contains(offers, offer => offer.SequenceEqual(port.ImportingResources.Resources.Select(r => r.ResourceType)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APortImportsWhatTheShipInPortOffersTheKnowledgePaysAndTheStockHoldsAndTheOffersFollowTheLevelsEvents()
    {
        using var host = TestHost.InLevel("Europe_Portugal");
        var city = City;
        var port = host.Build<PortMapObject>("Alpha5", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Port));
        host.Run("key P");
        var popup = PopupController.Instance.PortMapObjectPopupScript;
        popup.SetMapObject(port);
        var cost = port.GetImportPointsCostsForResource(ResourceType.Stone);
        bool CanImport(int stone)
        {
            port.ImportingResources = new StockResources(port);
            for (var i = 0; i < stone; i++)
                port.ImportingResources.AddResource(ResourceType.Stone);
            popup.UpdateImportResourceBalance();
            return popup.CanImport();
        }

        port.ShipState = ShipState.OnItsWay;
        city.Knowledge = 2 * cost;
        Assert.False(CanImport(2));
        port.ShipState = ShipState.Arrived;
        Assert.True(CanImport(2));
        Assert.False(CanImport(0));
        Assert.False(CanImport(3));

        // Stock and import together: no more of a resource than a slot holds, no more resource types than the stock has slots.
        city.Knowledge = 10 * cost;
        port.ResourcesInStock.AddResource(ResourceType.Stone);
        Assert.True(CanImport(port.MaxStockResourceAmount - 1));
        Assert.False(CanImport(port.MaxStockResourceAmount));
        foreach (var other in new[] { ResourceType.Wood, ResourceType.Sugar, ResourceType.Copper })
            port.ResourcesInStock.AddResource(other);
        Assert.True(CanImport(1));
        port.ResourcesInStock.RemoveResource(ResourceType.Stone);
        port.ResourcesInStock.AddResource(ResourceType.Grapes);
        Assert.False(CanImport(1));

        // Exports need the ship in port and something chosen.
        Assert.False(popup.CanExport());
        port.ExportingResources.AddResource(ResourceType.Wood);
        popup.UpdateExportResourceBalance();
        Assert.True(popup.CanExport());
        port.ShipState = ShipState.Leaving;
        Assert.False(popup.CanExport());

        // An export is shown and paid at its export price, here other than the import price.
        var price = GameplayConfig.Resource_Wood_ExportCosts;
        GameplayConfig.Resource_Wood_ExportCosts = price + 1;
        popup.UpdatePopup();
        Assert.Equal($"{price + 1}", popup.ExportBalanceLabel.text);
        var knowledge = World.TotalKnowledge;
        popup.OnExportClick();
        GameplayConfig.Resource_Wood_ExportCosts = price;
        Assert.Equal(knowledge + price + 1, World.TotalKnowledge);

        // Portugal offers one of its permanent lists from month 0 and gold and iron ore once in month 3.
        World.Month = 3;
        port.ImportingResources = new StockResources(port);
        port.ChooseImportResources();
        Assert.Equal(new[] { ResourceType.GoldOre, ResourceType.IronOre }, port.ImportingResources.Resources.Select(r => r.ResourceType));
        World.Month = 4;
        port.ImportingResources = new StockResources(port);
        port.ChooseImportResources();
        Assert.DoesNotContain(ResourceType.GoldOre, port.ImportingResources.Resources.Select(r => r.ResourceType));
        Assert.NotEmpty(port.ImportingResources.Resources);
        Assert.Empty(Engine.Exceptions);
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Roads between buildings (connection mode drags) and the goods that travel them.
public class TransportTests
{
    private static WorldController World => WorldController.Instance;

    private static UIController Ui => UIController.Instance;

    private static CityMapObject City => World.Buildings.OfType<CityMapObject>().First();

    // The map's tile rows (after the legend and the season line).
    private static IEnumerable<string> MapRows(string map) => map.Split('\n').SkipWhile(l => !l.StartsWith("R\\Q")).Skip(1);

    private static List<GrassHexTile> RoadTiles() => World.HexTiles.OfType<GrassHexTile>().Where(t => t.HasRoad).ToList();

    private static TileType TradeTile(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Wood: return TileType.Wood;
            case ResourceType.Stone: return TileType.Stone;
            case ResourceType.Cow: return TileType.Cow;
            case ResourceType.Wheat: return TileType.Wheat;
            default: return TileType.Fish;
        }
    }

    [Fact]
    public void DraggingFromABuildingToAnotherBuildsARoadAndConnectsThem()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, TileType.Wood));
        var path = Pathfinder.FindPath((GrassHexTile)trade.HexTileRef, (GrassHexTile)city.HexTileRef);
        Assert.Null(trade.GetComponentInChildren<PeopleWoodcutterScript>());

        // Back onto an earlier tile of the selection: the tiles after it leave the line and the road.
        var probe = World.ActiveConnection = Object.Instantiate(PrefabController.Instance.VisibleConnectionPrefab).GetComponent<LineConnection>();
        path.ForEach(probe.SetSelectionTile);
        probe.SetSelectionTile(path[1]);
        Assert.Equal(1, probe.Line.positionCount);
        Assert.All(path, t => Assert.Equal(RoadType.None, t.SelectionRoadType));
        World.ActiveConnection = null;
        Object.Destroy(probe.gameObject);

        host.Connect(trade, city);
        var connection = Assert.Single(World.Connections);
        Assert.Same(trade, connection.MapObject_Origin);
        Assert.Same(city, connection.MapObject_Destination);
        Assert.Equal(path, connection.Tiles);
        Assert.Equal(path, RoadTiles().OrderBy(t => path.IndexOf(t)));
        Assert.Equal(path.Count - 1, connection.Distance);
        Assert.Contains("ConnectionButtonCounter: 5", host.Run("show"));
        Assert.Equal(path.Count, MapRows(host.Run("map")).Sum(row => row.Count(c => c == '=')));
        Assert.True(trade.IsConnected);
        Assert.True(city.IsConnected);
        Assert.False(trade.ConnectedImage.gameObject.activeSelf);
        Assert.False(city.ConnectedImage.gameObject.activeSelf);
        Assert.NotNull(trade.GetComponentInChildren<PeopleWoodcutterScript>());

        // In connection mode the popup over a building counts its roads (city: 1 of 4).
        var screen = host.Run("key Alpha1", "hover " + TestHost.At(World.HexTiles.First(t => t.MapObject == null && !path.Contains(t))), "hover " + TestHost.At(city), "wait 0.5", "show");
        Assert.Contains("AvailableConnectionsLabel: 1 / 4", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATradeBuildingSendsItsGoodsToTheCityWhoseRequestIsMetAndWhosePeopleGrow()
    {
        using var host = TestHost.InLevel();
        var city = City;
        host.RunUntil(() => city.RequestedResources.Any(), 40f);
        city.RequestingResources = false; // this request only, so that none is open once it is met
        var request = city.RequestedResources.First();
        UIRequestedResource[] RequestIcons() => city.RequestedResourcesPopup.RequestedResourcesContainer.GetComponentsInChildren<UIRequestedResource>();
        Assert.Contains(RequestIcons(), r => r.RequestedResourceRef == request);

        var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, TradeTile(request.ResourceType)));
        host.Connect(trade, city);
        host.RunUntil(() => World.OpenTransports.Items.Any(t => t.TransportState == TransportState.Active), 30f);
        var transport = World.OpenTransports.Items.First();
        Assert.Equal(request.ResourceType, transport.StockResourceItem.ResourceType);
        Assert.Same(city, transport.MapObject_Destination);
        Assert.True(transport.Model.activeSelf);

        host.RunUntil(() => !city.RequestedResources.Contains(request), 30f);
        Assert.True(city.ResourcesClaimedCount > 0);
        host.Run("wait 0.5");
        Assert.DoesNotContain(RequestIcons(), r => r.RequestedResourceRef == request);
        // The delivery brings the city's people to life; they grow while at most two requests are open.
        Assert.True(city.PeopleActive);
        host.RunUntil(() => World.People > 0, 2f);
        Assert.Contains("PeopleLabel: " + World.People, host.Run("show"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoodsGoToTheNearestStorageOnTheWayAndTravelSlowerInASlowSeason()
    {
        using (var host = TestHost.InLevel())
        {
            var city = City;
            var stone = TestHost.Nearest(city.HexTileRef, TileType.Stone);
            var trade = host.Build<TradeMapObject>("Alpha2", stone);
            var storage = host.Build<StorageMapObject>("Alpha4", Pathfinder.FindPath((GrassHexTile)stone, (GrassHexTile)city.HexTileRef)
                .Skip(1).First(t => t.MapObject == null && t.TileType == TileType.Grass));
            host.Connect(trade, storage);
            host.Connect(storage, city);
            Assert.Same(storage, World.GetConnectionToMapObject<StockMapObject>(trade, BuildType.City | BuildType.Industry | BuildType.Storage));
            Assert.Same(city, World.GetConnectionToMapObject<CityMapObject>(trade, BuildType.City));

            host.RunUntil(() => World.OpenTransports.Items.Any(), 20f);
            Assert.Same(storage, World.OpenTransports.Items.Single().MapObject_Destination);
            host.RunUntil(() => storage.ResourcesInStock.HasResource(ResourceType.Stone), 30f);
            Assert.False(city.ResourcesInStock.HasResource(ResourceType.Stone));
            Assert.Empty(Engine.Exceptions);
        }

        // Finland starts in winter, whose season event slows transport by 25%: a cart covers 0.75 of its way a frame.
        using (var host = TestHost.InLevel("Europe_Finland"))
        {
            Assert.Equal(0.75f, World.SeasonTransportSpeed);
            var city = City;
            var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, TileType.Stone));
            host.Connect(trade, city);
            host.RunUntil(() => World.OpenTransports.Items.Any(t => t.TransportState == TransportState.Active), 30f);
            var cart = World.OpenTransports.Items.First().transform;
            var steps = new List<float>();
            for (var i = 0; i < 5; i++)
            {
                var position = cart.position;
                host.Run("wait 0.05");
                steps.Add(Vector3.Distance(position, cart.position));
            }
            var expected = GameHost.FrameTime * (int)GameSpeed.Speedx4 * 0.75f;
            Assert.InRange(steps.OrderBy(d => d).ElementAt(2), expected - 0.001f, expected + 0.001f);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void AResourceDraggedFromAStockGoesToAConnectedBuildingAndADropThatCannotTakeItIsRefused()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var stone = TestHost.Nearest(city.HexTileRef, TileType.Stone);
        var trade = host.Build<TradeMapObject>("Alpha2", stone);
        var storage = host.Build<StorageMapObject>("Alpha4", Pathfinder.FindPath((GrassHexTile)stone, (GrassHexTile)city.HexTileRef)
            .Skip(1).First(t => t.MapObject == null && t.TileType == TileType.Grass));
        host.Connect(trade, storage);
        host.Connect(storage, city);
        host.RunUntil(() => storage.ResourcesInStock.HasResource(ResourceType.Stone), 40f);
        host.Run("key P");
        Assert.Contains("StorageStock1Counter: 1", host.Run("lclick " + TestHost.At(storage), "show"));

        // The trade building is connected but takes no goods.
        var screen = host.Run($"transport StorageStock1 1 {TestHost.At(trade)}", "show");
        Assert.Contains("No more storage space", screen);
        Assert.Contains("StorageTransportResourceCounter: 1", screen);
        Assert.DoesNotContain(World.OpenTransports.Items, t => t.MapObject_Origin == (IConnectableMapObject)storage);

        screen = host.Run($"transport StorageStock1 0 {TestHost.At(city)}", "show");
        Assert.DoesNotContain("StorageTransportResourceCounter", screen);
        var transport = Assert.Single(World.OpenTransports.Items, t => t.MapObject_Origin == (IConnectableMapObject)storage);
        Assert.Same(city, transport.MapObject_Destination);
        Assert.Null(World.DraggingResourceItem);
        host.Run("key P");
        host.RunUntil(() => !World.OpenTransports.Items.Contains(transport), 20f);
        Assert.True(city.ResourcesInStock.HasResource(ResourceType.Stone) || city.ResourcesClaimedCount > 0);
        Assert.False(PopupController.Instance.StorageMapObjectPopupScript.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RemovingARoadOrABuildingEndsItsConnectionsAndHoveringABuildingShowsItsRoads()
    {
        using var host = TestHost.InLevel();
        var city = City;
        var trade = host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, TileType.Stone));
        host.Connect(trade, city);
        var connection = World.Connections.Single();

        // Hovering a building shows its roads; V switches the connection view.
        var elsewhere = World.HexTiles.First(t => t.MapObject == null && !connection.Tiles.Contains(t));
        host.Run("hover " + TestHost.At(city));
        Assert.True(connection.gameObject.activeSelf);
        host.Run("hover " + TestHost.At(elsewhere));
        Assert.False(connection.gameObject.activeSelf);
        host.Run("key V");
        Assert.True(Ui.ShowConnectionMode);
        host.Run("key V");
        Assert.False(Ui.ShowConnectionMode);

        // The road removed while goods travel on it: it stays inactive until they have arrived, then the connection comes back.
        host.RunUntil(() => World.OpenTransports.Items.Any(t => t.TransportState == TransportState.Active), 30f);
        host.Run("key Alpha0", "hover " + TestHost.At(trade), "click RemoveConnectionsButton");
        Assert.Equal(ConnectionState.Inactive, connection.ConnectionState);
        Assert.Empty(RoadTiles());
        Assert.Equal(5, Ui.ConnectionButton.Counter);
        Assert.NotEmpty(connection.GetOpenTransports());
        // (The buildings disconnect after WaitTime_Connection times the game speed: 4 s at x4.)
        host.RunUntil(() => !World.Connections.Any(), 30f);
        host.Run("wait 4.5");
        Assert.False(trade.IsConnected);
        Assert.True(trade.ConnectedImage.gameObject.activeSelf);
        Assert.True(city.ResourcesInStock.HasResource(ResourceType.Stone) || city.ResourcesClaimedCount > 0);
        host.RunUntil(() => Ui.ConnectionButton.Counter == 6, 10f);

        // A removed building takes its roads along; building and road come back to their buttons.
        // (after a month end, so that the next one, whose roads would add to the counter, is a month away)
        var month = World.Month;
        host.RunUntil(() => World.Month > month && !World.IsInMonthTransition, 60f);
        host.Run("rclick " + TestHost.At(trade));
        host.Connect(trade, city);
        var (tradeCounter, connectionCounter) = (Ui.TradeButton.Counter, Ui.ConnectionButton.Counter);
        host.Run("key Alpha0", "hover " + TestHost.At(trade), "click RemoveObjectButton");
        Assert.Null(trade.HexTileRef.MapObject);
        Assert.DoesNotContain(World.Connections, c => c.ConnectionState == ConnectionState.Visible);
        Assert.DoesNotContain(city.Connections, c => c.ConnectionState == ConnectionState.Visible);
        host.RunUntil(() => Ui.TradeButton.Counter == tradeCounter + 1 && Ui.ConnectionButton.Counter == connectionCounter + 1, 10f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PathfinderFindsTheShortestRoadAroundMountainsAndAcrossWaterOnlyWhereABridgeFits()
    {
        using var host = TestHost.InLevel();
        List<GrassHexTile> Path(int q1, int r1, int q2, int r2) => Pathfinder.FindPath((GrassHexTile)GameHost.FindTile(q1, r1), (GrassHexTile)GameHost.FindTile(q2, r2));

        // Open grass (a row of four free grass tiles, rows 3 or 5): the straight road.
        var row = new[] { 3, 5 }.First(r => Enumerable.Range(6, 4).All(q => GameHost.FindTile(q, r).TileType == TileType.Grass && GameHost.FindTile(q, r).MapObject == null));
        Assert.Equal(Enumerable.Range(6, 4).Select(q => GameHost.FindTile(q, row)), Path(6, row, 9, row));
        // Row 0 is closed by the mountain at 4/0 and the waterfall at 5/0: the road goes round through row 1, over the water
        // at 5/1 (west to north-east).
        Assert.Equal(new[] { GameHost.FindTile(3, 0), GameHost.FindTile(3, 1), GameHost.FindTile(4, 1), GameHost.FindTile(5, 1), GameHost.FindTile(6, 0) }, Path(3, 0, 6, 0));
        // A bridge leads from the west side of a water tile to its east side, one end straight west or east: from 4/1 to
        // 5/3 the two steps across the water at 5/2 (north-west to south-east) have no bridge, the road takes three on land.
        Assert.Equal(new[] { GameHost.FindTile(4, 1), GameHost.FindTile(4, 2), GameHost.FindTile(4, 3), GameHost.FindTile(5, 3) }, Path(4, 1, 5, 3));

        // No road onto a mountain, none from water (a bridge has two ends), none to a tile walled in by buildings.
        Assert.Null(Path(3, 0, 4, 0));
        Assert.Null(Path(5, 1, 6, 0));
        Assert.NotNull(Path(2, 2, 0, 0));
        host.Build<TradeMapObject>("Alpha2", GameHost.FindTile(1, 0));
        host.Build<TradeMapObject>("Alpha2", GameHost.FindTile(0, 1));
        Assert.Null(Path(2, 2, 0, 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ConnectionTypesAndMaxConnectionsDecideWhichRoadsABuildingTakesARefusedOneSpendsNothingAndTheNearestConnectedBuildingIsFound()
    {
        using var host = TestHost.InLevel();
        var city = City;
        Ui.TradeButton.Counter = 6;
        var trades = new List<TradeMapObject>();
        foreach (var tileType in new[] { TileType.Wood, TileType.Stone, TileType.Wheat, TileType.Cow, TileType.Grapes })
            trades.Add(host.Build<TradeMapObject>("Alpha2", TestHost.Nearest(city.HexTileRef, tileType)));
        var storage = host.Build<StorageMapObject>("Alpha4", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Storage));
        var industry = host.Build<IndustryMapObject>("Alpha3", TestHost.Nearest(city.HexTileRef, TileType.Grass, BuildType.Industry));

        // MapObjectConnectionType: which building types each one may connect to (both ends must agree).
        var probe = new GameObject("Probe").AddComponent<LineConnection>();
        bool MayConnect(StockMapObject origin, StockMapObject destination)
        {
            World.ActiveConnection = probe;
            probe.MapObject_Origin = origin;
            probe.MapObject_Destination = destination;
            var result = origin.CanConnect() && destination.CanConnect();
            World.ActiveConnection = null;
            return result;
        }
        Assert.True(MayConnect(trades[0], city));
        Assert.True(MayConnect(trades[0], storage));
        Assert.True(MayConnect(trades[0], industry));
        Assert.True(MayConnect(storage, city));
        Assert.True(MayConnect(industry, city));
        Assert.False(MayConnect(trades[0], trades[1]));

        // No road leads onto a mountain: the drag ends there and nothing is built.
        var screen = host.Run("key Alpha1", $"drag {TestHost.At(storage)} {TestHost.At(World.HexTiles.First(t => t.TileType == TileType.Mountain))}", "show");
        Assert.DoesNotContain("Invalid road", screen);
        Assert.Empty(RoadTiles());
        Assert.Null(World.ActiveConnection);

        // A city takes four roads at most (MaxConnections), a trade building one. A refused road spends nothing.
        foreach (var trade in trades.Take(4))
            host.Connect(trade, city);
        Assert.Equal(4, city.Connections.Count);
        Assert.False(MayConnect(trades[0], storage));
        Assert.False(MayConnect(trades[4], city));
        var roads = RoadTiles().Count;
        screen = host.Connect(trades[4], city) + host.Run("show");
        Assert.Contains("Invalid road", screen);
        Assert.Contains("ConnectionButtonCounter: 2", screen);
        Assert.Equal(4, World.Connections.Count);
        Assert.Equal(roads, RoadTiles().Count);

        // GetConnectionToMapObject: the connected building of the asked types with the shortest road, only over roads in the asked state.
        var nearest = World.GetConnectionToMapObject<TradeMapObject>(city, BuildType.Trade);
        Assert.Equal(city.Connections.Min(c => c.Distance), World.GetConnection(city, nearest, ConnectionState.Visible).Distance);
        Assert.Null(World.GetConnectionToMapObject<StockMapObject>(city, BuildType.Storage | BuildType.Industry));
        Assert.Null(World.GetConnectionToMapObject<TradeMapObject>(city, BuildType.Trade, ConnectionState.Inactive));
        Assert.Same(city, World.GetConnectionToMapObject<StockMapObject>(trades[0], BuildType.City | BuildType.Trade));
        Assert.Empty(Engine.Exceptions);
    }
}

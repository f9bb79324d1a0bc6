// The map's prefabs: hex tiles, coasts, beach models, landscapes, bridges, trees, cities, villagers, particle systems
// and the UI prefabs a city instantiates when it is placed, each with the components and children their scripts look up.
using System;
using System.Collections.Generic;
using TMPro;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public partial class GameHost
{
    // Scene references to prefabs that PrefabController does not hold (set on GameScene's objects as an inspector would).
    private MapObjectConnectionsPopupScript connectionPopupPrefab;
    private GameObject landmarkPrefab;

    partial void BuildMapPrefabs(PrefabController prefabs)
    {
        prefabs.HexTilePrefab = GrassTilePrefab();
        prefabs.HexTileBeachPrefab = BeachTilePrefab();
        prefabs.HexTileWaterfallPrefab = WaterfallTilePrefab();
        prefabs.HexTileCoastsPrefab = CoastsPrefab();
        prefabs.BeachOneSidedModel = BeachModelPrefab("BeachOneSidedModel", BeachSideType.One);
        prefabs.BeachTwoSidedModel = BeachModelPrefab("BeachTwoSidedModel", BeachSideType.Two);
        prefabs.BeachThreeSidedModel = BeachModelPrefab("BeachThreeSidedModel", BeachSideType.Three);

        prefabs.HexTile_Forest = ForestPrefab();
        prefabs.HexTile_Stone = StonePrefab();
        prefabs.HexTile_Grapes = GrapesPrefab();
        prefabs.HexTile_Copper = LandscapePrefab("HexTile_Copper", 0);
        prefabs.HexTile_Iron = LandscapePrefab("HexTile_Iron", 0);
        prefabs.HexTile_Gold = LandscapePrefab("HexTile_Gold", 0);
        prefabs.HexTile_Mountain = LandscapePrefab("HexTile_Mountain", 0);
        prefabs.HexTile_MountainWithWaterfall = LandscapePrefab("HexTile_MountainWithWaterfall", 0);
        prefabs.HexTile_Cow = LandscapePrefab("HexTile_Cow", 0);
        prefabs.HexTile_Sheep = LandscapePrefab("HexTile_Sheep", 0);
        prefabs.HexTile_Wheat = LandscapePrefab("HexTile_Wheat", 3);
        prefabs.HexTile_Potatos = LandscapePrefab("HexTile_Potatos", 3);
        prefabs.HexTile_Sugar = LandscapePrefab("HexTile_Sugar", 3);
        prefabs.HexTile_Sunflowers = LandscapePrefab("HexTile_Sunflowers", 3);

        prefabs.HexTile_Bridge_NW_E = BridgePrefab("HexTile_Bridge_NW_E");
        prefabs.HexTile_Bridge_NW_SW_E = BridgePrefab("HexTile_Bridge_NW_SW_E");
        prefabs.HexTile_Bridge_SW_E = BridgePrefab("HexTile_Bridge_SW_E");
        prefabs.HexTile_Bridge_W_E = BridgePrefab("HexTile_Bridge_W_E");
        prefabs.HexTile_Bridge_W_NE = BridgePrefab("HexTile_Bridge_W_NE");
        prefabs.HexTile_Bridge_W_NE_E = BridgePrefab("HexTile_Bridge_W_NE_E");
        prefabs.HexTile_Bridge_W_NE_SE = BridgePrefab("HexTile_Bridge_W_NE_SE");
        prefabs.HexTile_Bridge_W_NE_SE_E = BridgePrefab("HexTile_Bridge_W_NE_SE_E");
        prefabs.HexTile_Bridge_W_NW_E = BridgePrefab("HexTile_Bridge_W_NW_E");
        prefabs.HexTile_Bridge_W_NW_SW_E = BridgePrefab("HexTile_Bridge_W_NW_SW_E");
        prefabs.HexTile_Bridge_W_SE = BridgePrefab("HexTile_Bridge_W_SE");
        prefabs.HexTile_Bridge_W_SE_E = BridgePrefab("HexTile_Bridge_W_SE_E");
        prefabs.HexTile_Bridge_W_SW_E = BridgePrefab("HexTile_Bridge_W_SW_E");

        prefabs.Tree1_Stump = TreePrefab("Tree1_Stump", false);
        prefabs.Tree1_Small = TreePrefab("Tree1_Small", true);
        prefabs.Tree1_Medium = TreePrefab("Tree1_Medium", true);
        prefabs.Tree1_Large = TreePrefab("Tree1_Large", true);
        prefabs.Tree2_Stump = TreePrefab("Tree2_Stump", false);
        prefabs.Tree2_Small = TreePrefab("Tree2_Small", true);
        prefabs.Tree2_Medium = TreePrefab("Tree2_Medium", true);
        prefabs.Tree2_Large = TreePrefab("Tree2_Large", true);

        prefabs.PlaceBuildingParticleSystem = ParticlePrefab("PlaceBuildingParticleSystem");
        prefabs.RemoveBuildingParticleSystem = ParticlePrefab("RemoveBuildingParticleSystem");
        prefabs.People_Villager_Prefab = VillagerPrefab();
        prefabs.City_Level1_Prefab = CityPrefab();
        prefabs.City_Level2_Science_Prefab = CityModelPrefab("City_Level2_Science");
        prefabs.City_Level2_Workers_Prefab = CityModelPrefab("City_Level2_Workers");
        prefabs.City_Level3_Science_Prefab = CityModelPrefab("City_Level3_Science");
        prefabs.City_Level3_Workers_Prefab = CityModelPrefab("City_Level3_Workers");
        landmarkPrefab = LandmarkPrefab();

        prefabs.UICityMapObjectRequestedResourcesPopup = RequestedResourcesPopupPrefab();
        prefabs.UIConnectedResourcesPrefab = ConnectedResourcesPopupPrefab();
        prefabs.UICityMapObjectConnectedSprite = ImagePrefab("UICityMapObjectConnectedSprite");
        prefabs.UICityMapObjectConnectedSprite.GetComponent<Image>().sprite = new Sprite { name = "UICityMapObjectConnectedSprite" };
        prefabs.UICityMapObjectConnectedSprite.AddComponent<UIMapObjectConnectedSprite>();
        prefabs.UIResourceSprite = ImagePrefab("UIResourceSprite");
        prefabs.UIResourceSprite.AddComponent<UIResourceSprite>().Image = prefabs.UIResourceSprite.GetComponent<Image>();
        prefabs.UIResourcePin = ImagePrefab("UIResourcePin");
        prefabs.UIResourcePin.AddComponent<ResourcePinScript>().ResourceIcon = prefabs.UIResourcePin.GetComponent<Image>();
        prefabs.UIMapObjectConnectionItem = ConnectionItemPrefab();
        connectionPopupPrefab = ConnectionPopupPrefab();
    }

    // A model child with a mesh (its bounds are what the colliders and the camera see) and as many materials as the scripts index.
    private static MeshRenderer MeshModel(string name, Transform parent, int materials, Vector3 size, string layer = null)
    {
        var model = new GameObject(name);
        model.transform.SetParent(parent, false);
        var mesh = new Mesh { name = name, bounds = new Bounds(new Vector3(0f, size.y / 2f, 0f), size) };
        model.AddComponent<MeshFilter>().sharedMesh = mesh;
        var renderer = model.AddComponent<MeshRenderer>();
        var list = new Material[materials];
        for (var i = 0; i < materials; i++)
            list[i] = new Material { name = name + "_" + i };
        renderer.sharedMaterials = list;
        if (layer != null)
        {
            model.layer = LayerMask.NameToLayer(layer);
            model.AddComponent<MeshCollider>().sharedMesh = mesh;
        }
        return renderer;
    }

    private static readonly Vector3 TileSize = new Vector3(HexTile.xHexTileOffset, 0.5f, 4f);

    private static GameObject Child(string name, Transform parent, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent, false);
        child.SetActive(active);
        return child;
    }

    // HexTile fields every tile kind shares: the landscape parent and the (debug) coordinate label, hidden.
    private static T TileBase<T>(GameObject root) where T : HexTile
    {
        var tile = root.AddComponent<T>();
        tile.NeighborHexTiles = new List<HexTile>();
        tile.LandscapeGameObject = Child("Landscape", root.transform);
        tile.CoordinateLabel = Child("CoordinateLabel", root.transform, false).AddComponent<TextMeshPro>();
        return tile;
    }

    // Grass and every landscape tile (GrassHexTile reads materials 1-14: the tile and its road segments).
    private static GameObject GrassTilePrefab()
    {
        var root = Engine.CreatePrefab("HexTile");
        var tile = TileBase<GrassHexTile>(root);
        tile.HexTileMeshRenderer = MeshModel("Model", root.transform, 15, TileSize, "Tile");
        // Every grass tile's model has its coast pieces: a road beside water shows or hides them (GrassHexTile.UpdateWaterCoastsForBridges).
        UnityEngine.Object.Instantiate(CoastsPrefab(), root.transform.position, Quaternion.identity, root.transform);
        return root;
    }

    private static GameObject WaterfallTilePrefab()
    {
        var root = Engine.CreatePrefab("HexTileWaterfall");
        var tile = TileBase<WaterfallHexTile>(root);
        tile.HexTileMeshRenderer = MeshModel("Model", root.transform, 2, TileSize, "Tile");
        return root;
    }

    // The beach's mesh comes from the beach model chosen at Init.
    private static GameObject BeachTilePrefab()
    {
        var root = Engine.CreatePrefab("HexTileBeach");
        var tile = TileBase<BeachHexTile>(root);
        tile.Model = Child("Model", root.transform);
        return root;
    }

    private static GameObject BeachModelPrefab(string name, BeachSideType sideType)
    {
        var root = Engine.CreatePrefab(name);
        var model = root.AddComponent<BeachHexTileModel>();
        model.BeachSideType = sideType;
        model.Mesh = MeshModel("Mesh", root.transform, 3, TileSize, "Tile");
        return root;
    }

    // One coast piece a side, named as HexTile looks them up ("Coast." + direction), hidden until LoadingController shows them.
    private static GameObject CoastsPrefab()
    {
        var root = Engine.CreatePrefab("HexTileCoasts");
        var coasts = new List<GameObject>();
        foreach (var direction in new[] { HexTileDirection.NW, HexTileDirection.NE, HexTileDirection.E, HexTileDirection.SE, HexTileDirection.SW, HexTileDirection.W })
        {
            var coast = MeshModel("Coast." + direction, root.transform, 1, new Vector3(1.7f, 0.2f, 1f)).gameObject;
            coast.SetActive(false);
            coasts.Add(coast);
        }
        root.AddComponent<CoastScript>().CoastObjects = coasts.ToArray();
        return root;
    }

    private static T Landscape<T>(GameObject root, int stages) where T : LandscapeMapObject
    {
        var landscape = root.AddComponent<T>();
        landscape.ParticleSystems = new ParticleSystem[0];
        landscape.ConnectionTypes = new List<MapObjectConnectionType>();
        var progress = new GameObject[stages];
        for (var i = 0; i < stages; i++)
        {
            progress[i] = MeshModel("Stage" + i, root.transform, 1, new Vector3(2.5f, 0.3f + i * 0.3f, 2.5f)).gameObject;
            progress[i].SetActive(i == 0);
        }
        landscape.ProgressObjects = progress;
        return landscape;
    }

    private static GameObject LandscapePrefab(string name, int stages)
    {
        var root = Engine.CreatePrefab(name);
        Landscape<LandscapeMapObject>(root, stages);
        if (stages == 0)
            MeshModel("Model", root.transform, 1, new Vector3(2.5f, 1f, 2.5f));
        return root;
    }

    private static GameObject BridgePrefab(string name)
    {
        var root = Engine.CreatePrefab(name);
        Landscape<BridgeLandscapeScript>(root, 0);
        MeshModel("Model", root.transform, 1, new Vector3(3f, 0.3f, 3f));
        return root;
    }

    // A forest: tree spots (TreeScript), one for each tree of the script's own amounts (9 small, 7 medium, 7 large),
    // around the house (clear of its door); they grow their tree models (PrefabController.Tree*) when the forest starts.
    private static GameObject ForestPrefab()
    {
        var root = Engine.CreatePrefab("HexTile_Forest");
        var forest = Landscape<ForestLandscapeScript>(root, 0);
        forest.Trees = new List<TreeScript>();
        for (var i = 0; i < 23; i++)
        {
            var angle = i * 2.4f;
            var radius = (float)Math.Sqrt(1.21f + i * 0.06f);
            var spot = Child("Tree" + i, root.transform);
            spot.transform.localPosition = new Vector3((float)Math.Cos(angle) * radius, 0f, (float)Math.Sin(angle) * radius);
            var tree = spot.AddComponent<TreeScript>();
            tree.WoodCuttingSound = spot.AddComponent<AudioSource>();
            tree.WoodFallingSound = spot.AddComponent<AudioSource>();
            forest.Trees.Add(tree);
        }
        return root;
    }

    // A tree model: its collider on the "Trees" layer on the root (the woodcutter looks up the TreeScript above it).
    private static GameObject TreePrefab(string name, bool growing)
    {
        var root = Engine.CreatePrefab(name);
        root.layer = LayerMask.NameToLayer("Trees");
        root.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1f, 0.5f);
        MeshModel("Model", root.transform, 1, new Vector3(0.5f, 1f, 0.5f));
        if (growing)
        {
            root.AddComponent<Animator>();
            root.AddComponent<TreeSoundHandler>();
        }
        return root;
    }

    private static GameObject StonePrefab()
    {
        var root = Engine.CreatePrefab("HexTile_Stone");
        var stone = Landscape<StoneLandscapeScript>(root, 0);
        MeshModel("Model", root.transform, 1, new Vector3(2.5f, 0.8f, 2.5f));
        stone.StoneParticles = Child("StoneParticles", root.transform).AddComponent<ParticleSystem>();
        stone.StoneMiningSound = root.AddComponent<AudioSource>();
        stone.StoneSpots = new List<GameObject>();
        for (var i = 0; i < 3; i++)
            stone.StoneSpots.Add(Child("StoneSpot" + i, root.transform));
        return root;
    }

    // Grapes: three growth stages; the sprinkler (particles and its AudioSource) runs at the last.
    private static GameObject GrapesPrefab()
    {
        var root = Engine.CreatePrefab("HexTile_Grapes");
        var grapes = Landscape<GrapesLandscapeScript>(root, 3);
        grapes.WaterSprinklerGameObject = Child("WaterSprinkler", root.transform).AddComponent<ParticleSystem>();
        root.AddComponent<AudioSource>();
        return root;
    }

    private static ParticleSystem ParticlePrefab(string name)
    {
        var particles = Engine.CreatePrefab(name).AddComponent<ParticleSystem>();
        var main = particles.main;
        main.duration = 1f;
        return particles;
    }

    private static GameObject VillagerPrefab()
    {
        var root = Engine.CreatePrefab("People_Villager");
        var villager = root.AddComponent<PeopleVillagerScript>();
        villager.NavAgent = root.AddComponent<NavMeshAgent>();
        villager.NavAgent.speed = 0.5f;
        villager.Waypoints = new GameObject[0];
        Child("Model", root.transform).AddComponent<Animator>();
        villager.Head = MeshModel("Head", root.transform, 1, new Vector3(0.1f, 0.1f, 0.1f));
        villager.Torso = MeshModel("Torso", root.transform, 1, new Vector3(0.1f, 0.2f, 0.1f));
        villager.Feet = MeshModel("Feet", root.transform, 1, new Vector3(0.1f, 0.1f, 0.1f));
        return root;
    }

    // What every building on the map carries: Model (with a renderer), popup/icon placeholders, the villagers' walking area.
    private static void MapObjectParts(MapObject mapObject, BuildType buildType)
    {
        var root = mapObject.transform;
        mapObject.BuildType = buildType;
        mapObject.ParticleSystems = new ParticleSystem[0];
        mapObject.ConnectionTypes = new List<MapObjectConnectionType>();
        mapObject.Model = Child("Model", root);
        MeshModel("Building", mapObject.Model.transform, 1, new Vector3(2f, 1.5f, 2f));
        mapObject.PopupPlaceholder = Child("PopupPlaceholder", root);
        mapObject.PopupPlaceholder.transform.localPosition = new Vector3(0f, 2f, 0f);
        mapObject.IconPlaceholder = Child("IconPlaceholder", root);
        mapObject.IconPlaceholder.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        mapObject.WaypointCollider = Child("WaypointCollider", root);
        mapObject.WaypointCollider.AddComponent<SphereCollider>().radius = 1.2f;
    }

    private static GameObject CityPrefab()
    {
        var root = Engine.CreatePrefab("City_Level1");
        var city = root.AddComponent<CityMapObject>();
        MapObjectParts(city, BuildType.City);
        city.NewPeopleParticles = new[] { Child("NewPeopleParticles", root.transform).AddComponent<ParticleSystem>() };
        city.CityUpgrades = new List<CityUpgradeItem>();
        city.RequestedResources = new List<RequestedResourceItem>();
        return root;
    }

    // The models UpgradeCity puts under a city's Model: the building, its particles and a flag on the "Flags" layer.
    private static GameObject CityModelPrefab(string name)
    {
        var root = Engine.CreatePrefab(name);
        MeshModel("Building", root.transform, 1, new Vector3(2.2f, 2f, 2.2f));
        Child("Particles", root.transform).AddComponent<ParticleSystem>();
        var flag = Child("Flag", root.transform);
        flag.layer = LayerMask.NameToLayer("Flags");
        flag.AddComponent<SkinnedMeshRenderer>();
        return root;
    }

    // A landmark of a special city (WorldController.PlaceSpecialCity sets its LandmarkType and name).
    private static GameObject LandmarkPrefab()
    {
        var root = Engine.CreatePrefab("Landmark");
        MapObjectParts(root.AddComponent<LandmarkMapObject>(), BuildType.Landmark);
        return root;
    }

    private static GameObject ImagePrefab(string name)
    {
        var root = Prefab(name);
        root.AddComponent<Image>();
        return root;
    }

    // The request popup over a city: background image, the warning progress bar (hidden) and the requested resources row.
    private static GameObject RequestedResourcesPopupPrefab()
    {
        var root = ImagePrefab("UICityMapObjectRequestedResourcesPopup");
        root.AddComponent<CanvasGroup>();
        var popup = root.AddComponent<CityMapObjectRequestedResourcesPopup>();
        popup.ProgressBar = Ui("ProgressBar", root.transform, false);
        popup.ProgressBarFill = Ui("ProgressBarFill", popup.ProgressBar.transform).AddComponent<Image>();
        popup.RequestedResourcesContainer = Ui("RequestedResourcesContainer", root.transform);
        popup.RequestedResourcesContainer.AddComponent<HorizontalLayoutGroup>();
        return root;
    }

    private static GameObject ConnectedResourcesPopupPrefab()
    {
        var root = Prefab("UIConnectedResourcesPopup");
        root.AddComponent<CanvasGroup>();
        root.AddComponent<HorizontalLayoutGroup>();
        root.AddComponent<ConnectedResourceTypesPopup>();
        return root;
    }

    private static GameObject ConnectionItemPrefab()
    {
        var root = ImagePrefab("UIMapObjectConnectionItem");
        var item = root.AddComponent<MapObjectConnectionItem>();
        item.CounterImage = Ui("Counter", root.transform).AddComponent<Image>();
        Label("CounterLabel", item.CounterImage.transform);
        return root;
    }

    // The connections popup every connectable building instantiates (PopupController.UIMapObjectConnectionPopup).
    private static MapObjectConnectionsPopupScript ConnectionPopupPrefab()
    {
        var root = Prefab("UIMapObjectConnectionPopup");
        root.AddComponent<CanvasGroup>();
        var popup = root.AddComponent<MapObjectConnectionsPopupScript>();
        popup.IconContainer = Ui("IconContainer", root.transform);
        popup.IconContainer.AddComponent<HorizontalLayoutGroup>();
        popup.AvailableConnectionsLabel = Label("AvailableConnectionsLabel", root.transform);
        return popup;
    }
}

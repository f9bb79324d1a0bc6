// PrefabController's building prefabs: trade buildings, industry, storage, port, their people and animals,
// and the UI prefabs a placed building instantiates; each with the children and components its scripts look up.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public partial class GameHost
{
    partial void BuildBuildingPrefabs(PrefabController prefabs)
    {
        prefabs.People_Farmer_Prefab = PeoplePrefab<PeopleScript>("People_Farmer").gameObject;
        prefabs.People_PotatoFarmer_Prefab = PeoplePrefab<PeopleScript>("People_PotatoFarmer").gameObject;
        prefabs.People_SugarCaneFarmer_Prefab = PeoplePrefab<PeopleScript>("People_SugarCaneFarmer").gameObject;
        prefabs.People_StoneMiner_Prefab = PeoplePrefab<PeopleScript>("People_StoneMiner").gameObject;
        var woodcutter = PeoplePrefab<PeopleWoodcutterScript>("People_Woodcutter");
        woodcutter.NavAgent.speed = 0.2f;
        prefabs.People_Woodcutter_Prefab = woodcutter.gameObject;
        var fisherman = PeoplePrefab<PeopleScript>("People_Fisherman");
        fisherman.FreeMovement = false;
        fisherman.ConnectedMapObjectNeeded = true;
        prefabs.People_Fisherman_Prefab = fisherman.gameObject;
        var winemaker = PeoplePrefab<PeopleWinemakerScript>("People_Winemaker");
        winemaker.Grapes = Child("Grapes", winemaker.transform, new Vector3(0f, 0.3f, 0f), false);
        prefabs.People_Winemaker_Prefab = winemaker.gameObject;
        prefabs.Animal_Cow = AnimalPrefab("Animal_Cow");
        prefabs.Animal_Sheep = AnimalPrefab("Animal_Sheep");

        prefabs.WoodPrefab = WoodcutterPrefab();
        prefabs.StoneMinePrefab = StoneMinePrefab();
        prefabs.CopperMinePrefab = MinePrefab("CopperMine");
        prefabs.IronMinePrefab = MinePrefab("IronMine");
        prefabs.GoldMinePrefab = MinePrefab("GoldMine");
        prefabs.PotatoFieldPrefab = FieldPrefab<PotatoMapObject>("PotatoField", true);
        prefabs.GrapePrefab = FieldPrefab<GrapesMapObject>("Grapes", false);
        prefabs.SugarcanePrefab = FieldPrefab<SugarCaneMapObject>("Sugarcane", false);
        prefabs.WheatPrefab = WindmillPrefab();
        prefabs.SheepFarmPrefab = FieldPrefab<SheepFarmMapObject>("SheepFarm", false);
        prefabs.CowFarmPrefab = FieldPrefab<CowFarmMapObject>("CowFarm", false);
        prefabs.FishermanHutPrefab = FishermanHutPrefab();

        prefabs.Industry_Level1_Prefab = IndustryPrefab();
        prefabs.Industry_Level2_Prefab = IndustryModel("Industry_Level2", 2);
        prefabs.Industry_Level3_Prefab = IndustryModel("Industry_Level3", 3);
        prefabs.StoragePrefab = StoragePrefab();
        prefabs.PortPrefab = PortPrefab();
        prefabs.ResourcePrefab = ResourcePrefab();

        prefabs.UIFadingLabelPrefab = FadingLabelPrefab();
        prefabs.UIResourceWithIndicator = ResourceWithIndicatorPrefab();
        prefabs.NewBuildingItemEffect = NewBuildingItemEffectPrefab();
    }

    // A 3D child: a plain Transform at a local position.
    private static GameObject Child(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        go.SetActive(active);
        return go;
    }

    // A blank mesh: the renderer the scripts look for (Model, heads, models of upgrades).
    private static MeshRenderer Mesh(string name, Transform parent, Vector3 localPosition)
    {
        var go = Child(name, parent, localPosition);
        go.AddComponent<MeshFilter>();
        return go.AddComponent<MeshRenderer>();
    }

    private static ParticleSystem Chimney(Transform parent)
    {
        var chimney = Child("ChimneySmoke", parent, new Vector3(0.4f, 1.5f, 0f)).AddComponent<ParticleSystem>();
        var main = chimney.main;
        main.loop = true;
        return chimney;
    }

    // Walking figures: NavMeshAgent (NavAgent), the Animator in the model, a head to colour.
    private static T Walker<T>(string name) where T : WalkAnimationScript
    {
        var root = Engine.CreatePrefab(name);
        var agent = root.AddComponent<NavMeshAgent>();
        agent.speed = 1f;
        var walker = root.AddComponent<T>();
        walker.NavAgent = agent;
        var model = Child("Model", root.transform, Vector3.zero);
        model.AddComponent<Animator>();
        Mesh("Body", model.transform, new Vector3(0f, 0.1f, 0f));
        return walker;
    }

    private static T PeoplePrefab<T>(string name) where T : WalkAnimationScript
    {
        var people = Walker<T>(name);
        var head = Mesh("Head", people.transform.GetChild(0), new Vector3(0f, 0.25f, 0f));
        if (people is PeopleScript peopleScript) peopleScript.Head = head;
        if (people is PeopleWoodcutterScript woodcutter) woodcutter.Head = head;
        return people;
    }

    private static GameObject AnimalPrefab(string name) => Walker<WalkAnimationScript>(name).gameObject;

    // What every building has: its MapObject script, Model with a renderer, icon and popup placeholders.
    private static T Building<T>(string name, BuildType buildType) where T : MapObject
    {
        var root = Engine.CreatePrefab(name);
        var mapObject = root.AddComponent<T>();
        mapObject.BuildType = buildType;
        mapObject.ParticleSystems = new ParticleSystem[0];
        mapObject.Model = Child("Model", root.transform, Vector3.zero);
        Mesh("Building", mapObject.Model.transform, Vector3.zero);
        mapObject.IconPlaceholder = Child("IconPlaceholder", root.transform, new Vector3(0f, 2f, 0f));
        mapObject.PopupPlaceholder = Child("PopupPlaceholder", root.transform, new Vector3(0f, 2.5f, 0f));
        return mapObject;
    }

    // The area the farmers and animals walk in.
    private static void WaypointArea(MapObject mapObject)
    {
        mapObject.WaypointCollider = Child("WaypointCollider", mapObject.transform, new Vector3(0f, 0f, 0.8f));
        mapObject.WaypointCollider.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.1f, 1.2f);
    }

    private static GameObject WoodcutterPrefab()
    {
        var woodcutter = Building<WoodcutterMapObject>("Woodcutter", BuildType.Trade);
        woodcutter.gameObject.AddComponent<BoxCollider>();
        woodcutter.HouseDoorSpot = Child("HouseDoorSpot", woodcutter.transform, new Vector3(0f, 0f, -0.6f));
        return woodcutter.gameObject;
    }

    private static GameObject StoneMinePrefab()
    {
        var stoneMine = Building<StoneMapObject>("StoneMine", BuildType.Trade);
        stoneMine.HouseDoorSpot = Child("HouseDoorSpot", stoneMine.transform, new Vector3(0f, 0f, -0.6f));
        return stoneMine.gameObject;
    }

    private static GameObject MinePrefab(string name)
    {
        var mine = Building<MineMapObject>(name, BuildType.Trade);
        mine.gameObject.AddComponent<AudioSource>().enabled = false;
        mine.Lore = Mesh("Lore", mine.Model.transform, Vector3.zero).gameObject;
        mine.LoreItem = Mesh("LoreItem", mine.Model.transform, Vector3.zero).gameObject;
        mine.LoreItem.SetActive(false);
        return mine.gameObject;
    }

    private static GameObject FieldPrefab<T>(string name, bool sound) where T : TradeMapObject
    {
        var field = Building<T>(name, BuildType.Trade);
        if (sound) field.gameObject.AddComponent<AudioSource>().enabled = false;
        WaypointArea(field);
        return field.gameObject;
    }

    private static GameObject WindmillPrefab()
    {
        var windmill = Building<WindmillMapObject>("Windmill", BuildType.Trade);
        windmill.gameObject.AddComponent<AudioSource>().loop = true;
        windmill.WindmillRotationAnimation = Mesh("Wings", windmill.Model.transform, new Vector3(0f, 1.5f, 0.3f)).gameObject.AddComponent<Animator>();
        WaypointArea(windmill);
        return windmill.gameObject;
    }

    private static GameObject FishermanHutPrefab()
    {
        var hut = Building<FishermanHutMapObject>("FishermanHut", BuildType.Trade);
        hut.FishingHutSpot = Child("FishingHutSpot", hut.transform, new Vector3(0f, 0f, -0.5f));
        hut.FishingRodSpot = Child("FishingRodSpot", hut.transform, new Vector3(0f, 0f, 1.5f));
        hut.FishingRod = Mesh("FishingRod", hut.FishingRodSpot.transform, Vector3.zero).gameObject;
        hut.FishingRod.SetActive(false);
        return hut.gameObject;
    }

    private static GameObject IndustryPrefab()
    {
        var industry = Building<IndustryMapObject>("Industry_Level1", BuildType.Industry);
        industry.gameObject.AddComponent<AudioSource>();
        industry.ParticleSystems = new[] { Chimney(industry.Model.transform.GetChild(0)) };
        return industry.gameObject;
    }

    // The model IndustryMapObject.UpgradeIndustry puts into its Model: a building with its chimneys.
    private static GameObject IndustryModel(string name, int chimneys)
    {
        var model = Engine.CreatePrefab(name);
        model.AddComponent<MeshFilter>();
        model.AddComponent<MeshRenderer>();
        for (var i = 0; i < chimneys; i++)
            Chimney(model.transform);
        return model;
    }

    private static GameObject StoragePrefab()
    {
        var storage = Building<StorageMapObject>("Storage", BuildType.Storage);
        storage.StorageModelItems = new List<GameObject>();
        for (var i = 0; i < StorageMapObject.StorageModels; i++)
            storage.StorageModelItems.Add(Mesh("StorageItem" + (i + 1), storage.Model.transform, new Vector3(i % 5 * 0.2f - 0.4f, 0.1f, i / 5 * 0.2f - 0.4f)).gameObject);
        return storage.gameObject;
    }

    private static GameObject PortPrefab()
    {
        var port = Building<PortMapObject>("Port", BuildType.Port);
        port.ShipArrivalSpot = Child("ShipArrivalSpot", port.transform, new Vector3(0f, 0f, 3f));
        var ship = Child("Ship", port.transform, new Vector3(0f, 0f, 3f), false);
        Mesh("ShipModel", ship.transform, Vector3.zero);
        port.Ship = ship.AddComponent<NavMeshAgent>();
        port.Ship.speed = 3f;
        return port.gameObject;
    }

    // A transported good: ResourceModelScript with its cart Model (wheels turning with the game speed).
    private static GameObject ResourcePrefab()
    {
        var root = Engine.CreatePrefab("Resource");
        var resource = root.AddComponent<ResourceModelScript>();
        resource.Model = Mesh("Cart", root.transform, Vector3.zero).gameObject;
        var wheels = resource.Model.AddComponent<WheelAnimationScript>();
        wheels.Wheels = new[] { Mesh("WheelLeft", resource.Model.transform, new Vector3(-0.15f, 0f, 0f)).gameObject, Mesh("WheelRight", resource.Model.transform, new Vector3(0.15f, 0f, 0f)).gameObject };
        return root;
    }

    private static GameObject FadingLabelPrefab()
    {
        var label = Prefab("UIFadingLabel");
        label.AddComponent<TextMeshProUGUI>();
        label.AddComponent<FadingLabel>();
        return label;
    }

    private static GameObject ResourceWithIndicatorPrefab()
    {
        var root = Prefab("UIResourceWithIndicator");
        var script = root.AddComponent<ResourceWithIndicatorScript>();
        script.Resource = Ui("Resource", root.transform).AddComponent<Image>();
        script.Indicator = Ui("Indicator", root.transform).AddComponent<Image>();
        script.CounterLabel = Label("CounterLabel", root.transform);
        return root;
    }

    // The building item flying to its action button; it adds its count to the counter on arrival.
    private static GameObject NewBuildingItemEffectPrefab()
    {
        var effect = Prefab("NewBuildingItemEffect");
        ((RectTransform)effect.transform).sizeDelta = new Vector2(60f, 60f);
        effect.AddComponent<Image>();
        effect.AddComponent<UINewBuildingItemEffectScript>();
        return effect;
    }
}

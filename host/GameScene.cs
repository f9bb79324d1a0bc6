// What LoadingScene and GameScene hold, as their inspectors would, and the `map` command that prints the loaded map.
using System;
using System.Collections.Generic;
using System.Linq;
using Doozy.Engine.UI;
using TMPro;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public partial class GameHost
{
    private void BuildLoadingScene()
    {
        var canvas = Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var loading = canvas.AddComponent<LoadingController>();
        loading.LoadingMapImage = Ui("LoadingMapImage", canvas.transform).AddComponent<VideoPlayer>();
        loading.Progress = Ui("Progress", canvas.transform).AddComponent<Slider>();
    }

    // The order of the components is the scripts' execution order: the controllers that set their Instance in Start
    // come first, then WorldController (its Start loads the level), then the UI that reads the loaded level.
    private void BuildGameScene()
    {
        BuildCamera();
        var canvas = Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = canvas.AddComponent<UIController>();
        ui.Canvas = canvas.GetComponent<Canvas>();
        ui.ControlMode = ControlMode.Mouse;
        var popups = Ui("Popups", canvas.transform).AddComponent<PopupController>();
        new GameObject("LoadingController").AddComponent<LoadingController>();
        Ui("NotificationManager", canvas.transform).AddComponent<NotificationManager>();
        new GameObject("TutorialController").AddComponent<TutorialController>();
        new GameObject("InputController").AddComponent<InputController>();
        BuildWorld();
        BuildUi(ui, canvas.transform);
        BuildPopups(popups);
    }

    // The main camera above the map's centre (the levels share one map) at the zoom's start distance, looking straight down.
    private static void BuildCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().UnitsPerPixel = 0.025f;
        camera.AddComponent<CameraControl>();
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        camera.transform.position = new Vector3(19.895f, 20f, -12f);
    }

    private void BuildWorld()
    {
        var worldObject = new GameObject("World");
        var world = worldObject.AddComponent<WorldController>();
        world.TilesContainer = Child("TilesContainer", worldObject.transform);
        world.ResourcesContainer = Child("ResourcesContainer", worldObject.transform);
        world.TilesNavMesh = Child("TilesNavMesh", worldObject.transform).AddComponent<NavMeshSurface>();
        world.HexTileSelection = Child("HexTileSelection", worldObject.transform, false);
        world.LandmarkPrefab = landmarkPrefab;
        world.RainParticleSystem = Weather("Rain", worldObject.transform);
        world.SnowParticleSystem = Weather("Snow", worldObject.transform);
    }

    private static ParticleSystem Weather(string name, Transform parent)
    {
        var weather = Child(name, parent);
        weather.transform.localPosition = new Vector3(0f, 20f, 0f);
        weather.AddComponent<AudioSource>();
        var particles = weather.AddComponent<ParticleSystem>();
        var main = particles.main;
        main.loop = true;
        return particles;
    }

    private void BuildUi(UIController ui, Transform canvas)
    {
        ui.UIInformationContainer = Ui("UIInformationContainer", canvas);
        ui.UIInformationTopAreaContainer = Ui("UIInformationTopAreaContainer", ui.UIInformationContainer.transform);
        ui.UIInformationBottomAreaContainer = Ui("UIInformationBottomAreaContainer", ui.UIInformationContainer.transform);
        ui.TogglePanels = Ui("TogglePanels", canvas);
        ui.BuildingUIContainer = Ui("BuildingUIContainer", canvas);
        ui.BuildingUIPopupContainer = Ui("BuildingUIPopupContainer", canvas);
        ui.HexTileUIContainer = Ui("HexTileUIContainer", canvas);
        ui.MapObjectConnectionsPanel = Ui("MapObjectConnectionsPanel", canvas);
        ui.ResourceAmountUIContainer = Ui("ResourceAmountUIContainer", canvas);
        ui.DraggingPanel = Ui("DraggingPanel", canvas);
        ui.NotificationContainer = Ui("NotificationContainer", canvas);
        ui.NotificationContainer.AddComponent<VerticalLayoutGroup>();
        ui.ConnectionsContainer = new GameObject("ConnectionsContainer");
        ui.PausePanel = Ui("PausePanel", canvas, false);
        ui.CheatLabel = Label("CheatLabel", canvas);
        ui.CheatLabel.gameObject.SetActive(false);
        ui.PostProcessingLabel = Label("PostProcessingLabel", canvas);
        ui.PostProcessingLabel.gameObject.SetActive(false);

        BuildInformationArea(ui, ui.UIInformationTopAreaContainer.transform);
        BuildActionButtons(ui, ui.UIInformationBottomAreaContainer.transform);
        BuildDeleteButtons(ui, canvas);
        BuildMonthEndAndUpgradeContainers(ui, canvas);
        BuildToolTips(ui, canvas);
        BuildLevelPanels(ui);
        ui.HelpContainer = HelpPopup(canvas, ui.TogglePanels.transform);
        KnowledgeToolTip(ui);
        ui.ResourceCombinationsContainer = Ui("ResourceCombinationsContainer", canvas, false);
        ui.ResourceCombinationsContainer.AddComponent<ResourceCombinationPopupScript>().ResourceContainer = Ui("ResourceContainer", ui.ResourceCombinationsContainer.transform);
        DoozyButton("ResourceCombinationsCloseButton", ui.ResourceCombinationsContainer.transform, ui.ResourceCombinationsContainer.GetComponent<ResourceCombinationPopupScript>().ClosePopup);
    }

    // The top bar: goal, people, knowledge, level time, the requested resources, the season panel and the speed.
    private static void BuildInformationArea(UIController ui, Transform top)
    {
        ui.LevelGoalLabel = Label("LevelGoalLabel", top);
        ui.PeopleLabel = Label("PeopleLabel", top);
        ui.KnowledgePanel = Ui("KnowledgePanel", top);
        ui.KnowledgeLabel = Label("KnowledgeLabel", ui.KnowledgePanel.transform);
        ui.LevelTimeLevel = Label("LevelTimeLabel", top);

        // The global requested resources: two rows of slots (level 1 resources first, the higher ones second).
        ui.RequestedResourcesValue = Ui("RequestedResourcesValue", top);
        ui.RequestedResourcesFirstRow = GlobalRequestedResourcesRow("RequestedResourcesFirstRow", ui.RequestedResourcesValue.transform, 1);
        ui.RequestedResourcesSecondRow = GlobalRequestedResourcesRow("RequestedResourcesSecondRow", ui.RequestedResourcesValue.transform, 5);
        ui.RequestedResourcesProgressBar = Ui("RequestedResourcesProgressBar", top).AddComponent<Image>();
        ui.RequestedResourcesPreview = Ui("RequestedResourcesPreview", top).AddComponent<Image>();

        var speed = Ui("SpeedPanel", top);
        ui.SpeedLabel = Label("SpeedLabel", speed.transform);
        ui.SpeedImage = Ui("SpeedImage", speed.transform).AddComponent<Image>();
        ui.PauseImage = Ui("PauseImage", speed.transform, false).AddComponent<Image>();

        var season = Ui("SeasonPanel", top);
        var panel = season.AddComponent<UISeasonPanel>();
        panel.MonthContainer = Ui("MonthContainer", season.transform);
        panel.MonthLabel = Label("MonthLabel", panel.MonthContainer.transform);
        panel.SeasonContainerPC = Ui("SeasonContainerPC", season.transform);
        panel.SeasonText = Label("SeasonText", panel.SeasonContainerPC.transform);
        panel.SpringSprite = Ui("SpringSprite", panel.SeasonContainerPC.transform);
        panel.SummerSprite = Ui("SummerSprite", panel.SeasonContainerPC.transform);
        panel.AutumnSprite = Ui("AutumnSprite", panel.SeasonContainerPC.transform);
        panel.WinterSprite = Ui("WinterSprite", panel.SeasonContainerPC.transform);
        foreach (var (sprite, seasonType) in new[] { (panel.SpringSprite, Season.Spring), (panel.SummerSprite, Season.Summer), (panel.AutumnSprite, Season.Autumn), (panel.WinterSprite, Season.Winter) })
        {
            sprite.AddComponent<Image>();
            var seasonSprite = sprite.AddComponent<SeasonSpriteScript>();
            seasonSprite.Season = seasonType;
            seasonSprite.WarningIcon = Ui(seasonType + "WarningIcon", sprite.transform, false);
            seasonSprite.ToolTipPlaceholder = Ui(seasonType + "ToolTipPlaceholder", sprite.transform);
        }
        panel.SeasonContainerMobile = Ui("SeasonContainerMobile", season.transform, false);
        panel.MobileSprite = Ui("MobileSprite", panel.SeasonContainerMobile.transform);
        panel.MobileSprite.AddComponent<Image>();
        panel.MobileProgressBar = Ui("MobileProgressBar", panel.SeasonContainerMobile.transform).AddComponent<Image>();
        ui.SeasonContainer = panel;
    }

    private static GameObject GlobalRequestedResourcesRow(string name, Transform parent, int first)
    {
        var row = Ui(name, parent);
        row.AddComponent<HorizontalLayoutGroup>();
        for (var n = first; n < first + 4; n++)
        {
            var slot = Ui("GlobalRequestedResource" + n, row.transform, false);
            var resource = slot.AddComponent<UIGlobalRequestedResource>();
            resource.ResourceIcon = slot.AddComponent<Image>();
            resource.PossibilityLabel = Label("GlobalRequestedResource" + n + "Possibility", slot.transform);
        }
        return row;
    }

    // The five action buttons and the remove button, each click wired as its inspector: WorldController.SetBuildMode
    // with the button's BuildType name (as the number keys do; SetBuildMode selects the button through its OnClick).
    private void BuildActionButtons(UIController ui, Transform bottom)
    {
        var container = Ui("BuildingButtonContainer", bottom);
        container.AddComponent<HorizontalLayoutGroup>();
        ui.BuildingButtonContainer = container;
        ui.ConnectionButton = ActionButton("ConnectionButton", BuildType.Connection, container.transform);
        ui.TradeButton = ActionButton("TradeButton", BuildType.Trade, container.transform);
        ui.IndustryButton = ActionButton("IndustryButton", BuildType.Industry, container.transform);
        ui.StorageButton = ActionButton("StorageButton", BuildType.Storage, container.transform);
        ui.PortButton = ActionButton("PortButton", BuildType.Port, container.transform);

        var remove = Button("RemoveButton", container.transform, null);
        remove.gameObject.AddComponent<LocalizedText>().Key = "Building_" + BuildType.Remove;
        remove.gameObject.AddComponent<UIComponent>();
        var script = Placeholders(remove.gameObject.AddComponent<UIActionRemoveScript>());
        script.BuildType = BuildType.Remove;
        script.Background = Ui("Background", remove.transform).AddComponent<Image>();
        script.Border = Ui("Border", remove.transform).AddComponent<Image>();
        script.IconGameObject = Ui("RemoveButtonIcon", remove.transform).AddComponent<Image>();
        script.ToolTipPlaceholder = Ui("ToolTipPlaceholder", remove.transform);
        script.FadeInAnimator = remove.gameObject.AddComponent<Animator>();
        remove.onClick.AddPersistentListener(() => WorldController.Instance.SetBuildMode(BuildType.Remove.ToString()));
        ui.RemoveButton = script;
    }

    private UIActionButtonScript ActionButton(string name, BuildType buildType, Transform parent)
    {
        var button = Button(name, parent, null);
        button.gameObject.AddComponent<LocalizedText>().Key = "Building_" + buildType;
        button.gameObject.AddComponent<UIComponent>();
        var script = Placeholders(button.gameObject.AddComponent<UIActionButtonScript>());
        script.BuildType = buildType;
        script.Background = Ui("Background", button.transform).AddComponent<Image>();
        script.Border = Ui("Border", button.transform).AddComponent<Image>();
        script.IconGameObject = Ui(name + "Icon", button.transform).AddComponent<Image>();
        script.CounterObject = Ui("Counter", button.transform);
        script.CounterText = Label(name + "Counter", script.CounterObject.transform);
        script.ToolTipPlaceholder = Ui("ToolTipPlaceholder", button.transform);
        script.FadeInAnimator = button.gameObject.AddComponent<Animator>();
        button.onClick.AddPersistentListener(() => WorldController.Instance.SetBuildMode(buildType.ToString()));
        return script;
    }

    // Shown in remove mode over a road or a removable building.
    private static void BuildDeleteButtons(UIController ui, Transform canvas)
    {
        var container = Ui("UIDeleteButtonContainer", canvas, false);
        var script = container.AddComponent<UIDeleteButtonContainerScript>();
        container.AddComponent<UIComponent>();
        UIDeleteButtonScript DeleteButton(string name, UnityEngine.Events.UnityAction onClick)
        {
            var button = Button(name, container.transform, onClick).gameObject.AddComponent<UIDeleteButtonScript>();
            button.TypeImage = Ui(name + "TypeImage", button.transform);
            button.TypeImage.AddComponent<Image>();
            button.TypeLabel = Label(name + "TypeLabel", button.transform);
            return button;
        }
        script.RemoveConnectionsButton = DeleteButton("RemoveConnectionsButton", script.RemoveConnections);
        script.RemoveObjectButton = DeleteButton("RemoveObjectButton", script.RemoveObject);
        ui.UIDeleteButtonContainer = script;
    }

    // The month-end choice of new building items and the city upgrade cards (hidden until their moment).
    private static void BuildMonthEndAndUpgradeContainers(UIController ui, Transform canvas)
    {
        ui.NewBuildingItemsContainer = Ui("NewBuildingItemsContainer", canvas, false);
        ui.NewBuildingItemsContainer.AddComponent<CanvasGroup>();
        ui.NewBuildingItemsContainer.AddComponent<UIComponent>();
        ui.NewBuildingItemsMessage = Label("NewBuildingItemsMessage", ui.NewBuildingItemsContainer.transform);
        ui.NewBuildingItemsContainerItems = Ui("NewBuildingItemsContainerItems", ui.NewBuildingItemsContainer.transform);
        ui.NewBuildingItemsContainerItems.AddComponent<HorizontalLayoutGroup>();
        for (var n = 1; n <= 4; n++)
        {
            var slot = Ui("NewBuildingItem" + n, ui.NewBuildingItemsContainerItems.transform, false);
            var item = slot.AddComponent<UINewBuildingItemScript>();
            item.Icon = Ui("NewBuildingItem" + n + "Icon", slot.transform).AddComponent<Image>();
            item.CounterText = Label("NewBuildingItem" + n + "Counter", slot.transform);
            item.BuildingLabel = Label("NewBuildingItem" + n + "Label", slot.transform);
            slot.AddComponent<Button>().onClick.AddPersistentListener(item.OnButtonClick);
        }

        ui.UpgradeCardContainer = Ui("UpgradeCardContainer", canvas, false);
        ui.UpgradeCardContainer.AddComponent<UIComponent>();
        ui.UpgradeCardContainerItems = Ui("UpgradeCardContainerItems", ui.UpgradeCardContainer.transform);
        ui.UpgradeCardContainerItems.AddComponent<HorizontalLayoutGroup>();
    }

    private static void BuildToolTips(UIController ui, Transform canvas)
    {
        ui.UIBuildToolTip = Ui("UIBuildToolTip", canvas, false);
        ui.UIBuildToolTip.AddComponent<CanvasGroup>().alpha = 0f;
        var buildToolTip = ui.UIBuildToolTip.AddComponent<BuildToolTipScript>();
        buildToolTip.BuildingLabel = Label("BuildingLabel", ui.UIBuildToolTip.transform);
        buildToolTip.BuildingDescriptionLabel = Label("BuildingDescriptionLabel", ui.UIBuildToolTip.transform);
        buildToolTip.BuildingDescriptionNoteContainer = Ui("BuildingDescriptionNoteContainer", ui.UIBuildToolTip.transform);
        buildToolTip.BuildingDescriptionNoteLabel = Label("BuildingDescriptionNoteLabel", buildToolTip.BuildingDescriptionNoteContainer.transform);

        ui.UISeasonToolTip = Ui("UISeasonToolTip", canvas, false);
        ui.UISeasonToolTip.AddComponent<VerticalLayoutGroup>();
    }

    // The success and game-over panels are prefabs the level end instantiates into the canvas.
    private GameObject successPanelPrefab;
    private GameObject gameOverPanelPrefab;

    private void BuildLevelPanels(UIController ui)
    {
        if (successPanelPrefab == null)
        {
            Engine.BuildingPrefabs = true;
            successPanelPrefab = LevelPanelPrefab("SuccessPanel", true);
            gameOverPanelPrefab = LevelPanelPrefab("GameOverPanel", false);
            Engine.BuildingPrefabs = false;
        }
        ui.SuccessPanel = successPanelPrefab;
        ui.GameOverPanel = gameOverPanelPrefab;
    }

    private static GameObject LevelPanelPrefab(string name, bool success)
    {
        var panel = Prefab(name);
        panel.AddComponent<UIComponent>();
        var popup = panel.AddComponent<LevelPopup>();
        popup.Message = Label(name + "Message", panel.transform, success ? "Level completed!" : "Level lost: a city waited too long for its resources.");
        var button = Button(name + "Button", panel.transform, null);
        Label(name + "ButtonLabel", button.transform, "Back to levels");
        if (success)
            button.onClick.AddPersistentListener(popup.UnlockNextLevel);
        button.onClick.AddPersistentListener(popup.ReturnToLevelScene);
        return panel;
    }

    // PopupController's popups, hidden, each with the children its script uses.
    private void BuildPopups(PopupController popups)
    {
        var root = popups.transform;
        popups.UIMapObjectConnectionPopup = connectionPopupPrefab;
        popups.CityMapObjectPopupScript = CityPopup(root);
        popups.LandmarkMapObjectPopupScript = LandmarkPopup(root);
        popups.StorageMapObjectPopupScript = StoragePopup(root);
        popups.TradeMapObjectPopupScript = TradePopup(root);
        popups.IndustryMapObjectPopupScript = IndustryPopup(root);
        popups.PortMapObjectPopupScript = PortPopup(root);

        popups.TutorialPopup = TutorialPopup(root);
        popups.OptionsMenuPopup = OptionsMenuPopup(root);
        AlphaAdvicePopup(root);
    }

    private static T MapObjectPopup<T>(string name, Transform parent) where T : MapObjectPopup
    {
        var popup = Ui(name, parent, false);
        popup.AddComponent<UIComponent>();
        var script = popup.AddComponent<T>();
        script.CanvasGroup = popup.AddComponent<CanvasGroup>();
        return script;
    }

    // A resource slot of a popup (UIStockResource) with the children it switches.
    public static UIStockResource StockResourceSlot(string name, Transform parent)
    {
        var slot = Ui(name, parent);
        var script = slot.AddComponent<UIStockResource>();
        script.ResourceContainer = slot.AddComponent<Image>();
        script.ResourceIcon = Ui(name + "Icon", slot.transform);
        script.ResourceIcon.AddComponent<Image>();
        script.ResourceCounter = Ui("ResourceCounter", slot.transform);
        script.ResourceCounter.AddComponent<Image>();
        Label(name + "Counter", script.ResourceCounter.transform);
        script.ResourceStorageIndicator = Ui("ResourceStorageIndicator", slot.transform, false);
        script.PointsCostsScript = Ui("PointsCosts", slot.transform, false).AddComponent<PointsCostsScript>();
        script.PointsCostsScript.CostsLabel = Label(name + "Costs", script.PointsCostsScript.transform);
        return script;
    }

    private static List<UIStockResource> StockResourceSlots(string name, Transform parent, int count)
    {
        var container = Ui(name, parent);
        container.AddComponent<HorizontalLayoutGroup>();
        return Enumerable.Range(1, count).Select(i => StockResourceSlot(name + i, container.transform)).ToList();
    }

    // The stock and the resource to transport by hand (dragged from TransportResource).
    private static TransportComponentScript TransportComponent(Transform popup, string prefix)
    {
        var transport = Ui(prefix + "TransportComponent", popup).AddComponent<TransportComponentScript>();
        transport.Popup = popup.gameObject;
        transport.StockResources = StockResourceSlots(prefix + "Stock", transport.transform, 5).ToArray();
        transport.TransportResource = StockResourceSlot(prefix + "TransportResource", transport.transform);
        return transport;
    }

    // Tabs: a button (Image, Button, UITabButton with its icon) and its container, each under the UITabControl.
    private static UITabControl TabControl(Transform popup, string prefix, params string[] tabs)
    {
        var control = Ui(prefix + "TabControl", popup).AddComponent<UITabControl>();
        control.HeaderText = Label(prefix + "TabHeader", control.transform);
        var buttons = Ui(prefix + "TabButtons", control.transform);
        foreach (var tab in tabs)
        {
            var button = Ui(prefix + tab + "Tab", buttons.transform);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            var tabButton = button.AddComponent<UITabButton>();
            tabButton.LocalizationKey = string.Empty;
            tabButton.Icon = Ui("Icon", button.transform).AddComponent<Image>();
            var container = Ui(prefix + tab + "Container", control.transform, tab == tabs[0]).AddComponent<UITabContainer>();
            control.Items.Add(new UITabItem { Button = tabButton, Container = container });
        }
        return control;
    }

    private static CityMapObjectPopupScript CityPopup(Transform parent)
    {
        var popup = MapObjectPopup<CityMapObjectPopupScript>("CityPopup", parent);
        var root = popup.transform;
        popup.CityNameLabel = Label("CityNameLabel", root);
        popup.CityNameTextBox = Ui("CityNameTextBox", root, false).AddComponent<TMP_InputField>();
        popup.CityNameEditButton = Button("CityNameEditButton", root, popup.StartEditMode);
        popup.CityNameConfirmButton = Button("CityNameConfirmButton", root, popup.ConfirmChanges);
        popup.CityNameConfirmButton.gameObject.SetActive(false);
        popup.CityNameCancelButton = Button("CityNameCancelButton", root, popup.DiscardChanges);
        popup.CityNameCancelButton.gameObject.SetActive(false);
        popup.CityLevelLabel = Label("CityLevelLabel", root);
        popup.PeopleValueLabel = Label("CityPeopleValueLabel", root);
        popup.PeopleIndicator = Ui("CityPeopleIndicator", root).AddComponent<Image>();
        popup.TabControl = TabControl(root, "City", "Stock", "Upgrades");
        popup.TabControlComponent = popup.TabControl;
        popup.TransportComponent = TransportComponent(popup.TabControl.Items[0].Container.transform, "City");
        popup.UpgradeContainer = Ui("CityUpgradeContainer", popup.TabControl.Items[1].Container.transform);
        return popup;
    }

    private static LandmarkMapObjectPopupScript LandmarkPopup(Transform parent)
    {
        var popup = MapObjectPopup<LandmarkMapObjectPopupScript>("LandmarkPopup", parent);
        popup.LandmarkName = Label("LandmarkName", popup.transform);
        popup.LandmarkStateIcon = Ui("LandmarkStateIcon", popup.transform).AddComponent<Image>();
        popup.LandmarkStateText = Label("LandmarkStateText", popup.transform);
        return popup;
    }

    private static StorageMapObjectPopupScript StoragePopup(Transform parent)
    {
        var popup = MapObjectPopup<StorageMapObjectPopupScript>("StoragePopup", parent);
        popup.TransportComponent = TransportComponent(popup.transform, "Storage");
        return popup;
    }

    private static TradeMapObjectPopupScript TradePopup(Transform parent)
    {
        var popup = MapObjectPopup<TradeMapObjectPopupScript>("TradePopup", parent);
        var root = popup.transform;
        popup.ProducingResourceType = StockResourceSlot("TradeProducingResource", root);
        popup.ProgressBarFill = Ui("TradeProgressBarFill", root).AddComponent<Image>();
        popup.SpeedValue = Label("TradeSpeedValue", root);
        popup.AmountValue = Label("TradeAmountValue", root);
        popup.SeasonContainer = Ui("TradeSeasonContainer", root);
        return popup;
    }

    private static IndustryMapObjectPopupScript IndustryPopup(Transform parent)
    {
        var popup = MapObjectPopup<IndustryMapObjectPopupScript>("IndustryPopup", parent);
        var root = popup.transform;
        popup.gameObject.AddComponent<VerticalLayoutGroup>();
        var tabs = TabControl(root, "Industry", "Production", "Stock");
        popup.TabControlComponent = tabs;
        var production = tabs.Items[0].Container.transform;
        popup.ProductionContainer = Ui("IndustryProductionContainer", production);
        popup.CraftingResources = StockResourceSlots("IndustryCrafting", popup.ProductionContainer.transform, 3);
        popup.ProducingResource = StockResourceSlot("IndustryProducingResource", popup.ProductionContainer.transform);
        popup.ProducingValueLabel = Label("IndustryProducingValueLabel", popup.ProductionContainer.transform);
        popup.ProgressBarFill = Ui("IndustryProgressBarFill", popup.ProductionContainer.transform).AddComponent<Image>();
        popup.WarnIcon = Ui("IndustryWarnIcon", popup.ProductionContainer.transform).AddComponent<Image>();
        popup.StockItems = StockResourceSlots("IndustryOutput", popup.ProductionContainer.transform, 4);
        popup.ProductionTradeContainer = Ui("IndustryProductionTradeContainer", production);
        popup.AvailableTradeResources = StockResourceSlots("IndustryTradeResource", popup.ProductionTradeContainer.transform, 4);
        Button("IndustryResourceCombinationsButton", production, () => UIController.Instance.ResourceCombinationsContainer.SetActive(true));
        popup.IndustryLevelLabel = Label("IndustryLevelLabel", root);
        popup.ProducedResourcesValueLabel = Label("IndustryProducedResourcesValueLabel", root);
        popup.ProducedResourcesIndicator = Ui("IndustryProducedResourcesIndicator", root).AddComponent<Image>();
        popup.TransportComponent = TransportComponent(tabs.Items[1].Container.transform, "Industry");
        return popup;
    }

    private static PortMapObjectPopupScript PortPopup(Transform parent)
    {
        var popup = MapObjectPopup<PortMapObjectPopupScript>("PortPopup", parent);
        var tabs = TabControl(popup.transform, "Port", "Stock", "Import", "Export");
        popup.TabControl = tabs;
        popup.TabControlComponent = tabs;
        var stock = tabs.Items[0].Container.transform;
        popup.TransportComponent = TransportComponent(stock, "Port");
        popup.StockItems = StockResourceSlots("PortStock", stock, 4);
        var import = tabs.Items[1].Container.transform;
        popup.ImportShipStateValue = Label("ImportShipStateValue", import);
        popup.ImportShipArrivalTimeValue = Label("ImportShipArrivalTimeValue", import);
        popup.ImportResources = StockResourceSlots("ImportResource", import, 4);
        popup.ImportBalanceLabel = Label("ImportBalanceLabel", import);
        popup.ImportButton = DoozyButton("ImportButton", import, popup.OnImportClick);
        var export = tabs.Items[2].Container.transform;
        popup.ExportShipStateValue = Label("ExportShipStateValue", export);
        popup.ExportShipArrivalTimeValue = Label("ExportShipArrivalTimeValue", export);
        // The ship may ask for any resource of the map (ChooseExportResources): a slot for each level 1 resource.
        popup.ExportResources = StockResourceSlots("ExportResource", export, 12);
        popup.ExportBalanceLabel = Label("ExportBalanceLabel", export);
        popup.ExportButton = DoozyButton("ExportButton", export, popup.OnExportClick);
        return popup;
    }

    // `map`: the loaded map from above: the season and its weather, then a row per line (odd rows shifted half a tile),
    // each tile "TBR": T its type, B the building on it, R a road (see the legend).
    private static readonly Dictionary<TileType, char> TileCodes = new Dictionary<TileType, char>
    {
        { TileType.Grass, '.' }, { TileType.Water, '~' }, { TileType.Beach, 'b' }, { TileType.Desert, 'd' },
        { TileType.Sunflowers, 'f' }, { TileType.Mountain, 'M' }, { TileType.MountainWithWaterfall, 'F' },
        { TileType.Disabled, 'x' }, { TileType.Stone, 'S' }, { TileType.Marble, 'm' }, { TileType.Copper, 'C' },
        { TileType.Sugar, 'u' }, { TileType.Cow, 'c' }, { TileType.Wheat, 'w' }, { TileType.Wood, 'W' },
        { TileType.Grapes, 'g' }, { TileType.Potatos, 'p' }, { TileType.Sheep, 'h' }, { TileType.Iron, 'I' },
        { TileType.Gold, 'G' }, { TileType.Fish, 'i' }
    };

    private static readonly Dictionary<BuildType, char> BuildingCodes = new Dictionary<BuildType, char>
    {
        { BuildType.City, 'C' }, { BuildType.Trade, 'T' }, { BuildType.Industry, 'I' }, { BuildType.Storage, 'S' },
        { BuildType.Port, 'P' }, { BuildType.Landmark, 'L' }
    };

    private void PrintMap()
    {
        var tiles = WorldController.Instance == null ? new List<HexTile>() : WorldController.Instance.HexTiles.Where(t => t != null).ToList();
        if (!tiles.Any())
        {
            Console.WriteLine("No map loaded");
            return;
        }
        Console.WriteLine("tile: . grass ~ water b beach M mountain F waterfall W wood S stone C copper I iron G gold w wheat p potatos g grapes u sugar c cow h sheep i fish f sunflowers");
        Console.WriteLine("building: C city T trade I industry S storage P port L landmark; road: =");
        var world = WorldController.Instance;
        Console.WriteLine($"season: {world.CurrentSeason}" + (world.RainParticleSystem.isPlaying ? ", rain" : "") + (world.SnowParticleSystem.isPlaying ? ", snow" : ""));
        var minQ = tiles.Min(t => t.MapData.Q);
        var maxQ = tiles.Max(t => t.MapData.Q);
        Console.WriteLine("R\\Q" + string.Concat(Enumerable.Range(minQ, maxQ - minQ + 1).Select(q => $"{q,-4}")).TrimEnd());
        foreach (var row in tiles.GroupBy(t => t.MapData.R).OrderBy(g => g.Key))
        {
            var line = new System.Text.StringBuilder($"{row.Key,2} ");
            if (Math.Abs(row.Key) % 2 == 1) line.Append("  ");
            var q = minQ;
            foreach (var tile in row.OrderBy(t => t.MapData.Q))
            {
                for (; q < tile.MapData.Q; q++) line.Append("    ");
                var building = tile.MapObject == null ? '.' : BuildingCodes.TryGetValue(tile.MapObject.BuildType, out var b) ? b : '?';
                var road = tile is GrassHexTile grass && grass.GetRoads() != null && grass.HasRoad ? '=' : ' ';
                line.Append(TileCodes.TryGetValue(tile.TileType, out var code) ? code : '?').Append(building).Append(road).Append(' ');
                q++;
            }
            Console.WriteLine(line.ToString().TrimEnd());
        }
    }
}

// What LevelScene holds, and the level card prefabs LevelController instantiates.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    private void BuildLevelScene()
    {
        var canvas = Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var controller = canvas.AddComponent<LevelController>();

        controller.LevelContainer = Ui("LevelContainer", canvas.transform);
        controller.ScrollBar = Ui("ScrollBar", canvas.transform).AddComponent<Scrollbar>();
        controller.LeftButton = Button("LeftButton", canvas.transform, controller.ScrollLeft).gameObject;
        controller.RightButton = Button("RightButton", canvas.transform, controller.ScrollRight).gameObject;
        controller.HeaderText = Label("HeaderText", canvas.transform);
        controller.HeaderText.gameObject.AddComponent<LocalizedText>().Text = controller.HeaderText;

        controller.NewLevelFeatureContainer = Ui("NewLevelFeatureContainer", canvas.transform);
        var featureAnimation = Ui("NewLevelFeature", controller.NewLevelFeatureContainer.transform, false);
        featureAnimation.AddComponent<CanvasGroup>();
        featureAnimation.AddComponent<UICustomAnimation>();
        controller.NewLevelFeatureLabel = Label("NewLevelFeatureLabel", featureAnimation.transform);
        controller.NewLevelFeatureIcon = Ui("NewLevelFeatureIcon", featureAnimation.transform).AddComponent<Image>();

        UIActionComponent ActionButton(string name, UnityEngine.Events.UnityAction onClick)
        {
            var button = DoozyButton(name, canvas.transform, onClick);
            var action = button.gameObject.AddComponent<UIActionComponent>();
            action.ActionComponents = new List<GameObject> { button.gameObject };
            action.HighlightComponent = Ui(name + "Highlight", button.transform, false);
            return action;
        }

        controller.BackButton = ActionButton("BackButton", controller.BackToStartScreen);
        controller.PlayButton = ActionButton("PlayButton", controller.PlaySelectedLevel);
    }

    private static GameObject LevelButtonPrefab()
    {
        var root = Prefab("UILevelButton");
        root.transform.localScale = Vector3.one * 0.8f;
        var levelButton = root.AddComponent<LevelButton>();
        var action = root.AddComponent<UIActionComponent>();
        action.ActionComponents = new List<GameObject>();
        action.HighlightComponent = Ui("Highlight", root.transform, false);
        root.AddComponent<Button>().onClick.AddPersistentListener(levelButton.ScrollToLevelClick);

        levelButton.MainContainer = Ui("MainContainer", root.transform);
        levelButton.GoalContainer = Ui("GoalContainer", root.transform, false);
        levelButton.LevelGoalText = Label("LevelGoalText", levelButton.GoalContainer.transform);
        levelButton.GoalButton = Button("GoalButton", root.transform, levelButton.ToggleContainer);
        var main = levelButton.MainContainer.transform;

        levelButton.BorderImage = Ui("BorderImage", root.transform).AddComponent<Image>();
        levelButton.CountryNameLabel = Label("CountryNameLabel", main);
        levelButton.CountryMapBorderImage = Ui("CountryMapBorderImage", main).AddComponent<Image>();
        levelButton.CountryMapImage = Ui("CountryMapImage", main).AddComponent<Image>();
        var clear = Ui("WithoutCriticalSituationImage", main);
        levelButton.WithoutCriticalSituationImage = clear.AddComponent<Image>();
        clear.AddComponent<LocalizedText>().Text = Label("WithoutCriticalSituationLabel", clear.transform);

        levelButton.BestTimeContainer = Ui("BestTimeContainer", main);
        levelButton.BesttimeLabel = Label("BesttimeLabel", levelButton.BestTimeContainer.transform, "Best time");
        levelButton.BesttimeValue = Label("BesttimeValue", levelButton.BestTimeContainer.transform);
        levelButton.CityAmountLabel = Label("CityAmountLabel", main, "Cities");
        levelButton.CityAmountValue = Label("CityAmountValue", main);
        levelButton.LandmarkLabel = Label("LandmarkLabel", main, "Landmark");
        levelButton.LandmarkImage = Ui("LandmarkImage", main).AddComponent<Image>();
        levelButton.BuildingsLabel = Label("BuildingsLabel", main, "Buildings");
        levelButton.BuildingsContainer = Ui("BuildingsContainer", main);
        levelButton.ResourceLabel = Label("ResourceLabel", main, "Resources");
        levelButton.ResourcesContainer = Ui("ResourcesContainer", main);
        levelButton.SeasonLabel = Label("SeasonLabel", main, "Seasons");
        levelButton.SeasonsContainer = Ui("SeasonsContainer", main);
        levelButton.NotAccessiblePanel = Ui("NotAccessiblePanel", root.transform, false);
        Label("NotAccessibleLabel", levelButton.NotAccessiblePanel.transform, "Not accessible yet");
        levelButton.DemoPanel = Ui("DemoPanel", root.transform, false);
        Label("DemoLabel", levelButton.DemoPanel.transform, "Demo");
        return root;
    }

    // An icon with its tooltip: Image, ToolTipPopup and LocalizedText, whose key LevelButton sets (the tooltip's text).
    private static GameObject ToolTipIconPrefab(string name)
    {
        var icon = Prefab(name);
        icon.AddComponent<Image>();
        icon.AddComponent<LocalizedText>();
        icon.AddComponent<ToolTipPopup>();
        return icon;
    }

    private static GameObject ToolTipPrefab()
    {
        var toolTip = Prefab("UIToolTip");
        toolTip.AddComponent<CanvasGroup>();
        Label("ToolTipText", toolTip.transform);
        return toolTip;
    }
}

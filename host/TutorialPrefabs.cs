// The tutorials as PrefabController's inspector holds them (one TutorialItem per TutorialType with its localisation
// keys, the page marker prefab), and GameScene's tutorial popup, help popup, Escape menu and info tooltip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public partial class GameHost
{
    partial void BuildTutorialPrefabs(PrefabController prefabs)
    {
        prefabs.TutorialItems = Enum.GetValues<TutorialType>().Select(TutorialItemData).ToList();
        prefabs.UITutorialPageItem = TutorialPageItemPrefab();
    }

    // As Unity's serializer reads the inspector's list: the item is made without its constructor (which translates
    // at once), and the stored fields are set. Header and Description hold the keys; the popups translate them.
    private static TutorialItem TutorialItemData(TutorialType type)
    {
        var item = (TutorialItem)RuntimeHelpers.GetUninitializedObject(typeof(TutorialItem));
        item.Id = (int)type;
        item.TutorialType = type;
        item.Header = $"Tutorial_{type}_Header";
        item.Description = $"Tutorial_{type}_Description";
        return item;
    }

    // One marker per page of the tutorial popup: the current page shows its active marker.
    private static GameObject TutorialPageItemPrefab()
    {
        var root = Prefab("UITutorialPageItem");
        var page = root.AddComponent<UITutorialPageItem>();
        page.ActiveItem = Ui("ActivePage", root.transform);
        page.ActiveItem.AddComponent<Image>();
        page.InactiveItem = Ui("InactivePage", root.transform, false);
        page.InactiveItem.AddComponent<Image>();
        return root;
    }

    // GlobalDataController fills it; left goes back a page, right goes on (on the last page it closes).
    private static TutorialPopupScript TutorialPopup(Transform popups)
    {
        var tutorial = Ui("TutorialPopup", popups, false);
        tutorial.AddComponent<UIComponent>();
        var popup = tutorial.AddComponent<TutorialPopupScript>();
        popup.Items = new List<TutorialItem>();
        popup.HeaderLabel = Label("TutorialHeaderLabel", tutorial.transform);
        popup.VideoTexture = Ui("TutorialVideoTexture", tutorial.transform).AddComponent<RawImage>();
        popup.VideoPlayer = popup.VideoTexture.gameObject.AddComponent<VideoPlayer>();
        popup.DescriptionLabel = Label("TutorialDescriptionLabel", tutorial.transform);
        popup.PageContainer = Ui("TutorialPageContainer", tutorial.transform);
        popup.PageContainer.AddComponent<HorizontalLayoutGroup>();
        popup.LeftButton = TutorialButton("TutorialLeftButton", tutorial.transform, popup.OnLeftButtonClick);
        popup.RightButton = TutorialButton("TutorialRightButton", tutorial.transform, popup.OnRightButtonClick);
        return popup;
    }

    private static UIButton TutorialButton(string name, Transform parent, UnityAction onClick)
    {
        var button = DoozyButton(name, parent, onClick);
        Label(name + "Label", button.transform);
        button.gameObject.AddComponent<CursorEventScript>().HasButton = false;
        return button;
    }

    // UIController.HelpContainer: the topic list (every tutorial; the unseen ones listed as locked), the chosen
    // topic's text, and the HelpButton among the toggle panels that opens it.
    private static GameObject HelpPopup(Transform canvas, Transform togglePanels)
    {
        var help = Ui("HelpContainer", canvas, false);
        help.AddComponent<UIComponent>();
        var popup = help.AddComponent<HelpPopupScript>();
        popup.Items = new List<TutorialItem>();
        popup.TopicDropDown = Ui("HelpTopicDropDown", help.transform).AddComponent<Dropdown>();
        popup.TopicDropDown.onValueChanged.AddPersistentListener(_ => popup.SetIndex());
        popup.HelpContainer = Ui("HelpTopicContainer", help.transform);
        popup.VideoTexture = Ui("HelpVideoTexture", popup.HelpContainer.transform).AddComponent<RawImage>();
        popup.VideoPlayer = popup.VideoTexture.gameObject.AddComponent<VideoPlayer>();
        popup.DescriptionLabel = Label("HelpDescriptionLabel", popup.HelpContainer.transform);
        popup.LockedTutorialContainer = Ui("LockedTutorialContainer", help.transform, false);
        LocalizedLabel("LockedTutorialLabel", popup.LockedTutorialContainer.transform, "Tutorial_LockedHeader");
        popup.UnlockContainer = Ui("UnlockContainer", help.transform, false);
        MenuButton("UnlockAllTutorialsButton", popup.UnlockContainer.transform, popup.UnlockAllTutorials, "Unlock all tutorials");
        MenuButton("HelpCloseButton", help.transform, popup.ClosePopup, "Close");

        var open = MenuButton("HelpButton", togglePanels, () => help.SetActive(true), "Help");
        open.onClick.AddPersistentListener(popup.UpdatePopup);
        return help;
    }

    // The Escape menu (PopupController.OptionsMenuPopup): InputController opens it and closes it again.
    private static GameObject OptionsMenuPopup(Transform popups)
    {
        var menu = Ui("OptionsMenuPopup", popups, false);
        menu.AddComponent<UIComponent>();
        var options = menu.AddComponent<OptionsPopupController>();
        MenuButton("BackToGameButton", menu.transform, options.OnBackToGameClick, "Back to game");
        MenuButton("RestartButton", menu.transform, options.OnRestartLevelClick, "Restart");
        MenuButton("OptionsButton", menu.transform, options.OnOptionsClick, "Options");
        MenuButton("BackToStartButton", menu.transform, options.OnBackToStartScreenClick, "Back to start");
        MenuButton("ExitButton", menu.transform, options.OnExitGameClick, "Exit");
        return menu;
    }

    // The alpha build's advice popup: nothing in the scripts opens it any more; its button lets the game start.
    private static void AlphaAdvicePopup(Transform popups)
    {
        var popup = Ui("AlphaAdvicePopup", popups, false);
        popup.AddComponent<UIComponent>();
        MenuButton("AlphaAdviceStartButton", popup.transform, popup.AddComponent<AlphaAdvicePopup>().StartGame, "Start");
    }

    // Pointing at the knowledge panel shows what knowledge points are.
    private static void KnowledgeToolTip(UIController ui)
    {
        var toolTip = Ui("KnowledgeToolTip", ui.KnowledgePanel.transform, false);
        LocalizedLabel("KnowledgeToolTipText", toolTip.transform, "Tutorial_KnowledgePoints_Description");
        ui.KnowledgePanel.AddComponent<ToolTipWithGameObjectScript>().ToolTipGameObject = toolTip;
    }

    private static Button MenuButton(string name, Transform parent, UnityAction onClick, string text)
    {
        var button = Button(name, parent, onClick);
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<CursorEventScript>();
        Label(name + "Label", button.transform, text);
        return button;
    }

    private static void LocalizedLabel(string name, Transform parent, string key)
    {
        var label = Label(name, parent);
        var localized = label.gameObject.AddComponent<LocalizedText>();
        localized.Key = key;
        localized.Text = label;
    }
}

// What the boot scene and StartScene hold, as their inspectors would.
using System.Collections.Generic;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public partial class GameHost
{
    private void BuildBootScene()
    {
        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();

        var sound = Placeholders(new GameObject("SoundController").AddComponent<SoundController>());
        sound.AudioMixer = new AudioMixer();
        sound.MusicEnabled = true;
        sound.SoundEnabled = true;
        sound.MusicSource1 = sound.gameObject.AddComponent<AudioSource>();
        sound.MusicSource2 = sound.gameObject.AddComponent<AudioSource>();
        sound.SfxSource = sound.gameObject.AddComponent<AudioSource>();
        // The inspector's playlist of the game's tracks: Placeholders gives it three.

        new GameObject("SteamManager").AddComponent<SteamManager>();
        Placeholders(new GameObject("MouseController").AddComponent<MouseController>());

        var fade = Ui("FadeController");
        fade.AddComponent<Canvas>();
        fade.AddComponent<FadeController>().CanvasGroup = fade.AddComponent<CanvasGroup>();

        var prefabs = new GameObject("PrefabController").AddComponent<PrefabController>();
        BuildPrefabs(prefabs);

        var global = new GameObject("GlobalDataController");
        global.AddComponent<FPSRateScript>().enabled = false;
        global.AddComponent<GlobalDataController>().WorldToLoad = "World_Europe";
    }

    private void BuildStartScene()
    {
        var canvas = Ui("Canvas");
        canvas.AddComponent<Canvas>();
        var controller = canvas.AddComponent<StartSceneController>();

        UIActionComponent MenuButton(string name, UnityEngine.Events.UnityAction onClick)
        {
            var button = DoozyButton(name, canvas.transform, onClick);
            var action = button.gameObject.AddComponent<UIActionComponent>();
            action.ActionType = ActionType.Button;
            action.ActionComponents = new List<GameObject> { button.gameObject };
            action.HighlightComponent = Ui(name + "Highlight", button.transform, false);
            action.Controller = controller;
            return action;
        }

        controller.StartButton = MenuButton("StartButton", controller.OnStartGameClick);
        controller.SettingsButton = MenuButton("SettingsButton", controller.OnSettingsClick);
        controller.CreditsButton = MenuButton("CreditsButton", controller.OnCreditsClick);
        controller.FeedbackButton = MenuButton("FeedbackButton", controller.OnFeedbackClick);
        controller.ExitButton = MenuButton("ExitButton", controller.OnExitGameClick);
        controller.TwitterButton = MenuButton("TwitterButton", controller.OnTwitterClick);
        controller.FacebookButton = MenuButton("FacebookButton", controller.OnFacebookClick);
        controller.InstagramButton = MenuButton("InstagramButton", controller.OnInstagramClick);
        controller.DiscordButton = MenuButton("DiscordButton", controller.OnDiscordClick);
        controller.YoutubeButton = MenuButton("YoutubeButton", controller.OnYoutubeClick);
        DoozyButton("VersionButton", canvas.transform, controller.OnShowVersionHistory);

        controller.SteamInfoPanel = Ui("SteamInfoPanel", canvas.transform, false);
        controller.SteamInfoPanel.AddComponent<HorizontalLayoutGroup>();
        controller.UsernameLabel = Label("UsernameLabel", controller.SteamInfoPanel.transform);
        controller.UserImage = Ui("UserImage", controller.SteamInfoPanel.transform).AddComponent<Image>();
        controller.VersionLabel = Label("VersionLabel", canvas.transform);

        controller.VersionPopup = Ui("VersionPopup", canvas.transform, false);
        var versionPopup = controller.VersionPopup.AddComponent<VersionHistoryPopup>();
        Ui("VersionHistory", controller.VersionPopup.transform).AddComponent<ScrollRect>();
        Label("VersionHistoryText", controller.VersionPopup.transform, "v" + Application.version);
        DoozyButton("VersionCloseButton", controller.VersionPopup.transform, versionPopup.ClosePopupGame);
    }
}

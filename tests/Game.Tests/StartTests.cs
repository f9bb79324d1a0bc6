using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootSavesEncryptedDataAndReadsItBack()
    {
        using var first = new TestHost();
        var settingsFile = Path.Combine(first.DataPath, "Resources", "Settings.dat");
        Assert.DoesNotContain("Europe_Alpha", File.ReadAllText(Path.Combine(first.DataPath, "Resources", "Worlds.dat")));
        Assert.DoesNotContain("TutorialActive", File.ReadAllText(settingsFile));
        GlobalDataController.Instance.Settings.Master = 0.25f;
        GlobalDataController.Instance.SaveSettings();
        using (new TestHost(first.DataPath))
            Assert.Equal(0.25f, GlobalDataController.Instance.Settings.Master);

        File.WriteAllText(settingsFile, "damaged");
        using (new TestHost(first.DataPath))
            Assert.Equal(new GameSettingScript().Master, GlobalDataController.Instance.Settings.Master);
        Assert.NotEqual("damaged", File.ReadAllText(settingsFile));
    }

    [Fact]
    public void StartMenuKeysMoveTheHighlightAndReturnExecutesIt()
    {
        using var host = new TestHost();
        Assert.Contains("VersionLabel: v1.0.0", host.Run("show"));
        Assert.Same(SoundController.Instance.MainTheme, SoundController.Instance.MusicSource1.clip);
        Assert.True(SoundController.Instance.MusicSource1.isPlaying);
        Assert.NotNull(GameHost.Find("StartButtonHighlight"));

        host.Run("key UpArrow", "key RightArrow");
        Assert.NotNull(GameHost.Find("StartButtonHighlight"));
        host.Run("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key RightArrow");
        Assert.NotNull(GameHost.Find("TwitterButtonHighlight"));
        Assert.Null(GameHost.Find("StartButtonHighlight"));
        host.Run("key LeftArrow");
        Assert.NotNull(GameHost.Find("YoutubeButtonHighlight"));
        host.Run("key UpArrow");
        Assert.NotNull(GameHost.Find("ExitButtonHighlight"));

        host.Run("key Return");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void StartButtonFadesToLevelScene()
    {
        using var host = new TestHost();
        host.Run("click StartButton", "wait 2");
        Assert.True(SceneManager.GetSceneByName("LevelScene").isLoaded);
        Assert.False(SceneManager.GetSceneByName("StartScene").isLoaded);
    }

    [Fact]
    public void ShowListsTheButtonsThePlayerCanClickAndTheInputFieldsWithTheirText()
    {
        using var host = new TestHost();
        var screen = host.Run("show");
        Assert.Contains("StartButton: (button)", screen);
        Assert.Contains("ExitButton: (button)", screen);
        screen = host.Run("click StartButton", "wait 2", "show");
        Assert.Contains("PlayButton: (button)", screen);
        Assert.Contains("LeftButton: (button)", screen);
        Assert.Contains("BackButton: (button)", screen);
        Assert.DoesNotContain("StartButton: (button)", screen);

        // The first tutorial page has nothing to go back to: its left button cannot be clicked.
        screen = host.Run("click PlayButton", "wait 8", "show");
        Assert.Contains("TutorialRightButton: (button)", screen);
        Assert.DoesNotContain("TutorialLeftButton: (button)", screen);
    }

    [Theory]
    [InlineData("SettingsButton", "SettingsScene")]
    [InlineData("CreditsButton", "CreditsScene")]
    public void SettingsAndCreditsOpenAdditivelyAndStopTheKeys(string button, string scene)
    {
        using var host = new TestHost();
        host.Run("click " + button, "wait 0.2");
        Assert.True(SceneManager.GetSceneByName(scene).isLoaded);
        Assert.True(SceneManager.GetSceneByName("StartScene").isLoaded);
        var controller = UnityEngine.Object.FindObjectOfType<StartSceneController>();
        Assert.True(controller.HasOpenModal);

        host.Run("key DownArrow");
        Assert.Equal(0, controller.SelectedGameObjectIndex);
    }

    [Fact]
    public void LinkButtonsOpenTheirAddress()
    {
        using var host = new TestHost();
        var output = host.Run("click FeedbackButton", "click TwitterButton", "click FacebookButton",
            "click DiscordButton", "click InstagramButton", "click YoutubeButton");
        foreach (var address in new[] { "docs.google.com/forms/d/FEEDBACK_FORM_ID", "twitter.com/examplestudio", "www.facebook.com/examplestudio",
                     "discord.gg/EXAMPLE", "www.instagram.com/examplestudio", "www.youtube.com/c/examplestudio" })
            Assert.Contains("OpenURL: https://" + address, output);
    }

    [Fact]
    public void VersionPopupOpensAndClosesAndExitQuits()
    {
        using var host = new TestHost();
        host.Run("click VersionButton");
        Assert.Contains("VersionHistoryText", host.Run("show"));
        host.Run("click VersionCloseButton");
        Assert.Null(GameHost.Find("VersionPopup"));

        host.Run("click ExitButton");
        Assert.True(Engine.QuitRequested);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SteamInfoPanelShowsTheUserName(bool hasAvatar)
    {
        Steamworks.SteamFriends.UserHasAvatar = hasAvatar;
        using var host = new TestHost();
        Steamworks.SteamFriends.UserHasAvatar = true;
        Assert.Contains("UsernameLabel: Player", host.Run("show"));
    }
}

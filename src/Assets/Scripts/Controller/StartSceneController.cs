/*
 * Drives the start menu. Its buttons fade to the level scene, open the settings or credits scene
 * over it, show the version popup, open external pages, or quit. Start builds the keyboard
 * navigation list when none is assigned and calls Init with the current control mode. Update keeps
 * the main theme playing, maps arrow keys onto a menu laid out as a vertical column and a row of
 * icon buttons, and fills the Steam user panel once Steam is ready.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartSceneController : SelectableGameObjectController
{
    private bool steamInfoShown;
    [Header("Start screen - UI components")]
    public UIActionComponent StartButton;
    public UIActionComponent SettingsButton;
    public UIActionComponent CreditsButton;
    public UIActionComponent FeedbackButton;
    public UIActionComponent ExitButton;
    public UIActionComponent TwitterButton;
    public UIActionComponent FacebookButton;
    public UIActionComponent InstagramButton;
    public UIActionComponent DiscordButton;
    public UIActionComponent YoutubeButton;

    public GameObject SteamInfoPanel;
    public TextMeshProUGUI UsernameLabel;
    public UnityEngine.UI.Image UserImage;

    public TextMeshProUGUI VersionLabel;
    public GameObject VersionPopup;

    public void OnStartGameClick()
    {
        FadeController.Instance.FadeScene(SceneType.LevelScene.ToString());
    }

    public void OnSettingsClick()
    {
        // Loaded additively so the menu stays underneath; HasOpenModal marks that another screen
        // is on top.
        SceneManager.LoadScene("SettingsScene", LoadSceneMode.Additive);
        HasOpenModal = true;
    }

    public void OnFeedbackClick()
    {
        Application.OpenURL("https://docs.google.com/forms/d/FEEDBACK_FORM_ID");
    }

    public void OnCreditsClick()
    {
        SceneManager.LoadScene("CreditsScene", LoadSceneMode.Additive);
        HasOpenModal = true;
    }
    
    public void OnExitGameClick()
    {
        Debug.Log("Quit game!");
        Application.Quit();
    }

    public void OnShowVersionHistory()
    {
        VersionPopup.SetActive(true);
    }

    public void OnTwitterClick()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }
    
    public void OnFacebookClick()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    
    public void OnDiscordClick()
    {
        Application.OpenURL("https://discord.gg/EXAMPLE");
    }
    
    public void OnInstagramClick()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio");
    }
    
    public void OnYoutubeClick()
    {
        Application.OpenURL("https://www.youtube.com/c/examplestudio");
    }

    private void Start()
    {
        VersionLabel.SetText($"v{Application.version}");

        if (SelectableGameObjects == null)
        {
            // The arrow-key checks in Update rely on this order: indices 0 to 3 are the vertical
            // column ending with Exit, and 4 onwards are the icon row.
            SelectableGameObjects = new()
            {
                StartButton,
                SettingsButton,
                CreditsButton,
                ExitButton,
                YoutubeButton,
                TwitterButton,
                FacebookButton,
                InstagramButton,
                DiscordButton
            };
        }
        
        Init(GlobalDataController.Instance.ControlMode);
    }

    private void Update()
    {
        // Starts the main theme whenever neither music source is playing.
        if (SoundController.Instance != null &&
            SoundController.Instance.MusicSource1.isPlaying == false &&
            SoundController.Instance.MusicSource2.isPlaying == false)
        {
            SoundController.Instance.PlayMusic(SoundController.Instance.MainTheme);
        }

        // key navigation
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // From any icon after the first, Up jumps straight to Exit; from index 4 or the column
            // it steps back one.
            if (SelectedGameObjectIndex > 4)
                SetGameObject(ExitButton);
            else
                SelectPreviousGameObject();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) && SelectedGameObjectIndex > 4)
            SelectPreviousGameObject();

        // Down steps forward only from the column, so Down on Exit (index 3) reaches the first
        // icon. Right steps forward only within the row, and Left steps back only from index 5 on.
        if ((Input.GetKeyDown(KeyCode.DownArrow) && SelectedGameObjectIndex < 4) ||
            (Input.GetKeyDown(KeyCode.RightArrow) && SelectedGameObjectIndex >= 4))
            SelectNextGameObject();

        if (Input.GetKeyDown(KeyCode.Return))
            ExecuteGameObject();

        // After the panel has been filled this returns early; until then it runs every frame,
        // showing the panel only while Steam is initialized.
        if (steamInfoShown || SteamController.Instance == null) return;


        SteamInfoPanel.SetActive(SteamManager.Initialized);
        if(SteamManager.Initialized)
        {
            // Any exception is discarded and steamInfoShown stays false, so the fill is tried
            // again on the next frame.
            try
            {
                UserImage.sprite = SteamController.Instance?.GetSteamUserAvatar();
                UsernameLabel.SetText(SteamController.Instance?.Username);
                StartCoroutine(Helper.UpdateRectForLayoutGroup(SteamInfoPanel.GetComponent<HorizontalLayoutGroup>()));
                steamInfoShown = true;
            }
            catch { }
        }
    }
}

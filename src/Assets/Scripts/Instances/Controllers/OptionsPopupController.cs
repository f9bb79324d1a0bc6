/*
 * Handles the in-game options popup's buttons: resume, restart, open settings, go back to the
 * start screen and quit. Resuming hides the popup, resumes the music, restores the UI and unloads
 * any open settings scene. It gives back game speed and input only when nothing else is holding
 * the game stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionsPopupController : MonoBehaviour
{
    public void OnBackToGameClick()
    {
        PopupController.Instance.OptionsMenuPopup.SetActive(false);
        // Resumes the paused music over a one-second fade.
        SoundController.Instance.PlayMusicWithFade(1f, MediaMode.Pause);
        UIController.Instance.SelectedComponent = null;
        UIController.Instance.ShowUI();
        SoundController.Instance.AudioMixer.SetFloat("GameSoundVolume", 1f);

        // OnOptionsClick loads the settings scene additively, but it may never have been opened,
        // so it is unloaded only when loaded.
        if (SceneManager.GetSceneByName("SettingsScene").isLoaded)
        {
            SceneManager.UnloadSceneAsync("SettingsScene");
        }

        if (UIController.Instance.HelpContainer.GetComponent<HelpPopupScript>().gameObject.activeInHierarchy)
        {
            UIController.Instance.HelpContainer.GetComponent<HelpPopupScript>().UpdateVisibility();
        }

        // While a month transition, tutorial or upgrade card is showing, speed and input blocks
        // are left untouched.
        if (!WorldController.Instance.IsInMonthTransition && !PopupController.Instance.TutorialPopup.gameObject.activeInHierarchy && !UIController.Instance.UpgradeCardContainer.gameObject.activeInHierarchy)
        {
            // Keeps the player's own pause toggle: returns to Pause instead of normal speed when
            // pause mode is on.
            WorldController.Instance.SetGameSpeed(InputController.Instance.IsInPauseMode ? GameSpeed.Pause : GameSpeed.Speedx1, false);
            GlobalDataController.Instance.BlockCameraInteractions = false;
            GlobalDataController.Instance.BlockKeyInteractions = false;
        }
    }

    public void OnRestartLevelClick()
    {
        FadeController.Instance.FadeScene(SceneType.LoadingScene.ToString());
        SoundController.Instance.StopMusicWithFade(1f);
        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
    }

    public void OnOptionsClick()
    {
        // Additive loading keeps the game scene underneath, and OnBackToGameClick unloads it
        // again.
        SceneManager.LoadScene("SettingsScene", LoadSceneMode.Additive);
    }

    public void OnBackToStartScreenClick()
    {
        FadeController.Instance.FadeScene(SceneType.StartScene.ToString());
        SoundController.Instance.StopMusicWithFade(1f);
        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
    }

    public void OnExitGameClick()
    {
        // In the Unity editor this call has no effect.
        Application.Quit();
    }
}

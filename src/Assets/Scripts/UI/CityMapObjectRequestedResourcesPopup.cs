/*
 * Shows a city's requested resources and can switch into a warning mode. ShowWarning turns the
 * background red and reveals a progress bar, which fills each frame in game time while the game is
 * not paused. Once the bar passes full, the game is paused, a game-over panel appears and the lose
 * jingle plays. HideWarning restores the black background and resets progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CityMapObjectRequestedResourcesPopup : MapObjectPopup
{
	Image backgroundImage;

	public GameObject ProgressBar;
	public Image ProgressBarFill;

	public GameObject RequestedResourcesContainer;

	private float progress = 0f;

	public void ShowWarning()
	{
		this.ProgressBar.gameObject.SetActive(true);
		this.backgroundImage.color = GameColors.InstantPopupRed;
	}

	public void HideWarning()
	{
		this.ProgressBar.gameObject.SetActive(false);
		this.backgroundImage.color = GameColors.InstantPopupBlack;
		this.progress = 0f;
	}

	public bool IsWarningShown()
	{
		return this.ProgressBar.gameObject.activeInHierarchy;
	}

	public override void UpdatePopup()
	{
	}

	public override void Start()
	{
		base.Start();
		this.PopupMoveable = false;
		// The background image is cached here for the colour changes made by ShowWarning and
		// HideWarning.
		this.backgroundImage = this.GetComponent<Image>();
	}

	void Update()
	{
        this.transform.localScale = this.SetPopupScale();

		if (this.MapObjectRef == null)
		{
			return;
		}

		if (!ProgressBar.activeInHierarchy || WorldController.Instance.GameSpeed == GameSpeed.Pause)
		{
			return;
		}

		// Progress grows by frame time times the integer speed value, divided by WarningTime. With
		// WarningTime 10 and a speed value of 1, the bar fills in 10 seconds; with a speed value
		// of 2, it fills in 5.
		this.progress += Time.deltaTime * (int)WorldController.Instance.GameSpeed / GameplayConfig.WarningTime;
		this.ProgressBarFill.fillAmount = this.progress;

		if (progress > 1)
        {
            // Stop game
            WorldController.Instance.SetGameSpeed(GameSpeed.Pause);

            // Deselect all map objects
            WorldController.Instance.Buildings.FirstOrDefault(b => b.IsSelected)?.DeselectMapObject();


			// Show game over panel
            Instantiate(UIController.Instance.GameOverPanel, UIController.Instance.Canvas.transform.position, Quaternion.identity, UIController.Instance.Canvas.transform);

            // Play lose jingle and stop music
            SoundController.Instance.PlaySoundWithFade(SoundController.Instance.SfxSource, SoundController.Instance.JingleLose);
            SoundController.Instance.StopMusicWithFade();

			// Reset Progress
			this.progress = 0;
        }
	}
}

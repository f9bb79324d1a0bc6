/*
 * Hides this advice popup, resumes play at normal speed, clears the UI selection and unblocks
 * camera and key input.
 */
using UnityEngine;

public class AlphaAdvicePopup : MonoBehaviour
{
	public void StartGame()
	{
		this.gameObject.SetActive(false);

        WorldController.Instance.SetGameSpeed(GameSpeed.Speedx1);
        UIController.Instance.SelectedComponent = null;

        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
    }
}

/*
 * Handles the end-of-level popup's buttons: returning to the level scene and unlocking the next
 * level of the current world.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class LevelPopup : MonoBehaviour
{
    public TextMeshProUGUI Message;

    /// <summary>
    /// Releases the camera and key blocks as the scene fades out.
    /// </summary>
    public void ReturnToLevelScene()
    {
        SoundController.Instance.StopMusicWithFade(1F);
        FadeController.Instance.FadeScene(SceneType.LevelScene.ToString());
        GlobalDataController.Instance.BlockCameraInteractions = false;
        GlobalDataController.Instance.BlockKeyInteractions = false;
    }

    public void UnlockNextLevel()
    {
        // The next level is the one whose Id is the current Id plus 1. With none left, the world
        // counts as finished and World_Europe unlocks an achievement. Worlds are saved in both
        // cases.
        var nextLevel = LevelController.Instance?.CurrentWorld.Levels.FirstOrDefault(l => l.Id == LevelController.Instance.CurrentLevel.Id + 1);
        if (nextLevel == null)
        {
            if(LevelController.Instance.CurrentWorld.Key == "World_Europe")
            {
                SteamController.Instance?.StatsAndAchievements?.UnlockAchievement(AchievementType.EUROPE_COMPLETED);
            }

            GlobalDataController.Instance.SaveWorlds();
            return;
        }

        nextLevel.Unlocked = true;
        GlobalDataController.Instance.SaveWorlds();
    }
}

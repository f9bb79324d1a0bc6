using System.Collections.Generic;
using System.Linq;

public class GameSettingScript
{
    public LanguageType Language { get; set; }
    public int QualitySettingId { get; set; }
    public float Master { get; set; }
    public AudioSetting Music { get; set; }
    public AudioSetting Sound { get; set; }
    public bool TutorialActive { get; set; }
    public List<int> TutorialsUnlocked { get; set; }
    public bool LevelTimeActive { get; set; }
    public bool LinearControlling { get; set; }
    public bool FailedTransportReminderActive { get; set; }

    public GameSettingScript()
    {
        Language = LanguageType.English;
        QualitySettingId = 0;
        Master = 1f;
        Music = new AudioSetting { Enabled = true, Volume = 1f };
        Sound = new AudioSetting { Enabled = true, Volume = 0.8f };
        TutorialActive = true;
        TutorialsUnlocked = new List<int>();
        LevelTimeActive = true;
        LinearControlling = false;
        FailedTransportReminderActive = true;
    }

    // True while the tutorial of this type has not been shown yet ("unlocked" = seen, then readable in the help popup).
    public bool TutorialStillUnlocked(TutorialType tutorialType)
    {
        return TutorialActive && PrefabController.Instance.TutorialItems.Any(ti => ti.TutorialType == tutorialType && !TutorialsUnlocked.Contains(ti.Id));
    }

    public void UnlockTutorial(int tutorialId)
    {
        if (TutorialsUnlocked.Contains(tutorialId))
            return;

        TutorialsUnlocked.Add(tutorialId);
        UpdateTutorialItems();
        GlobalDataController.Instance.SaveSettings();
    }

    public void UpdateTutorialItems()
    {
        foreach (var tutorialItem in PrefabController.Instance.TutorialItems)
            tutorialItem.Unlocked = TutorialsUnlocked.Contains(tutorialItem.Id);
    }
}

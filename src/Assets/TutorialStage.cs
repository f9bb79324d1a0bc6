public enum TutorialStage
{
    None
}

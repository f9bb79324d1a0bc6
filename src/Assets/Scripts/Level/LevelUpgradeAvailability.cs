public class LevelUpgradeAvailability
{
    public ResourceLevel ResourceLevel { get; set; }
    public bool UpgradeAvailable { get; set; }
}

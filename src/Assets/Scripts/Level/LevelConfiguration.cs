using System.Collections.Generic;

public class LevelConfiguration
{
    public SeasonData Season { get; set; }
    public List<LevelActionButton> ActionButtons { get; set; }
    public List<StartCityPlacement> StartCityPlacements { get; set; }
    public ICampaignGoal CampaignGoal { get; set; }
    public List<LevelUpgradeAvailability> CityUpgrades { get; set; }
    public List<LevelUpgradeAvailability> IndustryUpgrades { get; set; }
    public List<string> CityNames { get; set; }
    public List<ILevelEvent> Events { get; set; }
}

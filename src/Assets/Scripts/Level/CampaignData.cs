using System.Collections.Generic;

public class CampaignData
{
    public int LevelId { get; set; }
    public LevelConfiguration LevelConfiguration { get; set; }
    public List<MapData> Items { get; set; }

    public static string GetCampaignLocalizedValue(ICampaignGoal goal)
    {
        var campaignGoal = (CampaignGoal)goal;
        return string.Format(LocalizationManager.Instance.GetLocalizedValue("CampaignGoal_" + campaignGoal.GoalType), campaignGoal.Amount);
    }
}

public class CampaignGoal : ICampaignGoal
{
    public CampaignGoalType GoalType { get; set; }
    public int Amount { get; set; }
}

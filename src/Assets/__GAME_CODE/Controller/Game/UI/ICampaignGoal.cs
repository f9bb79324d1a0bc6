public interface ICampaignGoal
{
}

public enum CampaignGoalType
{
    People,
    KnowledgePoints
}

public enum UpgradeGroup
{
    ResourceRequest,
    ProductionTrade,
    ProductionIndustry,
    Knowledge,
    Growth,
    Transport
}

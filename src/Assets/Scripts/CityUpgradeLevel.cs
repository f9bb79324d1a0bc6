public enum CityUpgradeLevel
{
    WorkerCity,
    ScienceCity,
    TradeCity,
    IndustryCity,
    StorageCity,
    CommerceCity
}

public enum TutorialType
{
    City,
    GlobalResources,
    Connections,
    ConnectionMode,
    Transport,
    Trade,
    Storage,
    Industry,
    Port,
    Seasons,
    Landmarks,
    CityUpgrades,
    IndustryUpgrades,
    KnowledgePoints,
    CriticalSituation
}

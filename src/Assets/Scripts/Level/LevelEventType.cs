public enum LevelEventType
{
    CityAppearance,
    RequestedResource,
    Season,
    MonthlySummary,
    ImportableResource
}

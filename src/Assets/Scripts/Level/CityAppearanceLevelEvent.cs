public class CityAppearanceLevelEvent : ILevelEvent
{
    public Season Season { get; set; }
    public int Year { get; set; }
    public PlacementDistanceType PlacementDistanceType { get; set; }
    public LevelEventType Type { get; set; } = LevelEventType.CityAppearance;
    public OccurenceType OccurenceType { get; set; } = OccurenceType.Once;
}

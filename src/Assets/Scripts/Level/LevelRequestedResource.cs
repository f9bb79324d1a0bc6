public class LevelRequestedResource : ILevelEvent, ILevelRequestedResource
{
    public ResourceType ResourceType { get; set; }
    public LevelEventType Type { get; set; } = LevelEventType.RequestedResource;
    public OccurenceType OccurenceType { get; set; } = OccurenceType.Once;
}

using System.Collections.Generic;

public class LevelRandomRequestedResource : ILevelEvent, ILevelRequestedResource
{
    public List<ResourceType> AvailableResourceTypes { get; set; }
    public ResourceType ResourceType { get; set; }
    public LevelEventType Type { get; set; } = LevelEventType.RequestedResource;
    public OccurenceType OccurenceType { get; set; } = OccurenceType.Once;
}

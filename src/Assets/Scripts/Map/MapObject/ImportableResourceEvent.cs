using System.Collections.Generic;

public class ImportableResourceEvent : ILevelEvent
{
    public int Month { get; set; }
    public List<List<ResourceType>> ResourceTypes { get; set; }
    public LevelEventType Type { get; set; } = LevelEventType.ImportableResource;
    public OccurenceType OccurenceType { get; set; } = OccurenceType.Once;
}

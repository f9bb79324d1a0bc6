public interface ILevelEvent
{
    LevelEventType Type { get; set; }
    OccurenceType OccurenceType { get; set; }
}

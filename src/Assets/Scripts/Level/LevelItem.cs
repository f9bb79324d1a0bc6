public class LevelItem
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool Unlocked { get; set; }
    public bool Hidden { get; set; }
    public bool IsDemoLevel { get; set; }
    public bool Completed { get; set; }
    public float Besttime { get; set; }
    public CriticalSituationType? CriticalSituationType { get; set; }
}

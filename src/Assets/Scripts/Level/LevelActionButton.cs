public class LevelActionButton
{
    public BuildType BuildType { get; set; }
    public bool Available { get; set; }
    public int Counter { get; set; }
}

public class AudioSetting
{
    public bool Enabled { get; set; }
    public float Volume { get; set; }
}

public enum MediaMode
{
    Stop,
    Pause
}

public enum NotificationIconType
{
    Info,
    Advice,
    Tutorial,
    Warning
}

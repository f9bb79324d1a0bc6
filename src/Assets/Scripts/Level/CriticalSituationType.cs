public enum CriticalSituationType
{
    None,
    NotCompleted,
    UpToDate
}

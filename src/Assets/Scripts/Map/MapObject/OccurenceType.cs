public enum OccurenceType
{
    Once,
    Permanent
}

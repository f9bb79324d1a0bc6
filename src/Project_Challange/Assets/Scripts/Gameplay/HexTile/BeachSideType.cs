public enum BeachSideType
{
    One,
    Two
}

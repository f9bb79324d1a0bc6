public enum BeachSideType
{
    One,
    Two,
    Three
}

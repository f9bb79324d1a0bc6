public enum TreeType
{
    None = 0,
    Stump = 1,
    Small = 2,
    Medium = 3,
    Large = 4
}

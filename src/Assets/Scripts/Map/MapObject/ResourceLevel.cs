public enum ResourceLevel
{
    Level1 = 1,
    Level2 = 2,
    Level3 = 3
}

public enum SeasonType
{
    LessProductionSpeed5,
    LessProductionSpeed10,
    SlowTransport10,
    SlowTransport25
}

public enum ShipState
{
    Start,
    OnItsWay,
    Arrived,
    Leaving,
    Away
}

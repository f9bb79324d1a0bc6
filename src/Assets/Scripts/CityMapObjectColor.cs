public enum CityMapObjectColor
{
    Default,
    Inactive,
    Full
}

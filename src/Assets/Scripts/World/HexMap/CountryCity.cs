public enum CountryCity
{
    None,
    Rome,
    Berlin,
    Paris,
    Madrid
}

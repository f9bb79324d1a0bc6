/// <summary>
/// Holds the placement distance type used for start cities.
/// </summary>
public class StartCityPlacement
{
    public PlacementDistanceType PlacementDistanceType { get; set; }
}

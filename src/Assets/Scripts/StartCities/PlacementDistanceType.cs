public enum PlacementDistanceType
{
    Far,
    VeryFar
}

public enum TransportMode
{
    Manual,
    Automatic
}

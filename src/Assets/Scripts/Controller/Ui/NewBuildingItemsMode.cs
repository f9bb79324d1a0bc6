public enum NewBuildingItemsMode
{
    None,
    Connections
}

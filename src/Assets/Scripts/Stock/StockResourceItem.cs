/// <summary>
/// One stored resource unit, tied to the map object that owns it and to an optional request it
/// serves.
/// </summary>
public class StockResourceItem
{
    public IConnectableMapObject MapObjectRef;
    public ResourceType ResourceType;
    public RequestedResourceItem RequestedResourceItemRef;

    public StockResourceItem(ResourceType resourceType, IConnectableMapObject mapObjectRef)
    {
        ResourceType = resourceType;
        MapObjectRef = mapObjectRef;
    }
}

/// <summary>
/// Pairs a resource type with the map object it relates to and a connection state. All three are
/// settable after construction, and ToString prints them as "type - object (state)".
/// </summary>
public class ConnectedResourceType
{
    public ResourceConnectionState ResourceConnectionState { get; set; }
    public ResourceType ResourceType { get; set; }
    public IConnectableMapObject MapObject { get; set; }

    public ConnectedResourceType(ResourceType resourceType, ResourceConnectionState resourceConnectionState,
        IConnectableMapObject mapObject)
    {
        ResourceConnectionState = resourceConnectionState;
        ResourceType = resourceType;
        MapObject = mapObject;
    }

    public override string ToString() {
        return $"{ResourceType} - {MapObject} ({ResourceConnectionState})";
    }
}

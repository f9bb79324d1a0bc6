using System.Collections.Generic;

public interface IConnectableMapObject
{
    BuildType BuildType { get; set; }
    List<LineConnection> Connections { get; set; }
    int Figure_TransportedDistance { get; set; }
    int MaxStock { get; set; }
    int MaxStockResourceAmount { get; set; }
    StockResources ResourcesInStock { get; set; }
    TransportMode TransportMode { get; set; }

    List<StockResourceItem> GetResourcesInStock(ResourceType resourceType);
    float GetTransportSpeed(IConnectableMapObject connectedMapObject);
    void RemoveBuildingConnections();
    void RemoveResourceFromStock(StockResourceItem resourceItem);
    void RemoveResourceFromTransportStock(StockResourceItem resourceItem);
    void ResourceDelivered(StockResourceItem resourceData);
    void ResourceSent(ResourceModelScript resourceModel);
}

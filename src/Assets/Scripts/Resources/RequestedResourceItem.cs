/*
 * Pairs a requested resource type with its linked stock item, which the constructor leaves unset.
 */
using UnityEngine;

public class RequestedResourceItem
{
    public ResourceType ResourceType;
    public StockResourceItem StockResourceItemRef;

    public RequestedResourceItem(ResourceType resourceType)
    {
        ResourceType = resourceType;
    }
}

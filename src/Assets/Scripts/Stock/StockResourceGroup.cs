/*
 * Stock slot holding every item of one resource type; Reset empties it and sets the type back to
 * None.
 */
using System.Collections.Generic;

public class StockResourceGroup
{
    public ResourceType ResourceType;
    public List<StockResourceItem> Items;

    public StockResourceGroup()
    {
        Items = new List<StockResourceItem>();
    }

    public void Reset()
    {
        Items.Clear();
        ResourceType = ResourceType.None;
    }
}

/*
 * Keeps a map object's stock as one group per resource type. Adding puts an item into its type's
 * group, capped at MaxStockResourceAmount items per group and MaxStock groups, and returns false
 * when a cap is hit. AddResourceSlot reserves an empty group for a type. Removal deletes a group
 * once it empties unless removeGroup is false, and RemoveEmptySlots prunes any empty groups left
 * over.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class StockResources
{
    public List<StockResourceGroup> Resources;
    public IConnectableMapObject MapObjectRef;

    public StockResources(IConnectableMapObject mapObject)
    {
        MapObjectRef = mapObject;
        Resources = new List<StockResourceGroup>();
    }

    public bool HasResource(ResourceType resourceType)
    {
        return this.Resources.Any(r => r.ResourceType == resourceType);
    }

    public bool AddResource(ResourceType resourceType)
    {
        var resourceItem = new StockResourceItem(resourceType, this.MapObjectRef);
        return this.AddResource(resourceItem);
    }

    public bool AddResource(StockResourceItem resourceItem)
    {
        var group = this.Resources.FirstOrDefault(g => g.ResourceType == resourceItem.ResourceType);
        if (group != null)
        {
            // Per-type cap: with MaxStockResourceAmount 3 and three items already in the group, a
            // fourth is refused.
            if (group.Items.Count >= this.MapObjectRef.MaxStockResourceAmount) return false;
            group.Items.Add(resourceItem);
        }
        else
        {
            // Empty reserved slots count as groups too; with MaxStock 2 and groups for two types,
            // an item of a third type is refused.
            if (this.Resources.Count() == this.MapObjectRef.MaxStock) return false;
            this.Resources.Add(new StockResourceGroup()
            {
                ResourceType = resourceItem.ResourceType,
                Items = new List<StockResourceItem>() { resourceItem }
            });
        }
        return true;
    }

    /// <summary>
    /// Reserves an empty group without checking MaxStock; an existing group for the type is left as
    /// it is and only a warning is logged.
    /// </summary>
    public void AddResourceSlot(StockResourceItem resourceItem)
    {
        var group = this.Resources.FirstOrDefault(g => g.ResourceType == resourceItem.ResourceType);
        if (group != null)
        {
            if (group.Items.Count > 0)
            {
                Debug.LogWarning("Only group should be added but there are already resources assigned to group.");
            } else
            {
                Debug.LogWarning("Empty group already exists.");
            }
        }
        else
        {
            this.Resources.Add(new StockResourceGroup()
            {
                ResourceType = resourceItem.ResourceType
            });
        }
    }

    public void RemoveResource(ResourceType resourceType, bool removeGroup = true)
    {
        // Picks the first item of that type, searching groups in list order.
        var stockResourceItem = this.Resources.SelectMany(i => i.Items).FirstOrDefault(r => r.ResourceType == resourceType);
        if (stockResourceItem == null)
        {
            Debug.LogWarning(string.Format("No Resource of type \"{0}\" could be found!", resourceType));
            return;
        }

        this.RemoveResource(stockResourceItem, removeGroup);
    }

    public void RemoveResource(StockResourceItem resourceItem, bool removeGroup = true)
    {
        var group = this.Resources.FirstOrDefault(g => g.ResourceType == resourceItem.ResourceType);
        if (group == null)
        {
            Debug.LogWarning(string.Format("No Resource of type \"{0}\" could be found!", resourceItem.ResourceType));
            return;
        }

        if (group.Items.Count <= 0)
        {
            Debug.LogError(string.Format("No more resources of type \"{0}\" in stock!", resourceItem.ResourceType));
            return;
        }

        group.Items.Remove(resourceItem);

        // With removeGroup false the emptied group stays behind as a reserved slot.
        if (removeGroup && !group.Items.Any())
        {
            this.Resources.Remove(group);
        }
    }

    public void RemoveEmptySlots()
    {
        // Iterates over a copy so groups can be removed from the live list during the loop.
        foreach (var item in this.Resources.ToList())
        {
            if (!item.Items.Any())
            {
                this.Resources.Remove(item);
            }
        }
    }
}

/*
 * Storage building that shows how full it is with a row of models and keeps its popup in sync.
 * Each stock change recomputes utilization from stored items plus items queued in
 * TransportResources. If the popup currently shows this storage, it is refreshed. On connect
 * CheckTransport runs for every stored type, and on each delivery it runs for the delivered type.
 * Deselecting returns queued items to the stock and empties the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StorageMapObject : StockMapObject
{
    private float utilization;
    public const int StorageModels = 25;
    public List<GameObject> StorageModelItems;

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());

        foreach (var resourceGroup in ResourcesInStock.Resources)
        {
            CheckTransport(resourceGroup.ResourceType);
        }
    }

    public void UpdateUtilization()
    {
        // For example, 10 stored plus 5 queued gives 15 / 25 = 0.6. The clamp makes more than 25
        // items still read as 1.
        utilization = Mathf.Clamp01((ResourcesInStock.Resources.SelectMany(i => i.Items).Count() + TransportResources.Items.Count) / (float)StorageModels);
        UpdateStorageItems(utilization);
    }

    private void UpdateStorageItems(float utilization)
    {
        for (int i = 0; i < StorageModels; i++)
        {
            float percentage = (i + 1) / (float)StorageModels;
            // Model i shows when (i + 1) / 25 is at most utilization, so 0.6 shows the first 15
            // models. StorageModelItems needs at least 25 entries.
            StorageModelItems[i].SetActive(percentage <= utilization);
        }
    }

    public override void RemoveResourceFromStock(StockResourceItem resourceItem)
    {
        base.RemoveResourceFromStock(resourceItem);
        UpdateUtilization();

        if (PopupController.Instance.StorageMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.StorageMapObjectPopupScript.UpdatePopup();
        }
    }

    public override void RemoveResourceFromTransportStock(StockResourceItem resourceItem)
    {
        base.RemoveResourceFromTransportStock(resourceItem);

        if (PopupController.Instance.StorageMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.StorageMapObjectPopupScript.UpdatePopup();
        }
    }

    public override void ResourceSent(ResourceModelScript resourceModel)
    {
        base.ResourceSent(resourceModel);

        if (PopupController.Instance.StorageMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.StorageMapObjectPopupScript.UpdatePopup();
        }

        UpdateUtilization();
    }

    public override void ResourceDelivered(StockResourceItem resourceData)
    {
        base.ResourceDelivered(resourceData);

        if (PopupController.Instance.StorageMapObjectPopupScript.IsVisible(this))
        {
            PopupController.Instance.StorageMapObjectPopupScript.UpdatePopup();
        }

        CheckTransport(resourceData.ResourceType);
        UpdateUtilization();
    }

    public override void SelectMapObject()
    {
        base.SelectMapObject();

        PopupController.Instance.StorageMapObjectPopupScript.SetMapObject(this);
        PopupController.Instance.StorageMapObjectPopupScript.ShowPopup();
    }

    public override void DeselectMapObject()
    {
        base.DeselectMapObject();

        PopupController.Instance.StorageMapObjectPopupScript.HidePopup();

        foreach (var item in TransportResources.Items)
        {
            // Queued items are added back to the stock by type before the queue is reset.
            ResourcesInStock.AddResource(item.ResourceType);
        }

        TransportResources.Reset();
    }

    public override void Start()
    {
        base.Start();

        TransportResources = new StockResourceGroup();
        // Capacities are set after base Start. The first connection type caps links to cities, and
        // the second allows trade, industry, storage and port buildings with no limit passed.
        MaxStock = GameplayConfig.StockCapacity_Storage;
        MaxStockResourceAmount = GameplayConfig.InitialMaxStockResources_Storage;
        UpdateUtilization();
        MaxConnections = GameplayConfig.MaxConnections_Storage;
        ConnectionTypes.Add(new MapObjectConnectionType(new List<BuildType> { BuildType.City }, GameplayConfig.MaxConnections_CityToStorage));
        ConnectionTypes.Add(new MapObjectConnectionType(new List<BuildType> { BuildType.Trade, BuildType.Industry, BuildType.Storage, BuildType.Port }));
    }
}

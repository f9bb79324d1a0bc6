// PrefabController's connection and transport prefabs: the road being dragged (LineConnection with its LineRenderer),
// the stock counters shown over the connected buildings during a manual transport and the dragged resource.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    partial void BuildTransportPrefabs(PrefabController prefabs)
    {
        prefabs.VisibleConnectionPrefab = ConnectionPrefab();
        prefabs.UIStockResource = StockResourceSlot("UIStockResource", null).gameObject;
        prefabs.UIResourceDragItem = ResourceDragItemPrefab();
    }

    private static GameObject ConnectionPrefab()
    {
        var connection = Engine.CreatePrefab("Connection");
        connection.AddComponent<LineRenderer>();
        connection.AddComponent<LineConnection>();
        return connection;
    }

    // The resource following the mouse: its selection frame (coloured valid/invalid), icon and counter.
    private static GameObject ResourceDragItemPrefab()
    {
        var item = Prefab("UIResourceDragItem");
        var drag = item.AddComponent<TransportDragScript>();
        drag.Selection = Ui("Selection", item.transform).AddComponent<Image>();
        drag.Icon = Ui("Icon", item.transform).AddComponent<Image>();
        drag.Counter = Ui("Counter", item.transform);
        drag.Counter.AddComponent<Image>();
        Label("DragCounter", drag.Counter.transform);
        return item;
    }
}

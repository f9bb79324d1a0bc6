// `transport SLOT N Q R`: the manual transport out of an open building popup, as the player does it with the mouse:
// N clicks on the popup's stock slot SLOT put N of its goods into the popup's transport slot, the left button goes
// down on the transport slot (TransportComponentScript.DragResource picks the goods up), the mouse moves with the
// button held to the tile Q,R and the button is released there (TransportDragScript sends the goods or refuses).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class GameHost
{
    private void Transport(string slotName, string count, string q, string r)
    {
        var slot = Find(slotName)?.GetComponent<UIStockResource>();
        if (slot == null)
        {
            Console.WriteLine($"No active resource slot named {slotName}");
            return;
        }
        var end = FindTile(int.Parse(q), int.Parse(r));
        if (end == null) return;

        for (var i = 0; i < int.Parse(count); i++)
            PointerClick(slot.gameObject, 0);

        var transportSlot = slot.GetComponentInParent<TransportComponentScript>().TransportResource.gameObject;
        PointerTo(transportSlot);
        Input.SetMouseButton(0, true);
        PointerEvent<IPointerDownHandler>(transportSlot, h => h.OnPointerDown(new PointerEventData { position = Input.mousePosition }));
        Run(1);

        // Off the UI onto the map: the mouse goes to the tile in ten frames, the button held.
        PointerTo(null);
        var start = Input.mousePosition;
        var target = Camera.main.WorldToScreenPoint(end.transform.position);
        for (var i = 1; i <= 10; i++)
        {
            Input.mousePosition = Vector3.Lerp(start, target, i / 10f);
            Run(1);
        }
        Input.SetMouseButton(0, false);
        Run(1);
    }

    // The pointer event Unity's EventSystem sends to the UI object under the pointer (its handlers on that object).
    private static void PointerEvent<T>(GameObject target, Action<T> send)
    {
        foreach (var handler in Handlers<T>(target))
            send(handler);
    }
}

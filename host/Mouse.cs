// The mouse on the map and the pointer over UI objects: the mouse goes to a tile's screen point (through the
// main camera), buttons are pressed there; UI objects get the pointer enter/exit events Unity's EventSystem sends.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class GameHost
{
    // The UI object the pointer is over (enter/leave); the map commands move the pointer off it.
    private GameObject pointerOver;

    public static HexTile FindTile(int q, int r)
    {
        var tile = WorldController.Instance?.HexTiles.FirstOrDefault(t => t.MapData.Q == q && t.MapData.R == r);
        if (tile == null) Console.WriteLine($"No tile at {q}/{r}");
        return tile;
    }

    private static void MouseTo(Vector3 worldPosition)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(worldPosition);
    }

    private HexTile Hover(string q, string r)
    {
        var tile = FindTile(int.Parse(q), int.Parse(r));
        if (tile == null) return null;
        PointerTo(null);
        MouseTo(tile.transform.position);
        Run(1);
        return tile;
    }

    private void MouseClick(string q, string r, int button)
    {
        if (Hover(q, r) == null) return;
        Input.SetMouseButton(button, true);
        Run(1);
        Input.SetMouseButton(button, false);
        Run(1);
    }

    // A button (0 left, 2 middle) down on the first tile, held while the mouse moves (one world unit a frame) to the
    // second tile's screen point as it was at the start (the middle button moves the map meanwhile), released there.
    private void Drag(string q1, string r1, string q2, string r2, int button)
    {
        var end = FindTile(int.Parse(q2), int.Parse(r2));
        var begin = end == null ? null : Hover(q1, r1);
        if (begin == null) return;
        var start = Input.mousePosition;
        var target = Camera.main.WorldToScreenPoint(end.transform.position);
        Input.SetMouseButton(button, true);
        Run(1);
        var steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(begin.transform.position, end.transform.position)));
        for (var i = 1; i <= steps; i++)
        {
            Input.mousePosition = Vector3.Lerp(start, target, i / (float)steps);
            Run(1);
        }
        Input.SetMouseButton(button, false);
        Run(1);
    }

    // The mouse wheel turned N steps (away from the player: positive) over one frame.
    private void Scroll(string steps)
    {
        Input.mouseScrollDelta = new Vector2(0f, float.Parse(steps, System.Globalization.CultureInfo.InvariantCulture));
        Run(1);
    }

    private void Enter(string name)
    {
        var target = FindNamed(name);
        if (target == null) return;
        PointerTo(target);
        Run(1);
    }

    private void Leave(string name)
    {
        if (pointerOver == null || pointerOver.name != name) { Console.WriteLine($"The pointer is not over {name}"); return; }
        PointerTo(null);
        Run(1);
    }

    private static List<GameObject> WithParents(GameObject go)
    {
        var chain = new List<GameObject>();
        for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            chain.Add(t.gameObject);
        return chain;
    }

    // As Unity's EventSystem: exit on the old object and its parents up to the common parent, then enter on the new
    // ones, child first. The action buttons' OnMouseOver/OnMouseExit hang on these events (their event triggers).
    private void PointerTo(GameObject target)
    {
        var left = WithParents(pointerOver);
        var entered = WithParents(target);
        pointerOver = target;
        var eventData = new PointerEventData { position = Input.mousePosition };
        foreach (var go in left.Where(g => g != null && !entered.Contains(g)))
        {
            foreach (var handler in Handlers<IPointerExitHandler>(go)) handler.OnPointerExit(eventData);
            foreach (var action in Handlers<IUIActionScript>(go)) action.OnMouseExit();
        }
        foreach (var go in entered.Where(g => !left.Contains(g)))
        {
            foreach (var handler in Handlers<IPointerEnterHandler>(go)) handler.OnPointerEnter(eventData);
            foreach (var action in Handlers<IUIActionScript>(go)) action.OnMouseOver();
        }
    }

    private static IEnumerable<T> Handlers<T>(GameObject go) =>
        go.GetComponentsInChildren<T>().Where(h => h is Behaviour b && b.gameObject == go && b.isActiveAndEnabled).ToList();
}

// Commands for the popups' own controls: `click` on a resource slot (a pointer click with the left button),
// `rightclick NAME [N]` (the right button on a UI object, e.g. taking a resource back out of a slot) and
// `type NAME TEXT` (the keyboard into an input field, e.g. a city's new name in edit mode).
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class GameHost
{
    // As Unity's EventSystem: the pointer goes over the object, the button goes down (pointer down) and up (pointer click).
    private void PointerClick(GameObject target, int button)
    {
        PointerTo(target);
        var eventData = new PointerEventData { position = Input.mousePosition, button = (PointerEventData.InputButton)button };
        Input.SetMouseButton(button, true);
        PointerEvent<IPointerDownHandler>(target, h => h.OnPointerDown(eventData));
        Run(1);
        Input.SetMouseButton(button, false);
        PointerEvent<IPointerClickHandler>(target, h => h.OnPointerClick(eventData));
        Run(1);
    }

    private void RightClick(string name, int number)
    {
        var target = FindNamed(name, number);
        if (target == null) return;
        PointerClick(target, 1);
    }

    private void TypeText(string name, string text)
    {
        var field = Find(name)?.GetComponent<TMP_InputField>();
        if (field == null) { Console.WriteLine($"No active input field named {name}"); return; }
        field.text = text;
        Run(1);
    }
}

/*
 * Shows ToolTipGameObject while the pointer is over this UI element and hides it on exit. With no
 * object assigned, both events do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolTipWithGameObjectScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject ToolTipGameObject;

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (ToolTipGameObject == null)
        { 
            return;
        }

        ToolTipGameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    { 
        if (ToolTipGameObject == null)
        {
            return;
        }

        ToolTipGameObject.SetActive(false);
    }
}

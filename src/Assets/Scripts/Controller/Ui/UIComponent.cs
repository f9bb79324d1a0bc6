/*
 * Marks a UI element as the one under the pointer. On enter it becomes UIController's
 * SelectedComponent and the hex tiles are reset. On exit the selection is cleared and hex tile
 * events are handled again. Each call is skipped while that controller's Instance is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIComponent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public PreventType PreventType;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (UIController.Instance != null)
        {
            UIController.Instance.SelectedComponent = this;
        }

        if (InputController.Instance != null)
        {
            InputController.Instance.ResetHexTiles();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (UIController.Instance != null)
        {
            UIController.Instance.SelectedComponent = null;
        }

        if (InputController.Instance != null)
        {
            InputController.Instance.HandleOnHexTileEvents();
        }
    }
}

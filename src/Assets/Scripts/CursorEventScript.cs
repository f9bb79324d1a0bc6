/*
 * Shows the pointer cursor while the mouse is over the object and plays the click sound on click.
 * When HasButton is set, both are skipped if the Button is missing or not interactable.
 * OnPointerExit always restores the default cursor, even when CursorSupport is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CursorEventScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public bool CursorSupport = true;
    public bool HasButton = true;
    public bool DefaultButtonSound = true;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!CursorSupport)
        {
            return;
        }

        Button button = gameObject.GetComponent<Button>();
        if (HasButton)
        {
            if (button == null || !button.interactable) return;
        }

        MouseController.Instance.SetCursor(CursorType.Pointer);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MouseController.Instance.SetCursor(CursorType.Default);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Button button = gameObject.GetComponent<Button>();
        // The sound is skipped when DefaultButtonSound is off, or when HasButton is set and the
        // Button is missing or not interactable.
        if (!DefaultButtonSound || (HasButton && (button == null || !button.interactable)))
        {
            return;
        }

        SoundController.Instance?.PlaySound(SoundController.Instance.UIButtonClick);
    }
}

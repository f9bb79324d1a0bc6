/*
 * Plays the UI click sound once when a press that began on this slider is released, wherever the
 * mouse is then.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SliderSoundResponseScript : MonoBehaviour, IPointerDownHandler
{
    private bool mouseDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        mouseDown = true;
    }

    private void Update()
    {
        // The flag stops releases of presses that began elsewhere from playing the sound.
        if (mouseDown && Input.GetMouseButtonUp(0))
        {
            SoundController.Instance.PlaySound(SoundController.Instance.UIButtonClick, false);
            mouseDown = false;
        }
    }
}

using TMPro;
using UnityEngine;

public class UICustomAnimation : MonoBehaviour
{
    public float AlphaFadeSpeed = 0.25f;
    public float MoveYSpeed = 0.3f;
    public Vector3 MoveYPosition = new Vector3(0, 10f, 0);
    CanvasGroup canvas;
    Vector3 startPosition;

    void InitComponents()
    {
        // Zero means "not yet captured"; it is captured once so repeated enables don't stack the
        // offset.
        if (startPosition == Vector3.zero)
        {
            startPosition = transform.position;
        }

        if (canvas == null)
        {
            canvas = gameObject.GetComponentInChildren<CanvasGroup>(true);
        }
    }

    private void OnEnable()
    {
        InitComponents();
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Cancelling stops a running Hide from deactivating the object after this Show.
        LeanTween.cancel(gameObject, false);
        LeanTween.alphaCanvas(canvas, 1, AlphaFadeSpeed);
        LeanTween.move(gameObject, startPosition + MoveYPosition, MoveYSpeed);
    }

    public void Hide()
    {
        if (canvas == null) return;

        LeanTween.alphaCanvas(canvas, 0, AlphaFadeSpeed);
        // With base y 100 and offset 10, Hide ends at 90.
        LeanTween.move(gameObject, startPosition + (MoveYPosition * -1), MoveYSpeed)
            .setOnComplete(() => gameObject.SetActive(false));
    }


    void Start()
    {
        InitComponents();
    }
}

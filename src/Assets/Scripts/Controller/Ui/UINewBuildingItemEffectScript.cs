/*
 * Moves an effect object across the screen toward an action button. When it overlaps that button,
 * or after five seconds, it adds Count to the button's counter and destroys itself. Update eases
 * the position toward EndPosition and tests its own rect, kept at the current position, against
 * the button's rect captured on the first frame. One destroy coroutine waits half a second before
 * applying the count, so the counter changes once per effect.
 */
using System;
using System.Collections;
using UnityEngine;

public class UINewBuildingItemEffectScript : MonoBehaviour
{
    public UIActionButtonScript DestinationActionButton;

    public int Count = 1;

    public float LerpTime = 5;

    public Vector3 EndPosition;

    private Rect originRect = Rect.zero;
    private Rect destinationRect = Rect.zero;

    private float progress;

    private bool rectOverlaps(Rect rect1, Rect rect2)
    {
        return rect1.Overlaps(rect2);
    }

    private Coroutine destroyCoroutine;

    private IEnumerator DestroyGameObject()
    {
        yield return new WaitForSeconds(0.5f);

        if (this.DestinationActionButton != null)
        {
            // Update action button counter
            this.DestinationActionButton.Counter += Count;
        }

        this.destroyCoroutine = null;

        Destroy(this.gameObject);
    }

    private void Update()
    {
        this.progress += Time.deltaTime;

        // An EndPosition whose y is 0 counts as unset and is replaced by the destination button's
        // position.
        if (this.EndPosition.y == 0)
        {
            this.EndPosition = this.DestinationActionButton.transform.position;
        }

        // Both rects are captured while both are still zero, which is the first Update.
        if (this.originRect == Rect.zero && this.destinationRect == Rect.zero)
        {
            this.originRect = new Rect(
                transform.position.x,
                transform.position.y,
                ((RectTransform)transform).rect.width,
                ((RectTransform)transform).rect.height);

            this.destinationRect = new Rect(
                DestinationActionButton.transform.position.x,
                DestinationActionButton.transform.position.y,
                ((RectTransform)DestinationActionButton.transform).rect.width,
                ((RectTransform)DestinationActionButton.transform).rect.height);
        }

        // Lerp with factor LerpTime × deltaTime covers a fraction of the remaining distance each
        // frame, so the motion slows near the end. For example, 5 × 0.02 s closes 10% per frame.
        transform.position = Vector3.Lerp(transform.position, this.EndPosition, this.LerpTime * Time.deltaTime);

        // Update rect position for Overlaps checks
        this.originRect.position = new Vector2(this.transform.position.x, this.transform.position.y);

        // Destroy GameObject if it reaches the end and overlaps with Destination Game Object
        if (rectOverlaps(this.originRect, this.destinationRect) || this.progress > 5)
        {
            // The null check stops later overlapping frames from starting a second coroutine and
            // adding Count twice.
            if (this.destroyCoroutine == null)
            {
                this.destroyCoroutine = StartCoroutine(DestroyGameObject());
            }
        }
    }
}

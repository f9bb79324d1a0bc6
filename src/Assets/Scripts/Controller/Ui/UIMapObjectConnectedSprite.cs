/*
 * Keeps a swinging "connected" sprite on screen above its map object and scales it with distance.
 */
using UnityEngine;

public class UIMapObjectConnectedSprite : MonoBehaviour {
    public MapObject MapObjectRef;

    private void OnEnable()
    {
        // Swings between 25 and -25 degrees around the forward axis over 0.4 s, in a ping-pong
        // loop. OnDisable cancels the tween.
        LeanTween.rotateAround(this.gameObject, Vector3.forward, -25f, 0.4f).setFrom(25).setLoopPingPong();
    }

    private void OnDisable()
    {
        LeanTween.cancel(this.gameObject);
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        if (this.MapObjectRef == null)
        {
            return;
        }

        var screenPos = Camera.main.WorldToScreenPoint(this.MapObjectRef.transform.position + Vector3.up);

        // Scale is 50 divided by (camera z + screen depth), clamped to 1..2. A sum of 40 gives
        // 1.25, and a sum of 20 gives 2.5, which is clamped to 2.
        float scaleFactor = Mathf.Min(2f, Mathf.Max(1f, 50f / (Camera.main.transform.position.z + screenPos.z)));

        this.transform.position = screenPos;
        this.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
    }
}

using UnityEngine;

public static class RectTransformExtensions
{
    // Screen-space UI: position is in screen pixels and rect is relative to it.
    public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        var rect = rectTransform.rect;
        float xMin = rectTransform.position.x + rect.position.x;
        float yMin = rectTransform.position.y + rect.position.y;
        return xMin >= 0 && yMin >= 0 && xMin + rect.width <= Screen.width && yMin + rect.height <= Screen.height;
    }
}

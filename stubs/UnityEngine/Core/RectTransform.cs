// Stand-in for UnityEngine.RectTransform (Unity engine): a UI transform with anchors, pivot and size (plain stored values).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta
        {
            get => sizeDeltaValue;
            set => sizeDeltaValue = value;
        }

        // Taken as the local position in the parent (anchors at the parent's pivot).
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2Scale(sizeDeltaValue, pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDeltaValue -= offset;
                anchoredPosition += Vector2Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2Scale(sizeDeltaValue, Vector2.one - pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDeltaValue += offset;
                anchoredPosition += Vector2Scale(offset, pivot);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDeltaValue;
                if (parentTransform is RectTransform parentRect)
                {
                    Vector2 parentSize = parentRect.rect.size;
                    size += Vector2Scale(parentSize, anchorMax - anchorMin);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        private static Vector2 Vector2Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }
}

// Stand-in for UnityEngine.UI.LayoutGroup and its Horizontal/Vertical/Grid variants (Unity UI package): child list and placement helpers; no automatic layout pass.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        protected RectTransform rectTransform => transform as RectTransform;

        protected List<RectTransform> rectChildren { get; } = new List<RectTransform>();

        public virtual void CalculateLayoutInputHorizontal()
        {
            rectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    rectChildren.Add(child);
                }
            }
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual void SetLayoutHorizontal()
        {
        }

        public virtual void SetLayoutVertical()
        {
        }

        // Places the child's top-left corner at pos (measured right along x, down along y) with the given size.
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null)
            {
                return;
            }

            Vector2 sizeDelta = rect.sizeDelta;
            Vector3 localPosition = rect.localPosition;
            if (axis == 0)
            {
                sizeDelta.x = size;
                localPosition.x = pos + size * 0.5f;
            }
            else
            {
                sizeDelta.y = size;
                localPosition.y = -(pos + size * 0.5f);
            }
            rect.sizeDelta = sizeDelta;
            rect.localPosition = localPosition;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    // Only named by `using static UnityEngine.UI.GridLayoutGroup;`.
    public class GridLayoutGroup
    {
    }
}

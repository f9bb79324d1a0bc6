// Stand-in for UnityEngine.UI.LayoutGroup and its Horizontal/Vertical/Grid variants (Unity UI package): child list and placement helpers; no automatic layout pass.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

        public RectOffset padding { get; set; } = new RectOffset();

        protected RectTransform rectTransform => transform as RectTransform;

        protected List<RectTransform> rectChildren => m_RectChildren;

        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    m_RectChildren.Add(child);
                }
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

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
        public override void CalculateLayoutInputVertical()
        {
        }

        public override void SetLayoutHorizontal()
        {
        }

        public override void SetLayoutVertical()
        {
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        public override void CalculateLayoutInputVertical()
        {
        }

        public override void SetLayoutHorizontal()
        {
        }

        public override void SetLayoutVertical()
        {
        }
    }
}

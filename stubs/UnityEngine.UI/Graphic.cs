// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image and RawImage (Unity UI package): colour and sprite holders.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => fillAmountValue;
            set => fillAmountValue = Mathf.Clamp01(value);
        }
    }

    public class RawImage : MaskableGraphic
    {
    }
}

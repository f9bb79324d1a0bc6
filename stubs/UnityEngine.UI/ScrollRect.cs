// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): scroll position holder.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}

// Stand-in for UnityEngine.RectOffset (Unity engine): left/right/top/bottom padding.
namespace UnityEngine
{
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}

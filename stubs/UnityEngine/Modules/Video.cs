// Stand-in for UnityEngine.Video.VideoPlayer and VideoClip (Unity engine): no playback, only the clip that is set.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
    }

    public class VideoClip : Object
    {
    }
}

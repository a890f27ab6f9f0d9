// Stand-in for UnityEngine.Video.VideoPlayer (engine stand-in; see README): plain values; no
// video is decoded, so the end-of-clip event is never raised.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public Camera targetCamera { get; set; }
    }
}

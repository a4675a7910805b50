// Stand-in for Unity's VideoPlayer: keeps its source, play state and clock; plays nothing. The clock
// runs with game time while playing, and the end of a clip raises loopPointReached.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public class VideoClip : Object { public double length { get; set; } = 1; }

    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Texture texture { get { return targetTexture; } }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPrepared { get; private set; }
        public double time { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public double length { get { return clip != null ? clip.length : 1; } }
        public long frame { get { return (long)(time * 30); } set { time = value / 30.0; } }
        public ulong frameCount { get { return (ulong)(length * 30); } }
        public void Prepare() { isPrepared = true; if (prepareCompleted != null) prepareCompleted(this); }
        public void Play()
        {
            if (!isPrepared) Prepare();
            isPlaying = true;
            if (started != null) started(this);
        }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }
        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime * playbackSpeed;
            if (time < length) return;
            if (isLooping) time = 0; else { time = length; isPlaying = false; }
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}

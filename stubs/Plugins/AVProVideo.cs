// Stand-in for the AVProVideo plug-in (video playback): it decodes nothing; it keeps the open file, the
// play state and a clock that advances with game time while playing. An open file lasts 10 seconds; like
// the plug-in, which opens files in the background, it reports its duration from the next frame on.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public enum FileLocation
    {
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    public interface IMediaControl
    {
        bool IsPlaying();
        float GetCurrentTimeMs();
        void Seek(float timeMs);
        void Play();
        void Pause();
    }

    public class MediaPlayer : MonoBehaviour, IMediaInfo, IMediaControl
    {
        const float DurationMs = 10000;

        public FileLocation m_VideoLocation;

        string path;
        bool isPlaying, opened;
        float timeMs;

        public IMediaInfo Info { get { return this; } }
        public IMediaControl Control { get { return this; } }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            m_VideoLocation = location;
            this.path = path;
            opened = false;
            timeMs = 0;
            isPlaying = autoPlay;
            return true;
        }

        public void CloseVideo()
        {
            path = null;
            isPlaying = false;
            timeMs = 0;
        }

        public void Play()
        {
            isPlaying = path != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        void Update()
        {
            opened = path != null;
            if (!isPlaying)
                return;
            timeMs += Time.deltaTime * 1000;
            if (timeMs >= DurationMs)
            {
                timeMs = DurationMs;
                isPlaying = false;
            }
        }

        float IMediaInfo.GetDurationMs() { return opened ? DurationMs : 0; }
        bool IMediaControl.IsPlaying() { return isPlaying; }
        float IMediaControl.GetCurrentTimeMs() { return timeMs; }
        void IMediaControl.Seek(float timeMs) { this.timeMs = Mathf.Clamp(timeMs, 0, path == null ? 0 : DurationMs); }
    }

    public class DisplayUGUI : MonoBehaviour
    {
        public MediaPlayer _mediaPlayer;
    }
}

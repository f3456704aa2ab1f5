// Stand-in for Unity's UnityEngine.Video.VideoPlayer and VideoClip: plays nothing, but keeps time and reports the clip's end.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length = 5;
        public double frameRate = 30;
        public uint width = 1280;
        public uint height = 720;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip = new VideoClip(); // a blank clip, as set in the scene
        public string url;
        public bool playOnAwake = true;
        public bool isLooping;
        public RenderTexture targetTexture;
        public event EventHandler loopPointReached;

        public bool isPlaying { get; private set; }
        public double time { get; set; }
        /// <summary>
        /// The length is the clip's public field, which starts at 5 seconds. With no clip and a URL
        /// set, it is a fixed 5 seconds. Unity instead reports the real duration of the loaded
        /// video.
        /// </summary>
        public double length => clip != null ? clip.length : string.IsNullOrEmpty(url) ? 0 : 5;
        double rate => clip != null ? clip.frameRate : 30;

        public long frame
        {
            get => (long)(time * rate);
            set => time = value / rate;
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();

        public void Play() => isPlaying = length > 0;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void EngineUpdate(float dt)
        {
            base.EngineUpdate(dt);
            if (!isPlaying) return;
            time += dt;
            if (time < length) return;
            if (isLooping) time = 0;
            else { isPlaying = false; time = length; }
            loopPointReached?.Invoke(this);
        }
    }
}

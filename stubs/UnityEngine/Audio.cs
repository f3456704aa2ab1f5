// Stand-in for Unity's UnityEngine.AudioSource (the engine is not available here): it plays nothing, it only keeps time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public float time;
        bool playing;

        public bool isPlaying => playing;
        public void Play() { playing = true; time = 0f; }
        public void Stop() { playing = false; time = 0f; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }

        internal override void EngineUpdate(float dt)
        {
            if (!playing) return;
            time += dt;
            float length = clip != null ? clip.length : 0f;
            if (time >= length) { if (loop && length > 0f) time %= length; else Stop(); }
        }
    }
}

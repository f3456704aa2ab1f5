// Stand-in for Unity's UnityEngine.ParticleSystem (the engine is not available here): it emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        readonly Component[] colliders = new Component[8];
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public TriggerModule trigger => new TriggerModule(this);

        public struct TriggerModule
        {
            readonly ParticleSystem ps;
            internal TriggerModule(ParticleSystem ps) { this.ps = ps; }
            /// <summary>
            /// Only stores the collider; unlike Unity, no OnParticleTrigger callback ever follows.
            /// </summary>
            public void SetCollider(int index, Component collider) => ps.colliders[index] = collider;
        }
    }
}

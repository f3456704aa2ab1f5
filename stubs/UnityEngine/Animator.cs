// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour (the engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps parameters and the current state (the last one played); the state's normalizedTime runs 0 to 1 over one second.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "Idle";
        float time;
        public float speed = 1f;

        public bool isInitialized => gameObject != null && gameObject.activeInHierarchy;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
            return (int)h;
        }

        T Get<T>(string name) => parameters.TryGetValue(name, out var v) && v is T t ? t : default;
        /// <summary>
        /// A trigger stays set until ResetTrigger, and parameters never change the state, unlike
        /// Unity, where transitions use them and consume triggers.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
            time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void CrossFade(string stateName, float duration, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => Play(stateName, layer, normalizedTime);

        /// <summary>
        /// The layer is ignored: every layer reports the one state last played.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, time);

        internal override void EngineUpdate(float dt) => time += dt * speed;
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        public AnimatorStateInfo(string name, float normalizedTime) { this.name = name; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        public float length => 1f;
        public float speed => 1f;
        public int shortNameHash => Animator.StringToHash(name);
        public int fullPathHash => Animator.StringToHash("Base Layer." + name);
        public bool IsName(string n) => n == name || n == "Base Layer." + name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

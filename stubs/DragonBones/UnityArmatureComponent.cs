// Stand-in for the DragonBones Unity runtime: plays named animations by time only, sending START at once and COMPLETE after a fixed time.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public interface IEventDispatcher<T>
    {
        void AddDBEventListener(string type, ListenerDelegate<T> listener);
        void RemoveDBEventListener(string type, ListenerDelegate<T> listener);
    }

    public class EventObject
    {
        public const string START = "start";
        public const string COMPLETE = "complete";
        /// <summary>
        /// This stub never dispatches frame events, unlike DragonBones, which sends them with their
        /// ActionData from keyframes in the animation data.
        /// </summary>
        public const string FRAME_EVENT = "frameEvent";

        public string type;
        public string name;
        public float time;
        public AnimationState animationState;
        public ActionData actionData;
    }

    public class AnimationState
    {
        public string name;
    }

    public class ActionData
    {
        public string name;
        public UserData data;
    }

    public class UserData
    {
        public List<int> ints = new List<int>();
        public List<string> strings = new List<string>();
        public int GetInt(int index = 0) => index < ints.Count ? ints[index] : 0;
        public string GetString(int index = 0) => index < strings.Count ? strings[index] : "";
    }

    public class Armature
    {
        internal Armature(IEventDispatcher<EventObject> dispatcher) { eventDispatcher = dispatcher; }
        public IEventDispatcher<EventObject> eventDispatcher { get; }
    }

    public class Animation
    {
        // Every play of a clip lasts this long in game time.
        public const float ClipSeconds = 0.5f;
        readonly UnityArmatureComponent owner;
        AnimationState state;
        float elapsed;
        int timesLeft;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        public bool isPlaying { get; private set; }
        public string lastAnimationName { get; private set; }

        // playTimes: 0 loops for ever, below 0 plays once (the clip's own count is unknown here).
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            state = new AnimationState { name = animationName };
            lastAnimationName = animationName;
            isPlaying = true;
            elapsed = 0f;
            timesLeft = playTimes < 0 ? 1 : playTimes;
            owner.Dispatch(EventObject.START, state);
            return state;
        }

        public void Stop() => isPlaying = false;

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            elapsed += dt;
            while (isPlaying && elapsed >= ClipSeconds)
            {
                elapsed -= ClipSeconds;
                // A looping clip (timesLeft 0) sends nothing at the end of each loop here, while
                // DragonBones sends a loopComplete event each time.
                if (timesLeft == 0 || --timesLeft > 0) continue;
                isPlaying = false;
                owner.Dispatch(EventObject.COMPLETE, state);
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour, IEventDispatcher<EventObject>
    {
        readonly Dictionary<string, List<ListenerDelegate<EventObject>>> listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();

        public UnityArmatureComponent()
        {
            animation = new Animation(this);
            armature = new Armature(this);
        }

        public Animation animation { get; }
        public Armature armature { get; }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }

        internal void Dispatch(string type, AnimationState state)
        {
            if (!listeners.TryGetValue(type, out var list)) return;
            var e = new EventObject { type = type, name = state.name, animationState = state };
            foreach (var listener in list.ToArray()) listener(type, e);
        }

        void Update() => animation.Advance(Time.deltaTime);
    }
}

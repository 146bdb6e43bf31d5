// Stand-in for the Unity engine: the legacy Animation component, with no renderer behind it. One
// state plays at a time; cross-fades switch at once, and the host advances the playing state with
// Step each frame, which fires the clip's events on the creature's behaviours.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueueMode
    {
        CompleteOthers
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    /// <summary>
    /// A blank clip: no curves, only its length, its frame rate and its events.
    /// </summary>
    public class AnimationClip
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length { get; set; }
        public float frameRate { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time { get; set; }
    }

    public class Animation : Component
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private readonly Queue<AnimationState> queued = new Queue<AnimationState>();

        /// <summary>
        /// The state that plays, or null when none does.
        /// </summary>
        public AnimationState playing { get; private set; }

        public AnimationState this[string name]
        {
            get { return states.TryGetValue(name, out AnimationState state) ? state : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip, name = newName };
        }

        /// <summary>
        /// Adds the frames firstFrame to lastFrame of clip as a new clip with no events, replacing
        /// any state of that name.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
        {
            AddClip(new AnimationClip { length = (lastFrame - firstFrame) / clip.frameRate, frameRate = clip.frameRate }, newName);
        }

        public void Rewind(string name)
        {
            states[name].time = 0.0f;
        }

        /// <summary>
        /// There is no blending: the named state plays at once, and the fade length is not used.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            if (playing != null && playing != states[animation])
            {
                playing.time = 0.0f;
            }
            playing = states[animation];
            queued.Clear();
        }

        public void PlayQueued(string animation, QueueMode queue)
        {
            queued.Enqueue(states[animation]);
        }

        /// <summary>
        /// Advances the playing state by deltaTime and fires each event that it passes. When the
        /// clip ends, the next queued state starts from 0, or nothing plays.
        /// </summary>
        public void Step(float deltaTime)
        {
            AnimationState state = playing;
            if (state == null)
            {
                return;
            }

            float from = state.time;
            state.time += deltaTime;
            bool ends = state.time >= state.clip.length;
            foreach (AnimationEvent evt in state.clip.events)
            {
                if (evt.time >= from && (evt.time < state.time || ends && evt.time <= state.clip.length))
                {
                    gameObject.SendMessage(evt.functionName);
                    if (playing != state)
                    {
                        return;
                    }
                }
            }

            // A state that does not play stays at 0, so the queued one starts from there.
            if (ends)
            {
                state.time = 0.0f;
                playing = queued.Count > 0 ? queued.Dequeue() : null;
            }
        }
    }
}

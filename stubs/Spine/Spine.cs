// Stand-in for the Spine runtime (SkeletonAnimation, Spine.AnimationState, TrackEntry, Event): tracks
// advance in time and fire events and completion from skeleton data the host gives; nothing drawn.
// Not Spine's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public sealed class EventData
    {
        public string Name;
    }

    public sealed class Event
    {
        public EventData Data;
    }

    /// <summary>An animation's length and the named events it fires at their times.</summary>
    public sealed class Animation
    {
        public string Name;
        public float Duration;
        public readonly List<KeyValuePair<float, string>> Events = new List<KeyValuePair<float, string>>();

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public sealed class SkeletonData
    {
        public readonly List<Animation> Animations = new List<Animation>();

        public Animation FindAnimation(string name)
        {
            return Animations.Find(a => a.Name == name);
        }
    }

    public sealed class TrackEntry
    {
        public Animation Animation;
        public bool loop;
        public float timeScale = 1;
        public float time;
        public float endTime;
        internal bool completed;
    }

    public sealed class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        readonly SkeletonData _data;
        readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        public AnimationState(SkeletonData data) { _data = data; }

        /// <summary>Replaces what the track plays; an unknown animation name throws.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = _data?.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
            var entry = new TrackEntry { Animation = animation, loop = loop, endTime = animation.Duration };
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return _tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
        }

        /// <summary>Advances every track, firing the events passed and Complete at each end (loops wrap).</summary>
        public void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> pair in new List<KeyValuePair<int, TrackEntry>>(_tracks))
            {
                TrackEntry entry = pair.Value;
                if (entry.completed || GetCurrent(pair.Key) != entry) continue;
                float before = entry.time;
                entry.time += delta * entry.timeScale;
                float duration = entry.Animation.Duration;
                foreach (KeyValuePair<float, string> e in entry.Animation.Events)
                {
                    bool passed = entry.loop && duration > 0
                        ? Math.Floor((entry.time - e.Key) / duration) > Math.Floor((before - e.Key) / duration)
                        : before < e.Key && entry.time >= e.Key;
                    if (passed) Event?.Invoke(this, pair.Key, new Event { Data = new EventData { Name = e.Value } });
                }
                if (duration <= 0 || entry.time < duration) continue;
                int loops = (int)(entry.time / duration);
                if (entry.loop && loops <= (int)(before / duration)) continue;
                entry.completed = !entry.loop;
                Complete?.Invoke(this, pair.Key, loops);
            }
        }
    }
}

/// <summary>A Spine skeleton on a GameObject; skeletonData comes from the host.</summary>
public class SkeletonAnimation : MonoBehaviour
{
    Spine.AnimationState _state;

    public Spine.SkeletonData skeletonData;

    public Spine.AnimationState state
    {
        get { return _state ?? (_state = new Spine.AnimationState(skeletonData)); }
    }

    void Update()
    {
        // This only advances the state with Time.deltaTime. The Spine runtime's SkeletonAnimation
        // also applies the state to its skeleton and updates the world transforms, and this stub
        // has no skeleton pose for that.
        state.Update(Time.deltaTime);
    }
}

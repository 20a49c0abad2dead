// Stand-in for the Spine runtime (spine-csharp): animations on a timeline with their events, skeleton slots and atlas regions.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        public EventData data;
        public float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public override string ToString()
        {
            return data.name;
        }
    }

    public class Animation
    {
        public string name;
        public float duration;
        public Event[] events;

        public Animation(string name, float duration, params Event[] events)
        {
            this.name = name;
            this.duration = duration;
            this.events = events;
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        internal float time;
    }

    /// <summary>Plays one animation on track 0: each event fires at its time, Complete at the end of every loop.</summary>
    public class AnimationState
    {
        private readonly Animation[] animations;
        private TrackEntry current;

        public event Action<TrackEntry> Complete;

        public event Action<TrackEntry, Spine.Event> Event;

        public AnimationState(Animation[] animations)
        {
            this.animations = animations;
        }

        internal string CurrentName
        {
            get { return current == null ? null : current.animation.name; }
        }

        /// <summary>
        /// trackIndex is ignored here and each call replaces the one entry, whereas spine-csharp
        /// keeps a separate entry on each track.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Array.Find(animations, a => a.name == animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName);
            }
            current = new TrackEntry { animation = animation, loop = loop };
            return current;
        }

        /// <summary>Moves the animation on; a handler that starts another animation ends this step.</summary>
        internal void Update(float delta)
        {
            TrackEntry entry = current;
            if (entry == null || (!entry.loop && entry.time >= entry.animation.duration))
            {
                return;
            }
            float duration = entry.animation.duration;
            float loopStart = entry.loop ? (float)Math.Floor(entry.time / duration) * duration : 0f;
            float from = entry.time - loopStart;
            entry.time += delta;
            float to = entry.time - loopStart;
            if (!Fire(entry, from, to) || to < duration)
            {
                return;
            }
            if (Complete != null)
            {
                Complete(entry);
            }
            if (entry.loop && current == entry)
            {
                Fire(entry, 0f, to - duration);
            }
        }

        private bool Fire(TrackEntry entry, float from, float to)
        {
            foreach (Spine.Event e in entry.animation.events)
            {
                if (e.time >= from && e.time < to && Event != null)
                {
                    Event(entry, e);
                    if (current != entry)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    public class Attachment
    {
        public string Name;

        public Attachment(string name)
        {
            Name = name;
        }
    }

    public class RegionAttachment : Attachment
    {
        public float Width, Height;

        public RegionAttachment(string name) : base(name)
        {
        }
    }

    public class Slot
    {
        internal string name;
        public Attachment Attachment;
    }

    public class Skeleton
    {
        private readonly List<Slot> slots = new List<Slot>();

        /// <summary>Each slot starts with the skeleton's own art, an attachment named after the slot.</summary>
        public Skeleton(string[] slotNames)
        {
            foreach (string slotName in slotNames)
            {
                slots.Add(new Slot { name = slotName, Attachment = new Attachment(slotName) });
            }
        }

        public Slot FindSlot(string slotName)
        {
            return slots.Find(s => s.name == slotName);
        }
    }

    public class AtlasRegion
    {
        public string name;
        public int width, height;
    }

    public class Atlas
    {
        private readonly AtlasRegion[] regions;

        public Atlas(AtlasRegion[] regions)
        {
            this.regions = regions;
        }

        public AtlasRegion FindRegion(string regionName)
        {
            return Array.Find(regions, r => r.name == regionName);
        }
    }
}

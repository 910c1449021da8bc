// Stand-in for the Spine runtime (Spine, Spine.Unity): there is no skeleton data, so every
// animation lasts one second; SetAnimation is printed and TrackEntry.Complete fires at each end.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public string Animation;
        public bool Loop;
        internal float time;
        public event TrackEntryDelegate Complete;

        internal void Update(float dt)
        {
            if (time >= 1 && !Loop) return;
            time += dt;
            if (time < 1 - 0.0001f) return;
            if (Loop) time -= 1;
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        internal readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        readonly Object owner;

        public AnimationState(Object owner) => this.owner = owner;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Engine.Log($"anim {owner.name}{(trackIndex > 0 ? " track " + trackIndex : "")}: {animationName}");
            return tracks[trackIndex] = new TrackEntry { Animation = animationName, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.GetValueOrDefault(trackIndex);

        internal void Update(float dt)
        {
            foreach (var t in new List<TrackEntry>(tracks.Values)) t.Update(dt);
        }
    }

    public class Skeleton
    {
        readonly Object owner;
        public float A = 1;

        public Skeleton(Object owner) => this.owner = owner;
        /// <summary>
        /// This stub only logs. The Spine runtime throws when the skeleton data has no skin of that
        /// name.
        /// </summary>
        public void SetSkin(string skinName) => Engine.Log($"skin {owner.name}: {skinName}");
        public void SetSlotsToSetupPose() { }
    }

    public class Event
    {
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        AnimationState animationState;
        Skeleton skel;

        public AnimationState state => animationState ??= new AnimationState(this);
        public Skeleton skeleton => skel ??= new Skeleton(this);

        void Update() => state.Update(Time.deltaTime);
    }
}

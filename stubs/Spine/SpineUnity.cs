// Stand-in for spine-unity: the skeleton components and assets, and the attachment tools.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public float scale = 0.01f;
        public string[] slots = new string[0];
        public Animation[] animations = new Animation[0];
    }

    public class AtlasAsset : ScriptableObject
    {
        public AtlasRegion[] regions = new AtlasRegion[0];
        private Atlas atlas;

        public Atlas GetAtlas()
        {
            return atlas ?? (atlas = new Atlas(regions));
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        private Skeleton skeletonBuilt;

        public Skeleton skeleton
        {
            get { return skeletonBuilt ?? (skeletonBuilt = new Skeleton(skeletonDataAsset.slots)); }
        }
    }

    /// <summary>Its state is moved on by the frame loop, in scaled time.</summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        public bool loop;
        private AnimationState stateBuilt;

        public AnimationState state
        {
            get { return stateBuilt ?? (stateBuilt = new AnimationState(skeletonDataAsset.animations)); }
        }

        /// <summary>Setting it starts that animation on track 0 with loop.</summary>
        public string AnimationName
        {
            get { return state.CurrentName; }
            // An empty or null name throws here, where spine-unity clears track 0 instead.
            set { state.SetAnimation(0, value, loop); }
        }

        private void Update()
        {
            if (stateBuilt != null)
            {
                stateBuilt.Update(Time.deltaTime);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute
    {
        /// <summary>
        /// The arguments are dropped here; spine-unity keeps them for the inspector's slot picker.
        /// </summary>
        public SpineSlot(string startsWith, string dataField, bool containsBoundingBoxes, bool includeNone)
        {
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AtlasRegionExtensions
    {
        /// <summary>A region attachment of that name, sized region × scale.</summary>
        public static RegionAttachment ToRegionAttachment(this AtlasRegion region, string attachmentName, float scale)
        {
            return new RegionAttachment(attachmentName) { Width = region.width * scale, Height = region.height * scale };
        }
    }
}

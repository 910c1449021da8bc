/*
 * Declares player state and map kind enums, plus a helper that builds a fade-out tween for a Spine
 * skeleton.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using static DeathLoop.Common;
using Sequence = DG.Tweening.Sequence;

namespace DeathLoop
{
    public enum eState
    {
        Idle,
        Run,
        Jump,
        Dash,
        IdleCrawl,
        Crawl,
        Stun,
        Die

    }

    public enum TypeMap
    {
        Room,
        House,
        School
    }
    

    public static class Common
    {
        /// <summary>
        /// The getter supplies the start value, so a partly faded skeleton goes from its current
        /// alpha to zero over one second.
        /// </summary>
        public static Tween FadeOutSpine(this SkeletonAnimation skeletonAnimation)
        {
            return DOTween.To(() => skeletonAnimation.skeleton.A,
                x => skeletonAnimation.skeleton.A = x, 0, 1); 
        }
    }
}

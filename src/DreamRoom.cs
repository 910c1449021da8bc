/*
 * Opens the dream room by running base Init, locking input and flipping the player to face left.
 * It plays a one-shot sleep animation, and 2 seconds later switches to a looping sit and starts
 * conversation "CV3", which unlocks input when it ends.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace DeathLoop
{
    public class DreamRoom : Map
    {
        public override void Init()
        {
            base.Init();
            // This must come after base.Init, which sets disableAction back to false.
            GameManager.Instance.disableAction = true;
            GameManager.Instance.player.anim.transform.localScale = new Vector3(-1, 1, 1);
            var anim = GameManager.Instance.player.anim;
            anim.state.SetAnimation(0, "Sleep_Sitting", false);
            DOVirtual.DelayedCall(2f, () =>
            {
                anim.state.SetAnimation(0, "Sitting", true);
                ConversationManager.Instance.StartSequence("CV3", onSequenceEnd: () =>
                {
                    GameManager.Instance.disableAction = false;
                });
            });
        }
    }
}

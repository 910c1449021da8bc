/*
 * Map that locks player input, points the camera at the Spine character playing a looping computer
 * animation, and after three seconds starts the "DocThoai" conversation. When it ends, a sleep
 * animation and effect play and the map completes two seconds later.
 */
using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    public class RealityRoom : Map
    {
        public Spine.Unity.SkeletonAnimation animPlayer;
        public Transform pointVfx;

        public override void Init()
        {
            base.Init();
            GameManager.Instance.disableAction = true;
            Camera.main.GetComponent<CameraFollow>().target = animPlayer.transform;
            animPlayer.state.SetAnimation(0, "Computer_Using", true);
            DOVirtual.DelayedCall(3f, () =>
            {
                ConversationManager.Instance.StartSequence("DocThoai", null, () =>
                {
                    // Locks input again for the closing animation, whatever state the conversation
                    // left it in.
                    GameManager.Instance.disableAction = true;
                    animPlayer.state.SetAnimation(0, "Sleep_Sitting", false);
                    EffectManager.Instance.CreatedEffect("Sleep", pointVfx.position);
                    DOVirtual.DelayedCall(2f, CompleteMap);
                }); 
            });
        }

        public override void CompleteMap()
        {
            base.CompleteMap();
        }
    }
}

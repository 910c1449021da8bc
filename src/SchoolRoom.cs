/*
 * School map intro: sets the global light to full, hides the player's light spot, locks input and
 * halves the background volume, then chains timed conversations. After CV5 the player is turned
 * and the camera moves to the bully. After Bully the camera returns to the player. After CV6 input
 * is unlocked and the bully starts following. Each step begins only when the previous
 * conversation's completion callback runs.
 */
using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    public class SchoolRoom : Map
    {
        public Transform bullyPos;
        public Bully bullyScript;
        
        public override void Init()
        {
            base.Init();
            GameManager.Instance.globalLight.intensity = 1f;
            GameManager.Instance.player.lightSpot.SetActive(false);
            GameManager.Instance.cameraFollow.target = GameManager.Instance.player.transform;
            GameManager.Instance.disableAction = true;
            SoundManager.Instance.SetVolumeBackground(.5f);
            DOVirtual.DelayedCall(1.5f, () =>
            { 
                ConversationManager.Instance.StartSequence("CV5", null, () =>
                {
                    // A negative x scale mirrors the character so it faces the other way.
                    GameManager.Instance.player.anim.transform.localScale = new Vector3(-1, 1, 1);
                    GameManager.Instance.cameraFollow.target = bullyPos;
                    DOVirtual.DelayedCall(1f, () =>
                    {
                        ConversationManager.Instance.StartSequence("Bully", null, () =>
                        {
                            GameManager.Instance.cameraFollow.target = GameManager.Instance.player.transform;
                            DOVirtual.DelayedCall(.5f, () =>
                            {
                                ConversationManager.Instance.StartSequence("CV6", null, () =>
                                {
                                    GameManager.Instance.disableAction = false;
                                    bullyScript.StartFollow();
                                });
                            });
                        });
                    });
                });
            });
        }
    }
}

/*
 * On the player's first entry into its trigger, runs the schoolyard bully sequence. It switches
 * music, clamps the camera to this area, locks input, resets the player and moves bully1 to its
 * point. After the "Bully1" conversation, input unlocks and the two bullies throw at random for
 * about ten seconds. Then the friend runs in, talks and calls, and the global light ramps up
 * before a mask fragment appears and the current map completes. Each step after the conversation
 * is nested in the previous step's callback, so their order is fixed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DeathLoop
{
    public class SchoolTrigger : MonoBehaviour
    {
        private bool isTriggered;
        public Bully bully1, bully2;
        public Vector3 downLeft, topRight;
        public Transform bullyPoint1, friendMove;
        public Spine.Unity.SkeletonAnimation friend;
        public AudioClip warClip;
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player") && !isTriggered)
            {
                // Set before anything else, so re-entering the trigger never restarts the
                // sequence.
                isTriggered = true;
                SoundManager.Instance.StopBackground();
                SoundManager.Instance.PlaySfx("school_bgm_yard_start");
                GameManager.Instance.cameraFollow.SetupBoudaryCam(downLeft, topRight, 9);
                GameManager.Instance.disableAction = true;
                GameManager.Instance.player.ResetPlayer();
                // Starts the war music 1.2 seconds in, after the yard sound effect has begun.
                DOVirtual.DelayedCall(1.2f, () => { SoundManager.Instance.PlayBackground(warClip); });
                ConversationManager.Instance.StartSequence("Bully1", null, () =>
                {
                    GameManager.Instance.disableAction = false;
                    // First throw after 1 second, then every 1.5 seconds; within the 10-second
                    // window that gives throws at about 1, 2.5, 4, 5.5, 7 and 8.5 seconds, plus
                    // possibly one at 10 depending on which timer fires first.
                    InvokeRepeating(nameof(Throw), 1, 1.5f);
                    DOVirtual.DelayedCall(10f, () =>
                    {
                        CancelInvoke(nameof(Throw));
                        friend.state.SetAnimation(0, "Run", true);
                        friend.transform.DOMoveX(friendMove.position.x, 3f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            friend.state.SetAnimation(0, "Discourage", false);
                            ConversationManager.Instance.StartSequence("Friend", null, () =>
                            {
                                friend.state.SetAnimation(0, "Call", false);
                                SoundManager.Instance.PlaySfx("alo");
                                DOVirtual.DelayedCall(1f, () => { SoundManager.Instance.PlaySfx("banh"); });
                                DOVirtual.DelayedCall(2f, () =>
                                {
                                    SoundManager.Instance.PlaySfx("trans");
                                    SetLight().OnComplete(() =>
                                    {
                                        GameManager.Instance.maskCanvas.SetFrag(1);
                                        DOVirtual.DelayedCall(3f, () =>
                                        {
                                            GameManager.Instance.currentMap.CompleteMap();
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                // Runs right away, alongside the conversation rather than after it; Stand is
                // called when the one-second move ends.
                bully1.transform.DOMoveX(bullyPoint1.position.x, 1f).OnComplete(() => { bully1.Stand(); });
            }
        }

        private void Throw()
        {
            // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1, an
            // even chance for each bully.
            if (Random.Range(0, 2) == 0)
            {
                bully1.Throw();
            }
            else
            {
                bully2.Throw();
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            // Vẽ đường biên bằng đường thẳng (Wire Square bị lỗi góc nghiêng)
            // Tính 4 đỉnh hình chữ nhật trong không gian 3D
            Vector3 v1 = new Vector3(topRight.x, downLeft.y, downLeft.z);
            Vector3 v2 = new Vector3(downLeft.x, topRight.y, downLeft.z);

            Gizmos.DrawLine(downLeft, v1);
            Gizmos.DrawLine(v1, topRight);
            Gizmos.DrawLine(topRight, v2);
            Gizmos.DrawLine(v2, downLeft);
        }

        private Tween SetLight()
        {
            float value = 1f;
            float endValue = 3.5f;
            float duration = 3f;
            // Tweens a local value from 1 to 3.5 linearly over 3 seconds and copies it into the
            // global light on each update; halfway through, the intensity is 2.25. The tween is
            // returned so the caller can chain OnComplete.
            return DOTween.To(() => value, x => value = x, endValue, duration).OnUpdate(() =>
            {
                GameManager.Instance.globalLight.intensity = value;
            }).SetEase(Ease.Linear);
        }
    }
}

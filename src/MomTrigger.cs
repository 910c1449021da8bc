/*
 * Plays a one-time ending when the player first enters: input locks, the player resets, any
 * remaining ghost fades out, and the "Mom" conversation starts. The player then runs linearly to
 * playerStandPos. Each step chains from the previous one's completion: hug, a 1-second pause, a
 * sound, a 3-second light ramp, a mask change, and a further 3 seconds before the map completes.
 * Counted from entry that is 1.5 + 1 + 3 + 3 = 8.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    public class MomTrigger : MonoBehaviour
    {
        /// <summary>
        /// Nothing here clears this flag, so the sequence runs only once per trigger instance.
        /// </summary>
        public bool isTriggered;
        public Transform playerStandPos;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !isTriggered)
            {
                isTriggered = true;
                GameManager.Instance.disableAction = true;
                GameManager.Instance.player.ResetPlayer();
                // No ghost remains when the jump scare killed the player after it appeared.
                FindFirstObjectByType<Ghost>()?.Disappear();
                ConversationManager.Instance.StartSequence("Mom");
                GameManager.Instance.player.anim.state.SetAnimation(0, "Run_to_Hug", true);

                // Only X moves, so the player keeps their height while running to the stand point.
                GameManager.Instance.player.transform.DOMoveX(playerStandPos.position.x, 1.5f)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        GameManager.Instance.player.anim.state.SetAnimation(0, "Hug", false);
                        DOVirtual.DelayedCall(1, () =>
                        {
                            SoundManager.Instance.PlaySfx("trans");
                            SetLight().OnComplete(() =>
                            {
                                GameManager.Instance.maskCanvas.SetFrag(0);
                                DOVirtual.DelayedCall(3, () =>
                                {
                                    // CompleteMap is called on whichever map is current, which is
                                    // where progression to the next map happens.
                                    GameManager.Instance.currentMap.CompleteMap();
                                });
                            });
                        });
                    });
            }
        }


        /// <summary>
        /// Tweens a captured local and copies it into the global light each update; returning the
        /// Tween lets the caller chain OnComplete.
        /// </summary>
        private Tween SetLight()
        {
            // Ramps from the house's dim 0.25 up to 3.5 over 3 seconds.
            float value = 0.25f;
            float endValue = 3.5f;
            float duration = 3f;

            // Hàm này trả về trực tiếp Tween
            return DOTween.To(
                () => value,
                x => value = x,
                endValue,
                duration
            )
            .OnUpdate(() => {
                GameManager.Instance.globalLight.intensity = value;
            })
            .SetEase(Ease.Linear);
        }
    }
}

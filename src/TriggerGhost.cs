/*
 * On the player's first entry this locks input, resets the player to face left and turns off
 * lightWC. After 0.5 seconds a ghost spawns, frozen, and the camera follows it as it moves to
 * ghostMove over 1 second. After another 0.5 seconds the camera returns to the player and
 * "CV_GhostAppear" plays, about 2 seconds after entry in total. When the conversation ends, the
 * ghost starts chasing and input unlocks.
 */
using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{

    public class TriggerGhost : MonoBehaviour
    {
        public Transform spawnPoint;
        /// <summary>
        /// Ghost clears this flag when it kills the player, so the ambush replays on the next
        /// entry.
        /// </summary>
        public bool isTriggered;
        public Transform ghostMove;
        public GameObject lightWC;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !isTriggered)
            {
                isTriggered = true;
                GameManager.Instance.disableAction = true;
                GameManager.Instance.player.ResetPlayer();
                GameManager.Instance.player.anim.transform.localScale = new Vector3(-1, 1, 1);
                lightWC.SetActive(false);
                
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    var ghost = Instantiate(GameManager.Instance.ghostPrefab, spawnPoint.position, Quaternion.identity);
                    // This back-reference is how the ghost re-arms this trigger.
                    ghost.triggerGhost = this;
                    // Keeps the ghost from chasing during the intro; StartFollow turns it back on.
                    ghost.isCanAction = false;
                    // The camera follows the ghost until it has reached ghostMove and the
                    // half-second pause has passed.
                    GameManager.Instance.cameraFollow.target = ghost.transform;
                    ghost.transform.DOMove(ghostMove.position, 1)
                    .OnComplete(() =>
                    {
                        DOVirtual.DelayedCall(0.5f, () =>
                        {
                            GameManager.Instance.cameraFollow.target = GameManager.Instance.player.transform;
                            ConversationManager.Instance.StartSequence("CV_GhostAppear", onSequenceEnd: () =>
                            {
                                ghost.StartFollow();
                                GameManager.Instance.disableAction = false;
                            });
                        });
                    });
                });
            }
        }
    }
}

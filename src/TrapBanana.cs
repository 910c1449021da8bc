/*
 * One-shot trap: the first player contact stuns the player and destroys the trap object.
 */
using UnityEngine;

namespace DeathLoop
{
    public class TrapBanana : MonoBehaviour
    {
        private bool isTriggered;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !isTriggered)
            {
                // Guards against a second trigger call before Destroy takes effect at the end of
                // the frame.
                isTriggered = true;
                GameManager.Instance.player.Stun();
                Destroy(gameObject);
            }
        }
    }
}

/*
 * Completes the current map each time a player-tagged collider enters this trigger.
 */
using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    public class TriggerDoor : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                GameManager.Instance.currentMap.CompleteMap();
            }
        }
    }
}

/*
 * Kills the player, with no death callback, when a Player-tagged collider enters this trigger.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace DeathLoop
{
    public class GhostJumpScare : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.CompareTag("Player"))
                GameManager.Instance.player.Dead(null);
        }

    }
}

/*
 * When the player enters the trigger, the ghost appears and the trigger's collider is disabled so
 * it fires once. The ghost then moves at a fixed speed toward a target point on each physics step,
 * and is hidden once within half a unit of it.
 */
using UnityEngine;

namespace DeathLoop
{
    public class TriggerGhostJumpScare : MonoBehaviour
    {
        private bool startMove = true;
        public float speed;
        public Transform ghost;
        public Transform targetPoint;
        public Transform pointVfx;
        private Collider2D coll;

        private void Start()
        {
            // Resets startMove to false, so nothing moves until the trigger fires despite the
            // field's true initializer.
            startMove = false;
            coll = GetComponent<Collider2D>();
        }

        private void FixedUpdate()
        {
            if (startMove)
            {
                if (Vector2.Distance(ghost.position, targetPoint.position) < 0.5f)
                {
                    ghost.gameObject.SetActive(false);
                }
                ghost.position = Vector3.MoveTowards(ghost.position, targetPoint.position, speed * Time.fixedDeltaTime);
            }
        }

        private void JumpScare()
        {
            ghost.gameObject.SetActive(true);
            coll.enabled = false;
            startMove = true;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                JumpScare();
            }
        }
    }
}

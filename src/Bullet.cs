using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Flies from the throw point to where the target stood and stuns the player it touches.
    /// </summary>
    public class Bullet : MonoBehaviour
    {
        public float speed = 10;

        public void ThrowBullet(Transform pointThrow, Transform target)
        {
            transform.position = pointThrow.position;
            float duration = Vector3.Distance(pointThrow.position, target.position) / speed;
            transform.DOMove(target.position, duration).SetEase(Ease.Linear).OnComplete(() => Destroy(gameObject));
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                GameManager.Instance.player.Stun();
                transform.DOKill();
                Destroy(gameObject);
            }
        }
    }
}

using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Attack turns on the hit box, a trigger tagged Weapon, for attackTime seconds.
    /// </summary>
    public class Weapon : MonoBehaviour
    {
        public Collider2D hitBox;
        public float attackTime = 0.2f;

        public void Attack()
        {
            hitBox.enabled = true;
            DOVirtual.DelayedCall(attackTime, () => hitBox.enabled = false);
        }
    }
}

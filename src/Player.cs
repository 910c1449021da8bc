/*
 * Adds an E-key interaction on top of Character, where a nearby switch takes priority over a held
 * weapon. ResetPlayer returns animation, collider baseline, movement flags, speed and velocity to
 * their defaults, and Respawn applies it after the base respawn.
 */
using UnityEngine;

namespace DeathLoop
{
    public class Player : Character
    {
        public Switch currentSwitch;
        public Weapon currentWeapon;
        public GameObject lightSpot;
        protected override void Update()
        {
            base.Update();

            // E is read directly here rather than through the movement config, and this method
            // does not check disableAction.
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (currentSwitch)
                {
                    currentSwitch.SwitchLight();
                }
                else if (currentWeapon)
                {
                    currentWeapon.Attack();
                }
            }
        }

        public void ResetPlayer()
        {
            state.SetAnimation(eState.Idle);
            // State.SetAnimation does nothing if the state is already Idle, so this call restarts
            // the idle animation regardless.
            anim.state.SetAnimation(0, animIdle, true);
            // The collider's current bounds and offset become the new originals.
            sizeOrigin = col.bounds.size;
            offsetOrigin = col.offset;
            isDash = false;
            isCanDash = true;
            isCrawl = false;
            isStun = false;
            speedMultiple = 1f;
            speed = originSpeed;
            body.velocity = Vector2.zero;
        }

        public override void Respawn(Vector2 posSpawn)
        {
            base.Respawn(posSpawn);
            ResetPlayer();
        }
    }

}

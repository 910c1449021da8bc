/*
 * Moves a 2D body on calls from a controller, and each frame picks its animation from what the
 * body does. In the air it plays Jump; on the ground it plays Crawl or IdleCrawl while crawling,
 * and otherwise Run or Idle, by horizontal speed. Dash, Stun and Die each set a flag that pauses
 * this choice and refuses every move call, and the flag clears in that animation's end callback.
 * Crawling halves the collider and the speed. Die respawns the body at the current map's spawn
 * point before the callbacks run.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Moves a body with run, jump, dash and crawl, and keeps its State in step with what the body
    /// does; Dash, Stun and Die play to their end before the state follows the body again.
    /// </summary>
    public class Character : MonoBehaviour
    {
        [Header("Animation")]
        public SkeletonAnimation anim;
        public string animIdle, animRun, animJump, animDash, animIdleCrawl, animCrawl, animStun, animDie;
        /// <summary>
        /// Built in Awake from this character and anim, so anim must be assigned before Awake runs.
        /// </summary>
        public State state;

        [Header("Movement")]
        public BoxCollider2D col;
        public Rigidbody2D body;
        public float speed = 6;
        public float originSpeed;
        public float speedMultiple = 1;
        public float crawlMultiple = 0.5f;
        public float jumpForce = 10;
        public float dashSpeed = 12;
        public float dashCooldown = 1.5f;
        public Vector2 sizeOrigin, offsetOrigin;
        public bool isDash, isCanDash = true, isCrawl, isStun, isDead;

        private void Awake()
        {
            state = new State(this, anim);
            // Recorded once here; DownCrawl and UpCrawl read these values.
            originSpeed = speed;
            sizeOrigin = col.size;
            offsetOrigin = col.offset;
        }

        protected virtual void Update()
        {
            if (isDash || isStun || isDead)
            {
                return;
            }
            bool moving = Mathf.Abs(body.velocity.x) > 0.01f;
            if (!IsGrounded())
            {
                state.SetAnimation(eState.Jump);
            }
            else if (isCrawl)
            {
                state.SetAnimation(moving ? eState.Crawl : eState.IdleCrawl);
            }
            else
            {
                state.SetAnimation(moving ? eState.Run : eState.Idle);
            }
        }

        private bool IsGrounded()
        {
            Bounds b = col.bounds;
            // The ray starts 0.01 below the collider's bottom, so it cannot hit the character's
            // own collider, and it reaches 0.05 further, so the ground must be within about 0.06
            // of the feet.
            return Physics2D.Raycast(new Vector2(b.center.x, b.min.y - 0.01f), Vector2.down, 0.05f);
        }

        private bool CanMove => !isDash && !isStun && !isDead;

        public void MoveLeft() => Move(-1);
        public void MoveRight() => Move(1);

        private void Move(float dir)
        {
            if (!CanMove)
            {
                return;
            }
            // The character faces by the Spine object's x scale, which also mirrors its children,
            // such as the weapon.
            anim.transform.localScale = new Vector3(dir, 1, 1);
            // For example, speed 6 gives 6 units a second, or 3 while crawling with crawlMultiple
            // 0.5; vertical speed is kept.
            body.velocity = new Vector2(dir * speed * speedMultiple, body.velocity.y);
        }

        public void MoveKeyUp()
        {
            if (CanMove)
            {
                body.velocity = new Vector2(0, body.velocity.y);
            }
        }

        public void HandleJump()
        {
            if (CanMove && !isCrawl && IsGrounded())
            {
                body.velocity = new Vector2(body.velocity.x, jumpForce);
            }
        }

        public void Dash()
        {
            if (!CanMove || !isCanDash || isCrawl)
            {
                return;
            }
            isDash = true;
            isCanDash = false;
            // The dash goes the way the character faces, at 12 units a second by default.
            body.velocity = new Vector2(anim.transform.localScale.x * dashSpeed, body.velocity.y);
            state.SetAnimation(eState.Dash, null, () =>
            {
                // The flag clears when the Dash animation ends, and MoveKeyUp then stops
                // horizontal motion.
                isDash = false;
                MoveKeyUp();
            });
            // The cooldown counts from the start of the dash, not its end.
            DOVirtual.DelayedCall(dashCooldown, () => isCanDash = true);
        }

        public void DownCrawl()
        {
            if (isCrawl || !CanMove || !IsGrounded())
            {
                return;
            }
            isCrawl = true;
            speedMultiple = crawlMultiple;
            // Half height with the bottom edge kept where it was.
            col.size = new Vector2(sizeOrigin.x, sizeOrigin.y / 2);
            // For example, the player's 1 by 2 box with offset 1 becomes 1 by 1 with offset 0.5,
            // still rising from y 0.
            col.offset = new Vector2(offsetOrigin.x, offsetOrigin.y - sizeOrigin.y / 4);
        }

        public void UpCrawl()
        {
            if (!isCrawl)
            {
                return;
            }
            isCrawl = false;
            speedMultiple = 1;
            col.size = sizeOrigin;
            col.offset = offsetOrigin;
        }

        public void Stun()
        {
            if (isDead)
            {
                return;
            }
            isStun = true;
            // A stun ends a running dash, but isCanDash still waits for that dash's cooldown.
            isDash = false;
            body.velocity = new Vector2(0, body.velocity.y);
            state.SetAnimation(eState.Stun, null, () => isStun = false);
        }

        public void Dead(Action callback)
        {
            if (isDead)
            {
                return;
            }
            isDead = true;
            body.velocity = Vector2.zero;
            state.SetAnimation(eState.Die, null, () =>
            {
                // After the Die animation the body moves to the current map's spawn point, then
                // the caller's callback runs, then ActionOnRespawn.
                Respawn(GameManager.Instance.currentMap.spawnPoint.position);
                callback?.Invoke();
                GameManager.Instance.ActionOnRespawn?.Invoke();
            });
        }

        public virtual void Respawn(Vector2 posSpawn)
        {
            transform.position = posSpawn;
            body.velocity = Vector2.zero;
            isDead = false;
        }

        public void ChangeSkin(string skin)
        {
            anim.skeleton.SetSkin(skin);
            // Resets the slots so the new skin's attachments show.
            anim.skeleton.SetSlotsToSetupPose();
        }
    }
}

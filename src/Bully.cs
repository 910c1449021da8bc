/*
 * Drives a Spine-animated chaser that stays idle until StartFollow is called. It then walks right
 * along X at a fixed speed, plays a repeating sound, and grabs once it is within 6 units of the
 * player. A Weapon hit pauses it through a delayed resume targeted at this object, and Stand
 * cancels that resume together with the sound. Touching the player kills them, and Throw launches
 * a bullet from pointThrow at the player.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace DeathLoop
{
    public class Bully : MonoBehaviour
    {
        /// <summary>
        /// Every skeleton here gets the same base animation in SetState, while Throw picks one of
        /// them at random.
        /// </summary>
        public SkeletonAnimation[] bullyAnims;
        public float startSpeed;
        public bool isCanAction = true;
        public float currentSpeed;
        public string currentAnim;
        public Transform playerTransform;
        public Transform pointThrow;
        public float timeStopBlock = 1;

        private void Start()
        {
            Debug.Log(213213);
            // The serialized default of true is overridden here, so the bully does nothing until
            // StartFollow runs.
            isCanAction = false;
            playerTransform = GameManager.Instance.player.transform;
            SetState("Idle");
        }

        public void StartFollow()
        {
            isCanAction = true;
            currentSpeed = startSpeed;
            // The first call comes after 2 seconds and then repeats every 5 seconds until Stand
            // cancels it.
            InvokeRepeating("PlayAloSound", 2, 5);
        }

        void PlayAloSound()
        {
            SoundManager.Instance.PlaySfx("aloalo");
        }

        private void FixedUpdate()
        {
            if (isCanAction)
            {
                Move();

                // This measures full 3D distance, and a single grab ends movement because Grab
                // clears isCanAction.
                if (Vector3.Distance(transform.position, playerTransform.position) < 6)
                {
                    Grab();
                }
            }
        }

        public void Grab()
        {
            SetState("Grab", false);
            isCanAction = false;
            // The bully slides only along X to the player's current x over 0.5 seconds, keeping
            // its own height.
            transform.DOMoveX(playerTransform.position.x, 0.5f);
        }

        private void Move()
        {
            SetState("Walk");
            // Movement is always rightward in world X; for example, speed 4 with fixedDeltaTime
            // 0.02 adds 0.08 per physics step.
            transform.position = new Vector3(transform.position.x + currentSpeed * Time.fixedDeltaTime, transform.position.y, transform.position.z);
        }

        public void Stop()
        {
            isCanAction = false;
            currentSpeed = startSpeed;
            SetState("Block", false);
            // Targets this bully so Stand can cancel the resume.
            DOVirtual.DelayedCall(timeStopBlock, () =>
            {
                isCanAction = true;
            }).SetTarget(this);
        }

        public void SetState(string animName, bool isLoop = true)
        {
            // Skipping identical names stops Walk from restarting on every FixedUpdate; the
            // current animation is then left playing.
            if(currentAnim != animName)
            {
                foreach(var anim in bullyAnims)
                    anim.state.SetAnimation(0, animName, isLoop);  

                currentAnim = animName;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.CompareTag("Weapon"))
            {
                Stop();
            }    
            else if(collision.CompareTag("Player")) 
            {
                GameManager.Instance.player.Dead(null);
            }
        }

        public void Stand()
        {
            isCanAction = false;
            currentSpeed = 0;
            this.DOKill();
            CancelInvoke("PlayAloSound");
            SetState("Idle");
        }

        public void Throw()
        {
            // Track 1 layers the throw over the base animation on track 0 instead of replacing it.
            bullyAnims[Random.Range(0, bullyAnims.Length)].state.SetAnimation(1, "Throw", false);
            var bullet = Instantiate(GameManager.Instance.bulletPrefab, pointThrow.position, Quaternion.identity);
            bullet.ThrowBullet(pointThrow, GameManager.Instance.player.transform);
        }
    }
}

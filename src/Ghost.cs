/*
 * Runs a chasing ghost that waits until StartFollow. It then flies straight at the player with
 * speed growing toward maxSpeed and grabs within 6 units. A LightBulb contact starts that bulb's
 * flicker and pauses the ghost for timeStopLight seconds. A player contact kills the player, and
 * the death callback re-arms the spawning trigger and removes the ghost. Disappear is also hooked
 * to the game manager's respawn event from Start until OnDestroy. It cancels tweens targeted at
 * this ghost, blocks further contacts, fades the skeleton out, and then destroys the object.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

namespace DeathLoop
{
    public class Ghost : MonoBehaviour
    {
        public float minSpeed;
        public float maxSpeed;
        public float currentSpeed;
        private Transform playerTransform;
        public bool isDead;
        public SkeletonAnimation ghostAnim;
        public TriggerGhost triggerGhost;
        public float timeStopLight = 1f;
        /// <summary>
        /// This starts at 0, so a sound plays on the first physics step; it keeps counting even
        /// while the ghost is paused or fading.
        /// </summary>
        private float ghostSoundCounter;
        public bool isCanAction = true;
        public string currentAnim;

        private void Start()
        {
            playerTransform = GameManager.Instance.player.transform;
            SetState("Ghost_Idle");
            GameManager.Instance.ActionOnRespawn += Disappear;
        }

        private void OnDestroy()
        {
            GameManager.Instance.ActionOnRespawn -= Disappear;
        }

        public void StartFollow()
        {
            isCanAction = true;
            currentSpeed = minSpeed;
        }

        private void FixedUpdate()
        {
            if(isCanAction)
            {
                Move();

                if (Vector3.Distance(transform.position, playerTransform.position) < 6)
                {
                    Grab();
                }
            }

            ghostSoundCounter -= Time.fixedDeltaTime;
            if (ghostSoundCounter <= 0)
            {
                ghostSoundCounter = UnityEngine.Random.Range(2f, 5f);
                // The integer Range excludes its upper bound, so this picks ghost_1 or ghost_2.
                SoundManager.Instance.PlaySfx($"ghost_{UnityEngine.Random.Range(1, 3)}");
            }
        }

        private void Move()
        {
            SetState("Ghost_Fast");
            // MoveTowards never overshoots, so the ghost stops exactly on the player's position.
            transform.position = Vector3.MoveTowards(transform.position, playerTransform.position, currentSpeed * Time.fixedDeltaTime);
            // Speed grows by 0.7 per second; for example, minSpeed 2 reaches 2.7 after one second,
            // capped at maxSpeed.
            currentSpeed = Mathf.Min(maxSpeed, currentSpeed + Time.fixedDeltaTime * 0.7f);
        }

        public void Stop()
        {
            isCanAction = false;
            // Resetting to minSpeed restarts the acceleration after every light hit.
            currentSpeed = minSpeed;
            SetState("Ghost_Scare");
            // The ghost resumes on its own after timeStopLight seconds; a second bulb hit in that
            // window queues another resume. Disappear cancels them.
            DOVirtual.DelayedCall(timeStopLight, () =>
            {
                isCanAction = true;
            }).SetTarget(this);
        }

        public void Disappear()
        {
            this.DOKill();
            isCanAction = false;
            // isDead makes OnTriggerEnter2D ignore contacts while the fade plays.
            isDead = true;
            ghostAnim.FadeOutSpine().OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }

        public void Grab()
        {
            SetState("Ghost_Grab", false);
            isCanAction = false;
            transform.DOMove(playerTransform.position, 0.5f);
            SoundManager.Instance.PlaySfx("ghost_attack");
        }

        public void SetState(string animName, bool loop = true)
        {
            if(currentAnim != animName)
            {
                ghostAnim.state.SetAnimation(0, animName, loop);
                currentAnim = animName;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (isDead)
                return;

            if (collision.CompareTag("Player"))
            {
                GameManager.Instance.player.Dead(() =>
                {
                    // Clearing the flag lets the same TriggerGhost spawn a new ghost when the
                    // player passes it again.
                    triggerGhost.isTriggered = false;
                    Disappear();
                });
            }
            else if (collision.CompareTag("LightBulb"))
            {
                collision.GetComponent<LightBulb>().FlickerToOff();
                Stop();
            }    
        }
    }

}

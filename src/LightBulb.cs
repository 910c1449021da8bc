using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Toggled by a switch; when a ghost touches it, it flickers and goes out.
    /// </summary>
    public class LightBulb : MonoBehaviour
    {
        [Header("References")]
        public bool onStart;
        public GameObject lightOn;
        public GameObject[] lightSpot;
        private Collider2D lightColl;

        [Header("Settings")]
        public float flickerDuration = 1.5f;  // Tổng thời gian flicker
        public float minSpeed = 0.05f;
        public float maxSpeed = 0.2f;

        private Coroutine flickerCoroutine;

        private void Start()
        {
            // Cached before SetState, which uses it.
            lightColl = GetComponent<Collider2D>();
            SetState(onStart);
        }

        public void Switch(bool value)
        {
            // Dừng Coroutine flicker nếu nó đang chạy vì người chơi nhấn switch,
            // giúp switch luôn có độ ưu tiên cao hơn ma.
            if (flickerCoroutine != null)
            {
                // The handle is not cleared here, so a later FlickerToOff stops an already
                // finished coroutine and does nothing.
                StopCoroutine(flickerCoroutine);
            }

            SetState(value);
        }

        private void SetState(bool value, bool lightCollState = true)
        {
            if (lightOn != null)
                lightOn.SetActive(value);

            if (lightCollState)
                lightColl.enabled = value;

            foreach (var light in lightSpot)
            {
                if (light != null)
                    light.SetActive(value);
            }
        }

        #region Flicker Action
        [ContextMenu("Test Flicker")]
        public void FlickerToOff()
        {
            // Nếu có Coroutine cũ, dừng lại để chạy cái mới
            if (flickerCoroutine != null) StopCoroutine(flickerCoroutine);
            flickerCoroutine = StartCoroutine(FlickerProcess());
        }

        private IEnumerator FlickerProcess()
        {
            float timer = 0f;
            // Collider goes off at once so the ghost is not stopped again while the bulb flickers.
            lightColl.enabled = false; 
            // Vòng lặp chính: Chớp cho đến khi hết thời gian
            while (timer < flickerDuration)
            {
                bool state = Random.value > 0.5f;
                
                // false leaves the collider disabled while only the visuals flash.
                SetState(state, false);

                float waitTime = Random.Range(minSpeed, maxSpeed);
                yield return new WaitForSeconds(waitTime);

                // The last wait can run past flickerDuration by up to maxSpeed seconds.
                timer += waitTime;
            }

            // Picks GhostOffLight1 or GhostOffLight2, because the int overload of Random.Range
            // excludes the max.
            EffectManager.Instance.CreatedEffect($"GhostOffLight{Random.Range(1, 3)}", transform.position);

            SoundManager.Instance.PlaySfx("light_off");

            // Ends dark with no collider; only a later Switch turns it on again.
            SetState(false, false);

            flickerCoroutine = null;
        }

        #endregion
    }

}

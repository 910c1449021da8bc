/*
 * Wall switch that registers itself as the player's current switch while the player is inside its
 * trigger, showing a guide text, and unregisters on exit. SwitchLight flips its state, plays an
 * effect and a sound, passes the new state to the bulb and shows the matching on or off graphic.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DeathLoop
{
    public class Switch : MonoBehaviour
    {
        public LightBulb lightBulb;
        public GameObject lightSpot;
        public bool state;
        public GameObject switchOn;
        public GameObject switchOff;
        public TMP_Text guidelineText;

        public void SwitchLight()
        {
            EffectManager.Instance.CreatedEffect("SwitchLight", transform.position);
            SoundManager.Instance.PlaySfx("switch");
            // After this toggle, switchOn is shown exactly when state is true and switchOff
            // exactly when it is false.
            state = !state;
            lightBulb.Switch(state);
            switchOn.SetActive(state);
            switchOff.SetActive(!state);
        }

        public void LightSpot(bool state)
        {
            lightSpot.SetActive(state);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                GameManager.Instance.player.currentSwitch = this;
                guidelineText.gameObject.SetActive(true);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                GameManager.Instance.player.currentSwitch = null;
                guidelineText.gameObject.SetActive(false);
            }
        }
    }
}

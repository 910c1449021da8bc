/*
 * Dims the global light to 0.25 after base Init and turns on the player's light spot. It then
 * locks input, runs conversation "CV4" after 1.5 seconds, and unlocks input when that conversation
 * ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace DeathLoop
{
    public class HouseRoom : Map
    {
        public override void Init()
        {
            base.Init();
            // This must follow base.Init, which resets the intensity to 1.
            GameManager.Instance.globalLight.intensity = 0.25f;
            GameManager.Instance.player.lightSpot.SetActive(true);
            GameManager.Instance.disableAction = true;

            DOVirtual.DelayedCall(1.5f, () =>
            {
                ConversationManager.Instance.StartSequence("CV4", onSequenceEnd: () =>
                {
                    GameManager.Instance.disableAction = false;
                });
            });
        }

        public override void CompleteMap()
        {
            base.CompleteMap();   
        }
    }
}

/*
 * Looks up an effect by name in effects and instantiates it at the given position with no
 * rotation. It then schedules the copy's destruction after a new Option's timeDestroy. An unknown
 * name logs an error and spawns nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Spawns a named particle effect and removes it after Option's timeDestroy.
    /// </summary>
    public class EffectManager : MonoBehaviour
    {
        public static EffectManager Instance;
        public List<EffectGame> effects;

        private void Awake()
        {
            Instance = this;
        }

        public void CreatedEffect(string name, Vector3 position)
        {
            EffectGame effectGame = effects.Find(e => e.name == name);
            if (effectGame == null)
            {
                Debug.LogError("Không tìm thấy effect: " + name);
                return;
            }
            ParticleSystem effect = Instantiate(effectGame.effect, position, Quaternion.identity);
            Destroy(effect.gameObject, new Option().timeDestroy);
        }
    }
}

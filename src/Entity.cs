/*
 * Plain data holders: Option bundles optional scale and position with offset, lifetime and
 * scale-rate values, and EffectGame names a particle system for inspector lists.
 */
using System;
using UnityEngine;

namespace DeathLoop
{
    public class Option
    {
        public bool isDontDestroy;
        public bool isTransform;
        public Vector3? startScale;
        public Vector3? position;
        public Vector3 offset = Vector3.zero;
        public float timeDestroy = 2;
        public float scaleRate = 1;
    }

    [Serializable]
    public class EffectGame {
        public string name;
        public ParticleSystem effect;
    }
}

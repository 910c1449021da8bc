/*
 * Editor asset listing the home and gameplay music tracks plus named sound effects; GetAudioClip
 * returns the clip of the first entry whose name matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeathLoop
{
    [CreateAssetMenu(menuName = "SoundSetting", fileName = "SoundSettings")]
    public class SoundSetting : ScriptableObject
    {
        public AudioClip backgroundHome;
        public AudioClip backgroundGamePlay;
        public List<SoundElement> sounds;
        public AudioClip GetAudioClip(string name) => sounds.Find(s => s.soundName == name).clip;
    }
    [System.Serializable]
    public class SoundElement
    {
        public string soundName;
        public AudioClip clip;
    }
}

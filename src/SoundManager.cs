/*
 * Scene-wide audio hub reached through a static Instance that is set in Awake and cleared in
 * OnDestroy. One source holds the current background track and another plays overlapping one-shot
 * effects. Named effects are looked up in a SoundSetting asset.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace DeathLoop
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;
        public AudioSource typingSource, sfxSource, backgroundSource;
        public SoundSetting setting;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public void SetVolumeBackground(float value)
        {
            backgroundSource.volume = value;
        }

        public void PlayBackgroundHome() => PlayBackground(setting.backgroundHome);
        public void PlayBackgroundGamePlay() => PlayBackground(setting.backgroundGamePlay);

        public void PlayBackground(AudioClip clip)
        {
            // A missing clip leaves the current background playing rather than clearing it.
            if (!clip)
            {
                return;
            }
            backgroundSource.clip = clip;
            backgroundSource.Play();
        }

        public void PlaySfx(AudioClip clip)
        {
            if (!clip)
            {
                return;
            }
            // PlayOneShot lets effects overlap without replacing the source's assigned clip.
            sfxSource.PlayOneShot(clip);
        }

        public void PlaySfx(string name)
        {
            var clip = setting.GetAudioClip(name);
            PlaySfx(clip);
        }

        public void StopBackground()
        {
            backgroundSource.Stop();
        }
    }
}

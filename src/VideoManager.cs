/*
 * Plays clips on one VideoPlayer over a screen object. PlayVideo shows the screen, and it is
 * hidden when a clip reaches its end through the loopPointReached subscription made in Start and
 * removed in OnDestroy. The intro and outro helpers set the clip directly and play it, leaving the
 * screen object as it is.
 */
using UnityEngine;
using UnityEngine.Video;

namespace DeathLoop
{
    public class VideoManager : MonoBehaviour
    {
        public GameObject screenVideo;
        public VideoPlayer videoMain;
        public VideoClip introClip, outroClip;

        private void Start()
        {
            videoMain.loopPointReached += OnVideoFinished;
        }
        
        private void OnDestroy()
        {
            // Hủy đăng ký để tránh Crash khi chuyển Scene
            if (videoMain != null)
            {
                videoMain.loopPointReached -= OnVideoFinished;
            }
        }

        public void PlayVideo(VideoClip clip = null)
        {
            if (videoMain.isPlaying)
            {
                StopVideo();
            }
            // A null argument replays the clip already assigned; if none is assigned, nothing is
            // shown or played.
            if (clip)
            {
                videoMain.clip = clip;
            }

            if (videoMain.clip == null)
            {
                return;
            }
            screenVideo.SetActive(true);
            videoMain.Play();
        }

        public void StopVideo()
        {
            videoMain.Stop();
        }

        public void PlayIntroVideo()
        {
            if (videoMain.isPlaying)
            {
                StopVideo();
            }
            videoMain.clip = introClip;
            videoMain.Play();
        }

        public void PlayOutroVideo()
        {
            if (videoMain.isPlaying)
            {
                StopVideo();
            }
            videoMain.clip = outroClip;
            videoMain.Play();
        }
        
        /// <summary>
        /// loopPointReached handler: hides the screen when any clip played on videoMain reaches its
        /// end.
        /// </summary>
        void OnVideoFinished(VideoPlayer vp)
        {
            Debug.Log("Finish video");
            screenVideo.SetActive(false);
        }
    }
}

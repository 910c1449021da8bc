/*
 * Home screen: the play button starts the game through the game manager, the quit button closes
 * the application, and the home music plays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeathLoop
{
    public class PanelHome : MonoBehaviour
    {
        public Button playBtn, quitBtn;
        public AudioClip homeBGM;
        
        private void Awake()
        {
            playBtn.onClick.AddListener(StartGame);
            quitBtn.onClick.AddListener(() => { Application.Quit(); });
        }

        private void Start()
        {
            SoundManager.Instance.PlayBackground(homeBGM);
        }

        /// <summary>
        /// Replays the home music each time the panel is re-enabled, skipping it while no sound
        /// manager instance is registered.
        /// </summary>
        private void OnEnable()
        {
            if(SoundManager.Instance != null) SoundManager.Instance.PlayBackground(homeBGM);
        }

        private void OnDestroy()
        {
            
        }

        private void StartGame()
        {
            GameManager.Instance.StartGame();
        }
    }
}

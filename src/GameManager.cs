using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace DeathLoop
{
    /// <summary>
    /// Holds the scene's shared parts and moves through the maps in play order behind a fade; after
    /// the last map it plays the outro and shows the home panel again.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        [Header("Scene")]
        public Player player;
        public CameraFollow cameraFollow;
        public Light2D globalLight;
        public QuestionManager questionManager;
        public MaskCanvas maskCanvas;
        public FadeScene fadeScene;
        public VideoManager videoManager;
        public GameObject panelHome;

        [Header("Prefabs")]
        public Map[] maps;
        public Ghost ghostPrefab;
        public Bullet bulletPrefab;

        [Header("State")]
        public Map currentMap;
        public int mapIndex;
        // Locked on the home screen; each map's Init frees it.
        public bool disableAction = true;
        public Action ActionOnRespawn;

        private void Awake()
        {
            Instance = this;
        }

        public void StartGame()
        {
            panelHome.SetActive(false);
            maskCanvas.Reset();
            videoManager.PlayVideo(videoManager.introClip);
            mapIndex = 0;
            SpawnMap();
        }

        public void SpawnMap()
        {
            fadeScene.FadeInVertical(() =>
            {
                if (currentMap)
                {
                    Destroy(currentMap.gameObject);
                }
                if (mapIndex >= maps.Length)
                {
                    currentMap = null;
                    videoManager.PlayVideo(videoManager.outroClip);
                    panelHome.SetActive(true);
                }
                else
                {
                    currentMap = Instantiate(maps[mapIndex]);
                    currentMap.Init();
                }
                fadeScene.FadeOutVertical();
            });
        }
    }
}

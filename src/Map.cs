/*
 * Base for each level. Init points the main camera at the player within this map's bounds and
 * zoom, then resets light, sound, player state and position. It also ends any conversation and
 * applies an optional skin. Subclasses call base.Init first and then add their own setup.
 * CompleteMap advances mapIndex and has the game manager spawn the next map with input locked.
 */
using DG.Tweening;
using UnityEngine;

namespace DeathLoop
{
    public class Map : MonoBehaviour
    {
        [Header("Setup")]
        public Transform spawnPoint;
        /// <summary>
        /// downLeft and topRight are the opposite corners of the camera boundary, also drawn by the
        /// gizmo below.
        /// </summary>
        public Vector3 downLeft;
        public Vector3 topRight;
        public string title;
        public bool isShowTitle;
        public SoundSetting soundSetting;
        public float orthographicSize = 9;
        public string skinPlayer = "";
        public GameObject intro;

        public virtual void Init()
        {
            CameraFollow cam = Camera.main.gameObject.GetComponent<CameraFollow>();
            cam.SetupBoudaryCam(downLeft, topRight, orthographicSize);
            cam.target = GameManager.Instance.player.transform;
            SoundManager.Instance.SetVolumeBackground(1);

            GameManager.Instance.globalLight.intensity = 1;
            GameManager.Instance.player.ResetPlayer();
            // Input is re-enabled here, so subclasses that want it locked must set it after
            // calling base.Init.
            GameManager.Instance.disableAction = false;
            GameManager.Instance.player.transform.position = spawnPoint.position;
            ConversationManager.Instance.EndSequence();
            SoundManager.Instance.setting = soundSetting;
            SoundManager.Instance.PlayBackgroundGamePlay();

            // A null or empty skin name leaves the player's current skin unchanged.
            if (skinPlayer != null && skinPlayer != "")
            {
                GameManager.Instance.player.ChangeSkin(skinPlayer);
            }
        }

        public virtual void CompleteMap()
        {
            GameManager.Instance.mapIndex++;
            GameManager.Instance.player.ResetPlayer();
            // Input stays locked until the next map's Init clears it.
            GameManager.Instance.disableAction = true;
            GameManager.Instance.SpawnMap();
        }


        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            // The two missing corners reuse downLeft.z, so the rectangle is drawn flat at that
            // depth.
            Vector3 downRight = new Vector3(topRight.x, downLeft.y, downLeft.z);
            Vector3 topLeft = new Vector3(downLeft.x, topRight.y, downLeft.z);
            Gizmos.DrawLine(downLeft, downRight);
            Gizmos.DrawLine(downRight, topRight);
            Gizmos.DrawLine(topRight, topLeft);
            Gizmos.DrawLine(topLeft, downLeft);
        }
    }

}

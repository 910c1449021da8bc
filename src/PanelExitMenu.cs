using UnityEngine;
using UnityEngine.UI;

namespace DeathLoop
{
    /// <summary>
    /// Toggles the pause menu and keeps player input locked while it is open.
    /// </summary>
    public class PanelExitMenu : MonoBehaviour
    {
        private bool isTurnOn;
        private bool wasDisabled;
        public GameObject panelMenu;

        public void CheckStateMenu()
        {
            if (isTurnOn)
            {
                SetStateMenu(false);
            }
            else
            {
                SetStateMenu(true);
            }
        }

        public void SetStateMenu(bool value)
        {
            isTurnOn = value;
            panelMenu.SetActive(value);
            if (value)
            {
                wasDisabled = GameManager.Instance.disableAction;
            }
            // Closing gives back a lock a scripted scene held when the menu opened, unless the
            // scene has lifted it since.
            GameManager.Instance.disableAction = value || (wasDisabled && GameManager.Instance.disableAction);
        }
    }
}

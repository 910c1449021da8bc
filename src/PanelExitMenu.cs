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
            // Closing always sets disableAction false, whatever had disabled it before.
            GameManager.Instance.disableAction = value;
        }
    }
}

/*
 * Editor asset holding the player's key bindings as one serializable group of KeyCodes for four
 * directions, jump and dash.
 */
using UnityEngine;

namespace DeathLoop
{
    [CreateAssetMenu(menuName = "PlayerInput", fileName = "PlayerInputSetting")]
    public class PlayerInputSetting : ScriptableObject
    {
        public Keyboard playerInput;
        
        
    }
    [System.Serializable]
    public class Keyboard
    {
        public KeyCode up;
        public KeyCode left;
        public KeyCode down;
        public KeyCode right;
        public KeyCode jump;
        public KeyCode dash;
    }
}

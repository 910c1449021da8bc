/*
 * Declares an empty player settings asset type creatable from the editor menu.
 */
using UnityEngine;

namespace DeathLoop
{
    [CreateAssetMenu(menuName = "PlayerSetting", fileName = "PlayerSetting")]
    public class PlayerSetting : ScriptableObject
    {
        
    }
}

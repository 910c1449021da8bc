using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Base for whatever drives a Character.
    /// </summary>
    public class Controller : MonoBehaviour
    {
        public Character character;
    }
}

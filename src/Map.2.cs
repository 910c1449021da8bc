using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Base for levels: Init sets up the scene and CompleteMap loads the next map through
    /// GameManager.
    /// </summary>
    public class Map : MonoBehaviour
    {
        public virtual void Init()
        {
            
        }

        /// <summary>
        /// Overrides must call base to keep the map advancing.
        /// </summary>
        public virtual void CompleteMap()
        {
            GameManager.Instance.LoadMap();
        }
    }
}

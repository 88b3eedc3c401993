using UnityEngine;

namespace TextureLoader
{
    /// <summary>
    /// A cover widget's holder; its cover counts as visible while the object is active.
    /// </summary>
    public class CoverLoader : MonoBehaviour
    {
        public bool Visible
        {
            get { return gameObject.activeInHierarchy; }
        }
    }
}

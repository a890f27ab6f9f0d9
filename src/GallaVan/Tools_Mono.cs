/*
 * Creates a persistent GameObject with this component the first time mono is read, so
 * non-component code can start coroutines on it. DontDestroyOnLoad keeps it across scene loads,
 * and Unity's null check creates a new one if it was destroyed.
 */
using UnityEngine;
namespace GallaVan
{
    class Tools_Mono : MonoBehaviour
    {
        static MonoBehaviour _mono;
        public static MonoBehaviour mono
        {
            get
            {
                if (_mono == null)
                {
                    _mono = new GameObject("U3d.C_Tools.Mono").AddComponent<Tools_Mono>();
                    DontDestroyOnLoad(_mono.gameObject);
                }
                return _mono;
            }
        }
    }

}

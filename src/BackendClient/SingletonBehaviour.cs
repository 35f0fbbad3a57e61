using UnityEngine;

namespace BackendClient
{
    /// <summary>
    /// The store client's name for the game's singleton base; the lookup lives in the global
    /// SingletonBehaviour, so both names share one implementation.
    /// </summary>
    public class SingletonBehaviour<T> : global::SingletonBehaviour<T> where T : MonoBehaviour
    {
    }
}

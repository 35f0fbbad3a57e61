using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind behaviours. Instance is looked up lazily: the first read, and
/// any read after the cached component was destroyed, finds the live T in the scene. Nothing is
/// set in Awake, so subclasses (Map, ResourcesManager) may declare their own private Awake.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed component compares equal to null, so a rebuilt scene is found again.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}

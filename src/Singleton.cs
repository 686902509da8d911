using UnityEngine;

/// <summary>
/// Base for scene-wide managers: Instance is the scene's one T, found on first use and kept until
/// that object is destroyed, then found again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T sInstance;
    public static T Instance
    {
        get
        {
            // A destroyed object compares equal to null, so the next scene's T is found again.
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<T>();
            }
            return sInstance;
        }
    }
}

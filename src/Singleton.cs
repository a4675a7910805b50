/*
 * Generic component base where the first awakened T on its object becomes the static Instance, and
 * later ones are ignored.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance { get { return instance; } }

    public void Awake()
    {
        if (instance == null) instance = GetComponent<T>();
    }
}

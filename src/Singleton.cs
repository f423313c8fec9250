/*
 * Generic base that keeps one object of type T across scene loads. Instance finds an existing
 * scene object on first read under a lock, and Awake adopts the first object that wakes, marks it
 * DontDestroyOnLoad and destroys later copies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;
    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {

                    // If no object of type T exists, _instance stays null and the next read
                    // searches the scene again.
                    _instance = (T)FindObjectOfType(typeof(T));


                    // When copies exist, the error is logged but the first found object is still
                    // returned.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                                       " - there should never be more than 1 singleton!" +
                                       " Reopening the scene might fix it.");
                        return _instance;
                    }
                }

                return _instance;
            }
        }
    }

    public virtual void Awake()
    {
        // A second object of type T that wakes while another is registered removes its whole
        // GameObject.
        if (FindObjectsOfType(typeof(T)).Length > 1 && this != _instance)
        {
            Destroy(gameObject);
        }

        if (_instance == null)
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
}

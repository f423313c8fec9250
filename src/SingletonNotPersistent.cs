/*
 * Gives each derived type a scene instance that is found on first use. The first Instance access
 * searches the loaded scene, logs an error if more than one exists, and caches the result. A
 * destroyed cached object compares equal to null, so the next access searches again.
 */
using UnityEngine;
public class SingletonNotPersistent<T> : MonoBehaviour where T : MonoBehaviour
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
					_instance = (T)FindObjectOfType(typeof(T));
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
}

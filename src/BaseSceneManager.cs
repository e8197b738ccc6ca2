/*
 * The first read of Instance finds a T in the scene and caches it; a null result is searched for
 * again on each read.
 */
using UnityEngine;

public class BaseSceneManager<T> : MonoBehaviour where T:BaseSceneManager<T> {

	static private T s_instance;

	public static T Instance
	{
		get 
		{ 
			if (s_instance == null)
			{
				s_instance = GameObject.FindObjectOfType<T>();
			}
			return s_instance;
		}
	}
}

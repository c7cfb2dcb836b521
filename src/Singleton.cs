/*
 * Lazily resolves one instance of T: the cached one if set, otherwise the first T found in the
 * scene, otherwise a new GameObject named after the type with a fresh T added. The cache is static
 * per closed type T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;
	
	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if(instance == null)
				{
					GameObject new_instance = new GameObject();
					
					new_instance.name = typeof(T).ToString();
					new_instance.AddComponent<T>();
					
					instance = new_instance.GetComponent<T>();
				}
			}			
			return instance;
		}
	}
}

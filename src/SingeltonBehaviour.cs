using UnityEngine;

/// <summary>
/// T must be the deriving class itself, so instance returns that type.
/// </summary>
public abstract class SingeltonBehaviour<T> : MonoBehaviour where T : SingeltonBehaviour<T>
{
	private static T privateInstance = null;
	
	public static T instance
	{
		get
		{
			// Uses an object already in the scene if there is one, and creates a new GameObject
			// only if none is found. Init runs here for an object found, and in Awake for one
			// created.
			if (privateInstance == null)
			{
				privateInstance = FindObjectOfType(typeof(T)) as T;
				if (privateInstance == null)
				{
					Debug.LogWarning("No instance of " + typeof(T).ToString() + " found, one will be automatically instantiated.");
					privateInstance = new GameObject("Singelton " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
					
					if (privateInstance == null)
					{
						Debug.LogError("Something bad happened when trying to instantiate " + typeof(T).ToString());
					}
				}
				else
				{
					privateInstance.Init();
				}
			}

			return privateInstance;
		}
	}
	
	private void Awake()
	{
		// Later objects of the same type leave the first one as instance and are not destroyed.
		if (privateInstance == null)
		{
			privateInstance = this as T;
			privateInstance.Init();
		}
	}
	
	public virtual void Init() {}

	private void OnApplicationQuit()
	{
		// release reference on exit
		privateInstance = null;
	}
}

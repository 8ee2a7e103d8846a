/*
 * Keeps per-prefab pools of inactive GameObjects so that spawning reuses a parked instance before
 * creating a new one. Awake fills the pools from settings. Spawn pops or instantiates an instance,
 * places it, activates it and tracks it as active. Recycle starts a coroutine that waits out an
 * optional delay, then pushes the instance back, deactivates it and reparents it under the group.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


[Serializable]
public class PrefabInstanceSettings
{
	public GameObject prefab;
	/// <summary>
	/// Number of inactive instances created for this prefab when the pools are built; zero or less
	/// creates none.
	/// </summary>
	public int initalPoolSize;
}

public class InstanceGroup : MonoBehaviour
{
	public List<PrefabInstanceSettings> settings;
	private HashSet<GameObject> activeInstances;
	private Dictionary<GameObject, Stack<GameObject>> cachedInstances;
	/// <summary>
	/// Maps an active instance's instance ID to the prefab it came from, so recycling finds the
	/// right stack.
	/// </summary>
	private Dictionary<int, GameObject> activeCacheMap;
	private Dictionary<GameObject, int> activeInstanceCount;
	/// <summary>
	/// Holds each pending instance with the time it may be recycled, or -1 to recycle it at once;
	/// there is one entry per pending instance.
	/// </summary>
	private Dictionary<GameObject, float> recycleQueue;

	// Cached references
	private Transform cachedTransform;

	// Messages
	private void Awake()
	{
		cachedTransform = transform;
		// Registers in Awake so other objects can find the group by name early, and builds the
		// pools here too, so Spawn and Recycle work from then on.
		InstanceManager.RegisterGroup(this);
		BuildPools();
	}


	private void BuildPools()
	{
		activeInstances = new HashSet<GameObject>();
		cachedInstances = new Dictionary<GameObject, Stack<GameObject>>();
		activeCacheMap = new Dictionary<int, GameObject>();
		activeInstanceCount = new Dictionary<GameObject, int>();
		recycleQueue = new Dictionary<GameObject, float>();

		foreach (PrefabInstanceSettings setting in settings)
		{
			if (setting.prefab != null)
			{
				cachedInstances[setting.prefab] = new Stack<GameObject>();
				// Add throws if the same prefab appears twice in settings.
				activeInstanceCount.Add(setting.prefab, 0);
				for (int i = 0; i < setting.initalPoolSize; ++i)
				{
					GameObject instance = Instantiate(setting.prefab, Vector3.zero, Quaternion.identity) as GameObject;
					instance.transform.parent = cachedTransform;
					instance.SetActive(false);
					cachedInstances[setting.prefab].Push(instance);
				}
			}
        }
	}


	public GameObject Spawn(GameObject prefab, Vector3? position = null, Quaternion? rotation = null)
	{
		Vector3 _position = position != null ? position.Value : Vector3.zero;
		Quaternion _rotation = rotation != null ? rotation.Value : Quaternion.identity;


		Stack<GameObject> cache = GetCache(prefab.gameObject);
		// An empty pool falls back to a fresh Instantiate, and that instance is not parented under
		// the group until it is recycled.
		GameObject instance = cache.Count > 0 ? cache.Pop() : Instantiate(prefab.gameObject) as GameObject;
		Transform instanceTransform = instance.GetComponent<Transform>();
		instanceTransform.position = _position;
		instanceTransform.rotation = _rotation;
		activeInstances.Add(instance);

		activeInstanceCount[prefab]++;
		activeCacheMap[instance.GetInstanceID()] = prefab;
		instance.SetActive(true);
		// Sent after SetActive(true), to the instance and its children; receivers are optional.
		instance.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);

		return instance;
	}


	public void Recycle(GameObject instance, float delay = 0)
	{
		StartCoroutine(RecycleInternal(instance, delay));
	}


	private IEnumerator RecycleInternal(GameObject instance, float delay = 0f)
	{
		float recycleTime;
		// A second Recycle for an instance already waiting can only move its time earlier, and
		// then ends; the first coroutine rereads the queue each frame. Example: Recycle(x, 5) at
		// time 10 queues 15, and Recycle(x, 1) at time 12 lowers it to 13.
		if (recycleQueue.TryGetValue(instance, out recycleTime))
		{
			recycleQueue[instance] = Mathf.Min(recycleTime, Time.time + delay);
			yield break;
		}

		if (delay > 0)
		{
			recycleQueue.Add(instance, Time.time + delay);
		}
		else
		{
			recycleQueue.Add(instance, -1);
		}

		if (recycleQueue.TryGetValue(instance, out recycleTime))
		{
			while (Time.time < recycleQueue[instance])
			{
				yield return null;
			}
		}
		recycleQueue.Remove(instance);
		
		GameObject cacheKey;
		// Only an instance still marked active goes back to a pool, so recycling twice, or
		// recycling an object this group did not spawn, leaves the pools unchanged.
		if (activeInstances.Remove(instance) && activeCacheMap.TryGetValue(instance.GetInstanceID(), out cacheKey))
		{
			activeInstanceCount[cacheKey]--;

			Stack<GameObject> cache;
			if (cachedInstances.TryGetValue(cacheKey, out cache))
			{
				cache.Push(instance);
				instance.SendMessage("OnRecycle", SendMessageOptions.DontRequireReceiver);
				instance.SetActive(false);
				instance.GetComponent<Transform>().parent = cachedTransform;
			}
		}
	}


	private Stack<GameObject> GetCache(GameObject prefab)
	{
		Stack<GameObject> cache;

		if (!cachedInstances.TryGetValue(prefab, out cache))
		{
			var newPoolItem = new PrefabInstanceSettings();
			newPoolItem.prefab = prefab;
			// An unknown prefab is also appended to settings, with a pool size of zero.
			settings.Add(newPoolItem);
			cache = new Stack<GameObject>();
			cachedInstances.Add(prefab, cache);
			activeInstanceCount.Add(prefab, 0);
		}

		return cache;
	}
}

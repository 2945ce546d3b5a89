/*
 * Keeps reusable, inactive copies of prefabs under one container that persists across scenes,
 * keyed by prefab name. Feed registers a prefab and can pre-fill its queue. Fetch dequeues or
 * creates an instance and activates it. Release deactivates the instance, moves it under the
 * container and queues it again. Instances are renamed to their key, which is how Release finds
 * their queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameObjectPool
{
	private static GameObjectPool instance;

	private Dictionary<string, GameObject> prefabMap;
	private Dictionary<string, Queue<GameObject>> poolMap;
	private GameObject poolContainer;
	
	private GameObjectPool()
	{
		prefabMap = new Dictionary<string, GameObject>();
		poolMap = new Dictionary<string, Queue<GameObject>>();
		poolContainer = new GameObject("Pool");
		// Kept across scene loads, as the pool itself is.
		UnityEngine.Object.DontDestroyOnLoad(poolContainer);
	}
	
	public static GameObjectPool Instance
	{
		get
		{
			// Created on first access, which also creates the Pool container object.
			if (instance == null)
			{
				instance = new GameObjectPool();
			}
			return instance;
		}
	}

	public void Clear()
	{
		// Only queued instances are destroyed; fetched instances are not tracked by the pool.
		foreach (Queue<GameObject> gos in poolMap.Values)
		{
			foreach(GameObject go in gos)
			{
				try
				{
					UnityEngine.Object.Destroy(go);
				}
				catch (Exception)
				{
					// nothing
				}
			}
		}
		prefabMap.Clear();
		poolMap.Clear();
	}

	public void Feed(GameObject prefab)
	{
		Feed(prefab, 0);
	}
	
	public void Feed(GameObject prefab, int fillSize)
	{
		Queue<GameObject> queue = null;
		// Feeding the same name again keeps the first prefab and only adds instances.
		if(!poolMap.ContainsKey(prefab.name))
		{
			poolMap[prefab.name] = queue = new Queue<GameObject>();
			prefabMap[prefab.name] = prefab;
		}
		else
		{
			queue = poolMap[prefab.name];
		}
		
		for(int i=0; i<fillSize; i++)
		{
			queue.Enqueue(CreateInstance(prefab.name));
		}
	}

	private GameObject CreateInstance(string name)
	{
		GameObject newGo = UnityEngine.Object.Instantiate(prefabMap[name]) as GameObject;
		newGo.SetActiveRecursively(false);
		// The name is reset so Instantiate's "(Clone)" suffix is dropped and Release can map the
		// instance back to its key.
		newGo.name = name;
		newGo.transform.parent = poolContainer.transform;
		return newGo;
	}
	
	public GameObject Fetch(string name)
	{
		if(!prefabMap.ContainsKey(name))
		{
			throw new ArgumentException(String.Format("no prefab found under \"{0}\"", name));
		}

		Queue<GameObject> queue = poolMap[name];
		// When every instance is out, one more is created, so a fed name still yields an object.
		if(queue.Count == 0)
		{
			queue.Enqueue(CreateInstance(name));
		}

		GameObject instance = queue.Dequeue();
		instance.SetActiveRecursively(true);

		return instance;
	}
	
	public void Release(GameObject instance)
	{
		try
		{
			if(instance == null)
				return;

			// The empty catch swallows this exception and any other, so an object that was never
			// pooled is left untouched.
			if(!prefabMap.ContainsKey(instance.name))
				throw new ArgumentException(String.Format("no prefab found under \"{0}\"", instance.name));

			instance.SetActiveRecursively(false);
			instance.transform.parent = poolContainer.transform;
			instance.transform.position = Vector3.zero;

			poolMap[instance.name].Enqueue(instance);
		} catch
		{
		}
	}
}

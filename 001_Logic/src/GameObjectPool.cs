/*
 * Keeps inactive copies of prefabs, keyed by prefab name, for reuse. Awake builds one Pool per
 * named prefab under this transform and registers the first instance as Instance. Grab takes the
 * most recently released copy, unparents it and usually activates it. Release deactivates a copy
 * and puts it back under the pool holder. Lookups are by GameObject name, so only objects that
 * keep their prefab's name can be returned.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Lorrevia/GameObjectPool")]
public class GameObjectPool : MonoBehaviour {
	
	[System.Serializable]
	public class PoolInitInfo {
		public GameObject Prefab;
		[Range(1, 100)]
		public int StartSize = 5;
	}
	
	private class Pool {
		private List<GameObject> data;
		private GameObject prefab;
		private Transform parent;
		private int startSize;
		
		public Pool(int startSize, GameObject prefab, Transform parent)
		{
			// The field keeps the raw size for growth in Grab. Only the initial fill uses the
			// clamped value.
			this.startSize = startSize;
			if (startSize < 0)
				startSize = 0;
			data = new List<GameObject>(startSize);
			this.prefab = prefab;
			this.parent = parent;
			fill(startSize);
		}
		
		private void fill(int count)
		{
			if (prefab == null)
				return;
			for (int i = 0; i < count; i++)
			{
				var obj = Instantiate(prefab) as GameObject;
				if (obj != null)
				{
					// Copies are renamed to the prefab name so that Release can find their pool by
					// name.
					obj.name = prefab.name;
					obj.SetActive(false);
					obj.transform.parent = parent;
					data.Add(obj);
				}
			}
		}
		
		public GameObject Grab()
		{
			return Grab(true);
		}
		
		public GameObject Grab(bool activate)
		{
			if (data.Count <= 0)
				fill(Mathf.Max(1, startSize / 4));

			var p = data[data.Count - 1];
			if (p == null)
				return null;
			p.transform.parent = null;
			data.RemoveAt(data.Count - 1);
			if (activate)
				p.SetActive(true);
			return p;
		}
		
		public void Release(GameObject poolOBJ)
		{
			poolOBJ.SetActive(false);
			poolOBJ.transform.parent = this.parent;
			data.Add(poolOBJ);
		}
	}
	
	public PoolInitInfo[] Prefabs;
	
	Dictionary<string, Pool> poolHash;
	
	private static GameObjectPool instance;
	public static GameObjectPool Instance { get { return instance; } }
	
	void Awake()
	{
		if (instance == null)
			instance = this;
		poolHash = new Dictionary<string, Pool>();
		foreach (var item in Prefabs)
		{
			// When several entries share a prefab name, only the first one gets a pool.
			if (!poolHash.ContainsKey(item.Prefab.name))
			{
				poolHash.Add(item.Prefab.name, new Pool(item.StartSize, item.Prefab, transform));
			}
		}
	}
	
	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
	
	public GameObject Grab(GameObject obj)
	{
		// When no pool matches, a fresh copy is instantiated, and Unity's clone naming usually
		// keeps it from matching a pool on Release.
		GameObject poolOBJ = Grab(obj.name);
		if (poolOBJ != null)
			return poolOBJ;
		else // just instantiate the object
		{
			poolOBJ = Instantiate(obj) as GameObject;
			poolOBJ.SetActive(true);
			return poolOBJ;
		}
	}
	
	public GameObject Grab(string prefabName)
	{
		if (poolHash.ContainsKey(prefabName))
			return poolHash[prefabName].Grab();
		return null;
	}
	
	public GameObject Grab(string prefabName, bool activate)
	{
		if (poolHash.ContainsKey(prefabName))
			return poolHash[prefabName].Grab(activate);
		return null;
	}
	
	/// <summary>
	/// Returns false for names with no pool, and the caller keeps the object.
	/// </summary>
	public bool Release(GameObject poolOBJ)
	{
		if (poolHash.ContainsKey(poolOBJ.name))
		{
			poolOBJ.SetActive(false);
			poolOBJ.transform.parent = transform;
			poolHash[poolOBJ.name].Release(poolOBJ);
			return true;
		}
		return false;
	}
}

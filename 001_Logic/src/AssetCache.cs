/*
 * Loads assets from one bundle in streaming assets and serves them through a static cache. The
 * static constructor opens the bundle and starts a coroutine on a persistent helper object. The
 * coroutine reads the asset name list and, on 64-bit systems, preloads each listed asset into the
 * pool with up to three loads in flight, then destroys the helper. Load checks the pool before the
 * bundle, and LoadAll filters the name list by prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

public class AssetCache
{
	private static AssetBundle assetBundle;

	private static Dictionary<string, UnityEngine.Object> assetPool;

	private static string[] assetList;

	private static bool initialized;

	private static List<KeyValuePair<string, AssetBundleRequest>> requests;

	public static bool Initialized => true;

	static AssetCache()
	{
		assetPool = new Dictionary<string, UnityEngine.Object>();
		initialized = false;
		requests = new List<KeyValuePair<string, AssetBundleRequest>>();
		string bundlePath = Application.streamingAssetsPath + "/Assets.unity3d";
		assetBundle = AssetBundle.CreateFromFile(bundlePath);
		initialized = true;
		if (assetBundle == null)
		{
			Debug.LogError("Could not load Asset Cache Bundle!");
			return;
		}
		GameObject preloader = new GameObject("_AssetPreloader");
		// Keeps the helper, and so the coroutine running on it, alive across scene loads until
		// Initialize destroys it.
		UnityEngine.Object.DontDestroyOnLoad(preloader);
		preloader.AddComponent<MonoBehaviour>().StartCoroutine(Initialize(preloader));
		bool doPreload = OsVersionHelper.Is64BitOperatingSystem();
		Debug.Log("Preload: " + doPreload);
	}

	public static void DummyInit()
	{
	}

	public static IEnumerator Initialize(GameObject go)
	{
		if (assetList == null)
		{
			AssetBundleRequest request = assetBundle.LoadAsync("AssetList", typeof(TextAsset));
			yield return request;
			// Checked again after the yield because LoadAll may have filled the list synchronously
			// while the request was pending.
			if (assetList == null)
			{
				TextAsset listAsset = request.asset as TextAsset;
				if (listAsset == null)
				{
					Debug.LogError("Could not load Asset List from Asset bundle!");
				}
				assetList = listAsset.text.Split(new char[2] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			}
		}
		bool doPreload = OsVersionHelper.Is64BitOperatingSystem();
		if (doPreload)
		{
			int assetIndex = 0;
			do
			{
				// Walks backward so RemoveAt does not shift entries not yet visited; finished
				// requests move into the pool under their list name.
				for (int i = requests.Count - 1; i >= 0; i--)
				{
					KeyValuePair<string, AssetBundleRequest> keyValuePair = requests[i];
					if (keyValuePair.Value.isDone)
					{
						requests.RemoveAt(i);
						assetPool.Add(keyValuePair.Key, keyValuePair.Value.asset);
					}
				}
				// With five names, three loads start on the first pass and the other two start as
				// earlier ones finish.
				while (requests.Count < 3 && assetIndex < assetList.Length)
				{
					string name = assetList[assetIndex++];
					AssetBundleRequest assetBundleRequest = assetBundle.LoadAsync(name, typeof(UnityEngine.Object));
					assetBundleRequest.allowSceneActivation = false;
					requests.Add(new KeyValuePair<string, AssetBundleRequest>(name, assetBundleRequest));
				}
				yield return null;
			}
			while (assetIndex < assetList.Length || requests.Count > 0);
			Debug.Log("Preloading finished" + Time.realtimeSinceStartup);
		}
		UnityEngine.Object.Destroy(go);
	}

	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		if (assetPool.TryGetValue(path, out var value))
		{
			return value as T;
		}
		// Assets not yet pooled, or never preloaded, are loaded synchronously from the bundle on
		// each call.
		return assetBundle.Load(path, typeof(T)) as T;
	}

	private static void InitializeAssetList()
	{
		if (assetList == null)
		{
			TextAsset textAsset = assetBundle.Load("AssetList", typeof(TextAsset)) as TextAsset;
			assetList = textAsset.text.Split(new char[2] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	public static T[] LoadAll<T>(string prefix) where T : UnityEngine.Object
	{
		// The list may still be null if LoadAll runs before the coroutine has read it.
		if (assetList == null)
		{
			InitializeAssetList();
		}
		List<T> list = new List<T>();
		foreach (string assetName in assetList)
		{
			if (assetName.StartsWith(prefix))
			{
				list.Add(Load<T>(assetName));
			}
		}
		return list.ToArray();
	}
}

// Stand-in for the engine: Resources (asset files under EngineLoop.ResourcesPath, loaded once per path).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static AssetSource s_Source;

		internal static AssetSource Source
		{
			get
			{
				if (s_Source == null || s_Source.Root != EngineLoop.ResourcesPath)
					s_Source = new AssetSource(EngineLoop.ResourcesPath, false);
				return s_Source;
			}
		}

		public static Object Load(string path)
		{
			return Source.Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Source.Load(path, typeof(T)) as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Source.LoadAll(path, typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		// Loaded assets stay cached while they may be referenced, so there is nothing to unload.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
			return op;
		}

		internal static void ClearCache()
		{
			s_Source = null;
		}
	}
}

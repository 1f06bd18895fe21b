// Stand-in for the engine: AssetBundle (a bundle file is a folder of asset files under streamingAssetsPath).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		private AssetSource m_Source;

		public static AssetBundle CreateFromFile(string path)
		{
			if (!Directory.Exists(path))
				return null;
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			bundle.m_Source = new AssetSource(path, true);
			return bundle;
		}

		public Object Load(string name, Type type)
		{
			return m_Source.Load(name, type);
		}

		// Loads at once; the request is done when returned.
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.asset = Load(name, type);
			request.progress = 1f;
			request.isDone = true;
			return request;
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}

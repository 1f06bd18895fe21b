// Stand-in for the engine: Application (scene loading through EngineLoop, paths, quit).
namespace UnityEngine
{
	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		public static string streamingAssetsPath
		{
			get { return EngineLoop.StreamingAssetsPath; }
		}

		public static string persistentDataPath
		{
			get { return EngineLoop.PersistentDataPath; }
		}

		// The level loads at the end of the current frame.
		public static void LoadLevel(string name)
		{
			EngineLoop.RequestLoad(name, null);
		}

		// Held at progress 0.9 while allowSceneActivation is false; loads at the end of a frame once it is true.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestLoad(name, op);
			return op;
		}

		public static void Quit()
		{
			if (EngineLoop.QuitRequested)
				return;
			EngineLoop.QuitRequested = true;
			foreach (MonoBehaviour mb in EngineLoop.Behaviours.ToArray())
			{
				if (Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
					mb.InvokeMessage("OnApplicationQuit", null);
			}
		}
	}
}

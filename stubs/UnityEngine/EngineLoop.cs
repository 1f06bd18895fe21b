// Stand-in for the engine: the player loop, run by the host and the tests one frame per call (scenes, update order, end of frame).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private const float DefaultFrameStep = 1f / 60f;

		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<MonoBehaviour> s_Invokers = new List<MonoBehaviour>();
		private static readonly List<Object> s_DestroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		private static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		private static double s_FixedAccumulator;
		/// <summary>
		/// Each process gets its own folder under the system temp path, created whenever
		/// PersistentDataPath is read; Unity uses a fixed per-application folder that outlives the
		/// run.
		/// </summary>
		private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-persistent-" + Environment.ProcessId);

		public static float FrameStep { get; set; } = DefaultFrameStep;
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string StreamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static string PersistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		// Set by Application.Quit; the host ends its run when it sees it.
		public static bool QuitRequested { get; internal set; }

		// ---- frames ----

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Frame()
		{
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
			Time.s_FrameCount++;
			// Game time and realtime both advance by the fixed FrameStep, not by the wall clock as
			// in Unity, so every run sees the same times frame by frame.
			Time.s_DeltaTime = FrameStep * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_Realtime += FrameStep;
			WiiUGamePad.BeginFrame();

			RunStarts();
			s_FixedAccumulator += Time.s_DeltaTime;
			// The fixed step here is FrameStep itself, not a separate fixedDeltaTime as in Unity,
			// so at timeScale 1 FixedUpdate runs about once a frame; the 0.9999 factor still runs
			// a step when float rounding leaves the accumulator a hair under one FrameStep.
			while (FrameStep > 0f && s_FixedAccumulator >= FrameStep * 0.9999)
			{
				s_FixedAccumulator -= FrameStep;
				Time.s_InFixedStep = true;
				try
				{
					Dispatch(t => t.FixedUpdate);
					Physics.Simulate(FrameStep);
				}
				finally
				{
					Time.s_InFixedStep = false;
				}
			}
			RunStarts();
			Dispatch(t => t.Update);
			RunInvokes();
			ResumeCoroutines(false);
			Dispatch(t => t.LateUpdate);
			ResumeCoroutines(true);
			RunDestroyQueue();
			RunSceneLoads();
		}

		private static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				MonoBehaviour[] queue = s_StartQueue.ToArray();
				s_StartQueue.Clear();
				foreach (MonoBehaviour mb in queue)
					mb.DoStart();
			}
		}

		private static void Dispatch(Func<MessageTable, System.Reflection.MethodInfo> message)
		{
			int count = s_Behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour mb = s_Behaviours[i];
				System.Reflection.MethodInfo method = message(mb.Messages);
				if (method != null && mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
					mb.Call(method);
			}
		}

		private static void RunInvokes()
		{
			foreach (MonoBehaviour mb in s_Invokers.ToArray())
			{
				if (!mb.RunInvokes(Time.time))
					s_Invokers.Remove(mb);
			}
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				co.Resume(endOfFrame);
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		private static void RunDestroyQueue()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object obj in queue)
					Object.DestroyNow(obj);
			}
		}

		private static void RunSceneLoads()
		{
			foreach (KeyValuePair<string, AsyncOperation> load in s_PendingLoads.ToArray())
			{
				AsyncOperation op = load.Value;
				if (op != null && !op.allowSceneActivation)
				{
					op.progress = 0.9f;
					continue;
				}
				s_PendingLoads.Remove(load);
				if (!s_Scenes.ContainsKey(load.Key))
				{
					Debug.LogError("Level '" + load.Key + "' couldn't be loaded because it has not been added to the build settings.");
					continue;
				}
				LoadScene(load.Key);
				if (op != null)
				{
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		// ---- scenes ----

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			if (!s_Scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("No scene registered under the name '" + name + "'.");
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad)
					Object.DestroyNow(go);
			}
			s_Objects.RemoveAll(go => go.m_Destroyed);
			Application.s_LoadedLevelName = name;
			Time.s_LevelLoadTime = Time.s_Time;
			build();
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
		}

		// Destroys everything (kept objects too) and sets the clock, the input devices and Random back; scene builders stay.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.m_Parent == null)
					Object.DestroyNow(go);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Coroutines.Clear();
			s_Invokers.Clear();
			s_DestroyQueue.Clear();
			s_PendingLoads.Clear();
			s_FixedAccumulator = 0;
			FrameStep = DefaultFrameStep;
			Time.s_Time = Time.s_DeltaTime = Time.s_Realtime = Time.s_LevelLoadTime = 0f;
			Time.s_FrameCount = 0;
			Time.timeScale = 1f;
			Application.s_LoadedLevelName = "";
			QuitRequested = false;
			WiiUGamePad.ResetAll();
			Random.seed = 0;
			Resources.ClearCache();
		}

		// ---- registries used by the other engine classes ----

		internal static List<GameObject> SceneObjects
		{
			get { return s_Objects; }
		}

		internal static List<MonoBehaviour> Behaviours
		{
			get { return s_Behaviours; }
		}

		internal static void RegisterObject(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
		}

		internal static void QueueStart(MonoBehaviour mb)
		{
			s_StartQueue.Add(mb);
		}

		internal static void AddCoroutine(Coroutine co)
		{
			s_Coroutines.Add(co);
		}

		internal static void RegisterInvoker(MonoBehaviour mb)
		{
			s_Invokers.Add(mb);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj))
				s_DestroyQueue.Add(obj);
		}
	}
}

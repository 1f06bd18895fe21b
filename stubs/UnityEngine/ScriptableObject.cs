// Stand-in for the engine: ScriptableObject and TextAsset (data assets).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Serialization.CreateInstance(type);
			Serialization.FillDefaults(so, 0);
			return so;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}
}

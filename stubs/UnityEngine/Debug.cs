// Stand-in for the engine: Debug (the log goes to standard output).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + exception);
		}
	}
}

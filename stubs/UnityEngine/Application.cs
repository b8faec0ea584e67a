// Stands in for UnityEngine.Application, Time, Debug and the inspector attributes Header and HideInInspector.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get { return Engine.sceneName; } }

		/// Loads at the end of the frame, as Unity does.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void Quit() { Console.Out.WriteLine("Application.Quit"); }
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Begin(float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }

		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class HideInInspector : Attribute { }
}

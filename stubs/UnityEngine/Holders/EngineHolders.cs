// Host side of the engine stand-in's holders: input simulation, the PlayerPrefs file, the log, and their reset.
using System.Collections.Generic;

namespace UnityEngine.Host
{
	public static partial class Engine
	{
		public static void PressKey(KeyCode key) => Input.PressKey(key);
		public static void ReleaseKey(KeyCode key) => Input.ReleaseKey(key);
		public static void SetMouse(Vector3 position) => Input.mousePosition = position;
		public static void PressMouse(int button) => Input.PressMouse(button);
		public static void ReleaseMouse(int button) => Input.ReleaseMouse(button);
		public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);
		public static void SetPointerOverUI(bool over) => UnityEngine.EventSystems.EventSystem.pointerOverUI = over;
		public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);
		public static void UsePlayerPrefsFile(string path) => PlayerPrefs.UseFile(path);
		public static void SetPlatform(RuntimePlatform platform) => Application.platformValue = platform;
		public static void SetReachability(NetworkReachability reachability) => Application.reachabilityValue = reachability;

		public static IReadOnlyList<string> Log
		{
			get { lock (Debug.Lines) return Debug.Lines.ToArray(); }
		}
	}
}

namespace UnityEngine
{
	internal static class HolderState
	{
		internal static void Reset()
		{
			Input.Reset();
			PlayerPrefs.Reset();
			QualitySettings.Reset();
			Screen.SetResolution(1280, 720, true);
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Social.Active = null;
			UnityEngine.EventSystems.EventSystem.current = null;
			UnityEngine.EventSystems.EventSystem.pointerOverUI = false;
			AndroidJavaObject.Calls.Clear();
			lock (Debug.Lines) Debug.Lines.Clear();
		}
	}
}

// Stand-in of Unity's Input (keys, mouse, touches, axes) driven by the host, for running the scripts off-engine.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Members take default enum numbering from 0, not Unity's KeyCode values, so casts between
	/// ints and keys give other results than in Unity.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Menu
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] current = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches => (Touch[])current.Clone();
		public static int touchCount => current.Length;
		public static bool anyKey => held.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2];
		public static bool anyKeyDown => down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2];

		public static Touch GetTouch(int index) => current[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => mouseHeld[button];
		public static bool GetMouseButtonDown(int button) => mouseDown[button];
		public static bool GetMouseButtonUp(int button) => mouseUp[button];

		public static float GetAxisRaw(string axisName)
		{
			if (axes.TryGetValue(axisName, out float v)) return v;
			if (axisName == "Horizontal") return Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
			// An unknown axis gives 0, where Unity throws an ArgumentException.
			return 0f;
		}

		/// <summary>
		/// Returns the raw value with no smoothing. Unity's GetAxis eases keyboard axes toward
		/// their target over several frames.
		/// </summary>
		public static float GetAxis(string axisName) => GetAxisRaw(axisName);

		static float Keys(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;

		internal static void PressKey(KeyCode key)
		{
			if (held.Add(key)) down.Add(key);
		}

		internal static void ReleaseKey(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
		}

		internal static void PressMouse(int button)
		{
			if (!mouseHeld[button]) mouseHeld[button] = mouseDown[button] = true;
		}

		internal static void ReleaseMouse(int button)
		{
			if (mouseHeld[button]) { mouseHeld[button] = false; mouseUp[button] = true; }
		}

		internal static void SetTouches(Touch[] touches) => current = (Touch[])touches.Clone();

		internal static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			var next = new List<Touch>();
			foreach (Touch t in current)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				n.deltaPosition = Vector2.zero;
				next.Add(n);
			}
			current = next.ToArray();
		}

		internal static void Reset()
		{
			held.Clear();
			axes.Clear();
			EndFrame();
			for (int i = 0; i < 3; i++) mouseHeld[i] = false;
			current = new Touch[0];
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}

// Stand-in of Unity's Screen, SystemInfo, QualitySettings, Caching, Debug, GUI and Event for running the scripts off-engine.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi => 96f;

		/// <summary>
		/// Takes effect at once and ignores fullscreen. Unity applies a resolution change when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => MachineHash("device");
		public static string deviceModel => "PC (" + RuntimeInformation.OSArchitecture + ")";
		public static string operatingSystem => RuntimeInformation.OSDescription;

		internal static string MachineHash(string salt) =>
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(salt + "|" + Environment.MachineName + "|" + Environment.UserName))).ToLowerInvariant();
	}

	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;
		public static float shadowDistance { get; set; } = 150f;

		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);

		internal static void Reset()
		{
			level = 3;
			shadowDistance = 150f;
		}
	}

	public static class Caching
	{
		/// <summary>
		/// Deletes nothing and always reports success.
		/// </summary>
		public static bool CleanCache() => true;
	}

	public static class Debug
	{
		internal static readonly List<string> Lines = new List<string>();

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			lock (Lines) Lines.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogException(Exception exception) => Write("Exception: ", exception);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
	}

	public static class GUI
	{
		/// <summary>
		/// Draws nothing and only cuts the text to maxLength. Unity's TextArea draws an editable
		/// box and returns the user's edits.
		/// </summary>
		public static string TextArea(Rect position, string text, int maxLength) =>
			text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
	}

	public class Event
	{
	}
}

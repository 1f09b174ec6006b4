// Stand-in of Unity's Android Java bridge: each call goes to a stand-in of the named Java class and is recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<(string ClassName, string Method, object[] Args)> Calls = new List<(string, string, object[])>();

		static readonly object[] NoArgs = new object[0];
		static readonly Dictionary<string, Func<string, object[], object>> Classes = new Dictionary<string, Func<string, object[], object>>
		{
			["com.unity3d.player.UnityPlayer"] = (m, a) => m == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : Missing(m),
			["android.app.Activity"] = (m, a) => m == "getContentResolver" ? new AndroidJavaObject("android.content.ContentResolver") : Missing(m),
			["android.content.ContentResolver"] = (m, a) => Missing(m),
			["android.provider.Settings$Secure"] = (m, a) => m != "getString" ? Missing(m)
				: (string)a[1] == "android_id" ? SystemInfo.MachineHash("android_id").Substring(0, 16) : null,
			["android.telephony.TelephonyManager"] = (m, a) => m == "getDeviceId"
				? (ulong.Parse(SystemInfo.MachineHash("imei").Substring(0, 15), System.Globalization.NumberStyles.HexNumber) % 1000000000000000UL).ToString("D15")
				: Missing(m),
			// The push plug-in's activity, found by its last two name parts whatever its package.
			["fuelPushManager.MainActivity"] = (m, a) =>
				m == "appExit" || m == "StopService" || m == "InitGCM" || m == "GCMRegisterSuccessfull" || m == "GCMRegisterFailed" ? null : Missing(m),
		};

		readonly string className;
		readonly Func<string, object[], object> java;

		public AndroidJavaObject(string className, params object[] args) : this(className)
		{
			Calls.Add((className, "<init>", args ?? NoArgs));
		}

		protected AndroidJavaObject(string className)
		{
			string[] parts = className.Split('.');
			if (!Classes.TryGetValue(className, out java) && (parts.Length < 3 || !Classes.TryGetValue(parts[^2] + "." + parts[^1], out java)))
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			this.className = className;
		}

		static object Missing(string member) => throw new AndroidJavaException("java.lang.NoSuchMethodError: " + member);

		object Send(string member, object[] args)
		{
			args = args ?? NoArgs;
			Calls.Add((className, member, args));
			return java(member, args);
		}

		public void Call(string methodName, params object[] args) => Send(methodName, args);
		public T Call<T>(string methodName, params object[] args) => (T)Send(methodName, args);
		public void CallStatic(string methodName, params object[] args) => Send(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => (T)Send(methodName, args);
		/// <summary>
		/// Fields are read through the same class table as methods, so the class's entry must
		/// handle the field name, and the read is recorded in Calls like a call. Unity reads the
		/// Java field itself.
		/// </summary>
		public T Get<T>(string fieldName) => (T)Send(fieldName, NoArgs);
		public T GetStatic<T>(string fieldName) => (T)Send(fieldName, NoArgs);
		/// <summary>
		/// Releases nothing, since no Java object is held. In Unity, Dispose frees the Java
		/// reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() => 0;
	}
}

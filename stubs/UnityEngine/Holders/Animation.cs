// Stand-in of Unity's Animator (a parameter store with the current state) and legacy Animation, for running the scripts off-engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) => this.name == name;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";

		/// <summary>
		/// An unknown name, or a value of another type, gives the type's default without the
		/// warning Unity logs.
		/// </summary>
		T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;

		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => Get<int>(name);
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => Get<bool>(name);
		/// <summary>
		/// The trigger stays set until ResetTrigger, since no transition ever consumes it here,
		/// unlike in Unity.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters[name] = false;
		public void Play(string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
	}

	public class Animation : Behaviour
	{
		string playing;

		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing == name;
		public bool Play() => Play("");
		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}
		public void CrossFade(string animation) => Play(animation);
		public void Stop() => playing = null;
	}
}

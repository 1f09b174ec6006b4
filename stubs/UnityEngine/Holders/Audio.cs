// Stand-in of Unity's AudioSource, AudioClip and AudioListener: playing state timed by the clip's length, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		bool playing, paused;
		float startTime, pausedAt, oneShotEnd = float.NegativeInfinity;

		float Length => clip == null ? 0f : clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);

		public bool isPlaying =>
			(playing && !paused && (loop || Length <= 0f || Time.time - startTime <= Length)) || Time.time <= oneShotEnd;

		public float time
		{
			get
			{
				float t = (paused ? pausedAt : Time.time) - startTime;
				return loop && Length > 0f ? t % Length : Mathf.Min(t, Length);
			}
			set => startTime = (paused ? pausedAt : Time.time) - value;
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = paused = false;
			oneShotEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			if (!playing || paused) return;
			paused = true;
			pausedAt = Time.time;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			startTime += Time.time - pausedAt;
		}

		/// <summary>
		/// Plays no sound and ignores volumeScale; only isPlaying changes. It stays true for the
		/// clip's raw length, which, unlike Play's timing, is not scaled by pitch.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null) oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
		}

		internal override void OnComponentAwake()
		{
			base.OnComponentAwake();
			if (playOnAwake && clip != null) Play();
		}
	}
}

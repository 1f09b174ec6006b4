// Stand-in of Unity's AnimationCurve and Keyframe for running the scripts off-engine.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        Keyframe[] frames;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])frames.Clone(); }
            set
            {
                frames = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(frames, (a, b) => a.time.CompareTo(b.time));
            }
        }
        public int length { get { return frames.Length; } }
        public Keyframe this[int index] { get { return frames[index]; } }

        /// <summary>
        /// A duplicate time is added anyway; Unity adds nothing and returns -1.
        /// </summary>
        public int AddKey(float time, float value)
        {
            Keyframe[] n = new Keyframe[frames.Length + 1];
            frames.CopyTo(n, 0);
            n[frames.Length] = new Keyframe(time, value);
            keys = n;
            return Array.FindIndex(frames, f => f.time == time);
        }

        /// <summary>
        /// Keys are joined by straight lines; Unity bends each span by the keys' tangents.
        /// </summary>
        public float Evaluate(float time)
        {
            if (frames.Length == 0) return 0f;
            if (time <= frames[0].time) return frames[0].value;
            for (int i = 1; i < frames.Length; i++)
                if (time <= frames[i].time)
                {
                    float span = frames[i].time - frames[i - 1].time;
                    float t = span > 0f ? (time - frames[i - 1].time) / span : 1f;
                    return frames[i - 1].value + (frames[i].value - frames[i - 1].value) * t;
                }
            return frames[frames.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}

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
        Keyframe[] k;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])k.Clone(); }
            set
            {
                k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
            }
        }
        public int length { get { return k.Length; } }
        public Keyframe this[int index] { get { return k[index]; } }

        public int AddKey(float time, float value)
        {
            Keyframe[] n = new Keyframe[k.Length + 1];
            k.CopyTo(n, 0);
            n[k.Length] = new Keyframe(time, value);
            keys = n;
            return Array.FindIndex(k, f => f.time == time);
        }

        public float Evaluate(float time)
        {
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    float t = span > 0f ? (time - k[i - 1].time) / span : 1f;
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
                }
            return k[k.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}

// Stand-in of the iTween plug-in: move, scale, value and shake tweens run on the engine's frame loop.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
    enum Kind { Move, MoveLocal, Scale, Value, ShakePosition, ShakeRotation }

    sealed class Job : ITween
    {
        public GameObject target;
        public Kind kind;
        public Vector3 from, to;
        public float time, elapsed;
        public string onUpdate;
        public bool started;

        public GameObject Target { get { return target; } }

        /// <summary>
        /// Progress is always linear in this stub, whereas iTween eases with easeOutExpo unless
        /// another ease type is given.
        /// </summary>
        public bool Tick(float dt)
        {
            Transform t = target.transform;
            if (!started) Begin(t);
            elapsed += dt;
            bool done = elapsed >= time - 1e-5f;
            float k = done ? 1f : elapsed / time;
            Vector3 v = from + (to - from) * k;
            switch (kind)
            {
                case Kind.Move: t.position = v; break;
                case Kind.MoveLocal: t.localPosition = v; break;
                case Kind.Scale: t.localScale = v; break;
                case Kind.Value: target.SendMessage(onUpdate, v.x, SendMessageOptions.DontRequireReceiver); break;
                case Kind.ShakePosition: t.localPosition = done ? from : from + Shake(1f - k); break;
                case Kind.ShakeRotation: t.localEulerAngles = done ? from : from + Shake(1f - k); break;
            }
            return done;
        }

        public void Finish() { }

        public void Restore()
        {
            if (!started || target == null) return;
            if (kind == Kind.ShakePosition) target.transform.localPosition = from;
            if (kind == Kind.ShakeRotation) target.transform.localEulerAngles = from;
        }

        void Begin(Transform t)
        {
            started = true;
            switch (kind)
            {
                case Kind.Move: from = t.position; break;
                case Kind.MoveLocal: from = t.localPosition; break;
                case Kind.Scale: from = t.localScale; break;
                case Kind.ShakePosition: from = t.localPosition; break;
                case Kind.ShakeRotation: from = t.localEulerAngles; break;
            }
        }

        Vector3 Shake(float strength)
        {
            return new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y),
                UnityEngine.Random.Range(-to.z, to.z)) * strength;
        }
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Run(new Job { target = target, kind = Kind.Move, to = position, time = time });
    }

    /// <summary>
    /// Only the position, islocal and time keys are read here; keys iTween also honours, such as
    /// easetype, delay and oncomplete, are ignored, and no completion callback ever runs.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        Run(new Job { target = target, kind = local ? Kind.MoveLocal : Kind.Move, to = (Vector3)args["position"], time = TimeOf(args) });
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Run(new Job { target = target, kind = Kind.Scale, to = scale, time = time });
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Run(new Job
        {
            target = target,
            kind = Kind.Value,
            from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f),
            to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f),
            onUpdate = (string)args["onupdate"],
            time = TimeOf(args)
        });
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Run(new Job { target = target, kind = Kind.ShakePosition, to = amount, time = time });
    }

    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        Run(new Job { target = target, kind = Kind.ShakeRotation, to = amount, time = time });
    }

    static float TimeOf(Hashtable args)
    {
        return args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    static Kind Channel(Kind kind)
    {
        return kind == Kind.MoveLocal ? Kind.Move : kind;
    }

    // A new tween of a kind replaces the one of that kind already running on the object.
    static void Run(Job job)
    {
        TweenRunner.RemoveWhere(tween =>
        {
            Job old = tween as Job;
            if (old == null || old.target != job.target || Channel(old.kind) != Channel(job.kind)) return false;
            old.Restore();
            return true;
        });
        TweenRunner.Add(job);
    }
}

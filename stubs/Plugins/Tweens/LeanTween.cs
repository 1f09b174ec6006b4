// Stand-in of the LeanTween plug-in: tweens a GameObject's transform over time on the engine's frame loop.
using System;
using UnityEngine;

/// <summary>
/// Only four ease types exist in this stub, while LeanTween's own LeanTweenType has many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutSine,
    easeInOutSine,
    easeInOutExpo
}

public static class LeanTween
{
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.Move, gameObject, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.MoveLocal, gameObject, to, time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.MoveLocalX, gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.MoveLocalY, gameObject, new Vector3(0f, to, 0f), time);
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.Rotate, gameObject, to, time);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.RotateLocal, gameObject, to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return LTDescr.Start(LTDescr.Kind.Scale, gameObject, to, time);
    }

    public static void cancel(GameObject gameObject)
    {
        TweenRunner.RemoveWhere(tween => tween is LTDescr && tween.Target == gameObject);
    }
}

/// <summary>
/// Only ease, delay, ping-pong looping and completion callbacks can be set here, while LeanTween's
/// LTDescr also offers options such as loop counts and update callbacks.
/// </summary>
public class LTDescr : ITween
{
    internal enum Kind { Move, MoveLocal, MoveLocalX, MoveLocalY, Rotate, RotateLocal, Scale }

    GameObject target;
    Kind kind;
    Vector3 from, to;
    Quaternion fromRotation, toRotation;
    float time, delay, elapsed;
    bool started, pingPong, backward;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;
    Action<object> onCompleteObject;

    internal static LTDescr Start(Kind kind, GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = new LTDescr { kind = kind, target = gameObject, to = to, time = time };
        TweenRunner.Add(tween);
        return tween;
    }

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    public LTDescr setOnComplete(Action<object> onComplete) { onCompleteObject = onComplete; return this; }

    GameObject ITween.Target { get { return target; } }

    bool ITween.Tick(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
        }
        Transform t = target.transform;
        if (!started) Begin(t);
        elapsed += dt;
        bool legDone = elapsed >= time - 1e-5f;
        float ratio = legDone ? 1f : elapsed / time;
        Apply(t, Ease(backward ? 1f - ratio : ratio));
        if (!legDone) return false;
        if (!pingPong) return true;
        elapsed = Mathf.Max(0f, elapsed - time);
        backward = !backward;
        return false;
    }

    void ITween.Finish()
    {
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(null);
    }

    void Begin(Transform t)
    {
        started = true;
        switch (kind)
        {
            case Kind.Move: from = t.position; break;
            case Kind.Scale: from = t.localScale; break;
            case Kind.Rotate:
                fromRotation = t.rotation;
                toRotation = Quaternion.Euler(to);
                break;
            case Kind.RotateLocal:
                fromRotation = t.localRotation;
                toRotation = Quaternion.Euler(to);
                break;
            default:
                from = t.localPosition;
                if (kind == Kind.MoveLocalX) to = new Vector3(to.x, from.y, from.z);
                if (kind == Kind.MoveLocalY) to = new Vector3(from.x, to.y, from.z);
                break;
        }
    }

    void Apply(Transform t, float k)
    {
        Vector3 v = from + (to - from) * k;
        switch (kind)
        {
            case Kind.Move: t.position = v; break;
            case Kind.MoveLocal: t.localPosition = v; break;
            case Kind.MoveLocalX: t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z); break;
            case Kind.MoveLocalY: t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z); break;
            case Kind.Scale: t.localScale = v; break;
            case Kind.Rotate: t.rotation = Quaternion.Slerp(fromRotation, toRotation, k); break;
            case Kind.RotateLocal: t.localRotation = Quaternion.Slerp(fromRotation, toRotation, k); break;
        }
    }

    float Ease(float x)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutSine: return Mathf.Sin(x * Mathf.PI / 2f);
            case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(x * Mathf.PI)) / 2f;
            case LeanTweenType.easeInOutExpo:
                if (x <= 0f || x >= 1f) return x;
                return x < 0.5f ? Mathf.Pow(2f, 20f * x - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * x)) / 2f;
            default: return x;
        }
    }
}

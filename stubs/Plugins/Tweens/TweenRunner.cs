// Stand-in of the tween plug-ins' frame loop: one hidden object ticks every running tween in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

internal interface ITween
{
    GameObject Target { get; }

    // Advances by dt; true when finished.
    bool Tick(float dt);

    void Finish();
}

internal sealed class TweenRunner : MonoBehaviour
{
    sealed class Entry
    {
        public ITween tween;
        public int bornFrame;
        public bool removed;
    }

    static TweenRunner instance;
    static readonly List<Entry> entries = new List<Entry>();

    internal static void Add(ITween tween)
    {
        if (instance == null)
        {
            entries.Clear();
            GameObject go = new GameObject("TweenRunner");
            UnityEngine.Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<TweenRunner>();
        }
        entries.Add(new Entry { tween = tween, bornFrame = Time.frameCount });
    }

    internal static void RemoveWhere(Func<ITween, bool> match)
    {
        foreach (Entry entry in entries.ToArray())
        {
            if (!match(entry.tween)) continue;
            entry.removed = true;
            entries.Remove(entry);
        }
    }

    void Update()
    {
        foreach (Entry entry in entries.ToArray())
        {
            if (entry.removed || entry.bornFrame == Time.frameCount) continue;
            bool finished = entry.tween.Target != null && entry.tween.Tick(Time.deltaTime);
            if (!finished && entry.tween.Target != null) continue;
            entry.removed = true;
            entries.Remove(entry);
            if (finished) entry.tween.Finish();
        }
    }
}

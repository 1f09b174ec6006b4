// The start: does Unity's part for the game. Points the server settings at the stand-in, registers the
// scenes, loads the first one and runs frames in real time until the time is up or the game quits.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // The optional first argument is the run length in seconds. It is parsed with the
        // invariant culture, so "12.5" reads the same on every locale. Without an argument the run
        // lasts 30 seconds, and an unparsable argument throws before any engine setup.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        // The server variable is filled in only when it is missing or empty, so a value already
        // set in the environment is kept.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:8787/");
        }

        Engine.Reset();
        Engine.UsePlayerPrefsFile(Path.Combine(AppContext.BaseDirectory, "playerprefs.json"));
        Scenes.Register();
        Engine.LoadScene(Scenes.First);
        Console.WriteLine(Stamp(0f) + "scene " + Scenes.First);

        const float frame = 1f / 30f;
        string scene = Scenes.First;
        Stopwatch clock = Stopwatch.StartNew();
        int n = 0;
        // Only whole frames of 1/30 s run, and a frame runs only if it ends within the limit. For
        // 0.05 s, frame one ends near 0.033 s and runs; frame two would end near 0.067 s, so the
        // loop stops after one frame. A quit request ends the loop early.
        while ((n + 1) * frame <= seconds && !Engine.QuitRequested)
        {
            Engine.Step(frame);
            n++;
            if (Application.loadedLevelName != scene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine(Stamp(n * frame) + "scene " + scene);
            }
            // The loop sleeps for as long as simulated time leads the wall clock. After frame 3
            // (100 ms) with 70 ms elapsed, it sleeps 30 ms. A late step gives zero or less and no
            // sleep, so the loop catches up.
            int wait = (int)(n * frame * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }

        Console.WriteLine(Stamp(n * frame) + (Engine.QuitRequested ? "the game quit" : "time is up: the player closes the game"));
        // On timeout, a quit is requested and one more frame is stepped, so the quit can take
        // effect before the screen's texts are read.
        if (!Engine.QuitRequested)
        {
            Application.Quit();
            Engine.Step(frame);
        }
        Console.WriteLine("--- texts on screen ---");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Show(text.name, text.text);
        }
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            Show(text.name, text.text);
        }
    }

    static void Show(string name, string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            Console.WriteLine(name + ": " + text);
        }
    }

    static string Stamp(float time)
    {
        return "[" + time.ToString("0.0", CultureInfo.InvariantCulture) + " s] ";
    }
}

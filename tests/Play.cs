using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example program fresh for a test (empty player prefs, the given language and
// connection), then plays it by the host's commands and reads what the screen and speaker show.
public sealed class Play
{
    private static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
    public readonly List<string> Output = new List<string>();

    public Play(bool online = true, SystemLanguage language = SystemLanguage.English)
    {
        PlayerPrefs.FilePath = PrefsFile;
        PlayerPrefs.Reload();
        PlayerPrefs.DeleteAll();
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Host.Online = online;
        Host.Language = language;
        Host.Output = Output.Add;
        Commands.Start();
    }

    // Play, then Close on the armor offer (or Watch it): the Game scene runs.
    public static Play InGame(bool watchArmor = false)
    {
        var play = new Play();
        play.Do("tap Play", watchArmor ? "tap Watch" : "tap Close");
        return play;
    }

    public Play Do(params string[] commands)
    {
        foreach (var c in commands) Commands.Run(c);
        return this;
    }

    public List<string> Screen() { return Host.ReadScreen(); }

    public bool Shows(string line) { return Screen().Any(l => l.Contains(line)); }

    public string Line(string name) { return Screen().FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2); }

    public bool Heard(string sound) { return Output.Any(l => l.StartsWith("Speaker: " + sound + " ")); }

    public GameObject Obj(string name) { return Host.FindAny(name); }

    public T Get<T>(string name) { return Obj(name).GetComponent<T>(); }

    public static object Field(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingFieldException(name);
    }
}

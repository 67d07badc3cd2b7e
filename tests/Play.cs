using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through its own commands and keeps what the game prints.</summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected const float X = Scenes.StationX;

    protected Play()
    {
        Console.SetOut(output);
        Scenes.Register();
        Engine.quit = false;
        PlayerPrefs.DeleteAll();
        Cursor.lockState = CursorLockMode.None;
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Do(line);
    }

    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    protected static Transform At(string name) => Engine.Find(name).transform;

    protected static void Duty() => Do("load SampleScene", "click Respawn ProvodnikDolzn", "wait 0.1");

    protected int Count(string line) => Regex.Matches(output.ToString(), Regex.Escape(line)).Count;

    // No test expects a script error or a refused command; no key stays held into the next test.
    public void Dispose()
    {
        Assert.DoesNotMatch(new Regex("Exception in |^'", RegexOptions.Multiline), output.ToString());
        foreach (var key in Enum.GetValues<KeyCode>()) Input.SetKey(key, false);
        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) Input.SetAxis(axis, 0);
    }
}

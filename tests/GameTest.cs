using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example from empty PlayerPrefs and drives it with its commands.</summary>
public abstract class GameTest
{
    protected const string Box = "Canvas/StartPanel/BtnBox/";
    protected const string Shop = "Canvas/ShopPanel/";
    protected const string Over = "Canvas/GameOverPanel/";
    protected const string Start = "click " + Box + "Start";

    static GameTest()
    {
        Environment.SetEnvironmentVariable("LANG", "C.UTF-8");
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.ready = true;
        Restart();
    }

    protected static void Restart()
    {
        Engine.Reset();
        Program.Boot();
    }

    /// <summary>Runs the commands and returns what they printed; a script's exception fails the test.</summary>
    protected static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands)
            {
                Program.Do(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", output.ToString());
        return output.ToString();
    }

    protected static GameObject Find(string path) { return Engine.Find(path); }
    protected static T Get<T>(string path) { return Engine.Find(path).GetComponent<T>(); }
    protected static string Label(string path) { return Get<Text>(path).text; }
    protected static string Face(string top) { return Get<SpriteRenderer>(top + "/Spinner/Sprite").sprite.name; }
}

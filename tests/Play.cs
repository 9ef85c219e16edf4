using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in has static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts an empty world with fresh PlayerPrefs (a fresh install) and the host's scenes.</summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        Engine.Reset();
        PlayerPrefs.Use(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
        Scenes.Register();
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static void Press(KeyCode key)
    {
        Input.Press(key);
        Engine.Step();
    }

    protected static PlayerMotor Runner => Find<PlayerMotor>();

    /// <summary>Steps until the runner reaches z, or the run ends.</summary>
    protected static void RunTo(float z)
    {
        while (GameManager.Instance.isGameStarted && Runner.transform.position.z < z) Engine.Step();
    }

    /// <summary>What the scripts print while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>GameScene with the run started, as the tap does.</summary>
    protected static void StartRun()
    {
        Load("GameScene");
        GameManager.Instance.TapToStart();
    }
}

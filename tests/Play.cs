using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in the player's main menu with cleared PlayerPrefs and plays by typed commands.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(7);
        Mouse.current.position.value = new Vector2(960, 540);
        Scenes.Register();
        Load("MainMenu");
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Commands.Step();
    }

    protected static GameManager StartGame()
    {
        Load("Game");
        return Get<GameManager>();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Commands.Execute(line);
    }

    // What the commands print, sounds among it.
    protected static string Output(params string[] lines)
    {
        var previous = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { Do(lines); }
        finally { Console.SetOut(previous); }
        return writer.ToString();
    }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}

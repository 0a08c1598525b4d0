using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a blank engine and the game's static state as the program starts it,
/// and drives the game as its user does: through the host's scenes and commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests");
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>The game's static state as the program starts it.</summary>
    static readonly Dictionary<FieldInfo, object> initial =
        new[] { typeof(GameContext), typeof(UserLevelMap), typeof(FB), typeof(BPSocial), typeof(ShowAdmob), typeof(BackgroundMusic) }
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));

    static object Copy(object v) => v is Array a ? a.Clone() : v is HashSet<string> h ? new HashSet<string>(h) : v;

    protected GameTest()
    {
        Scenes.Register(DataPath);
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.Destroy(g);
        Run("wait 0.02");
        foreach (var field in initial) field.Key.SetValue(null, Copy(field.Value));
        PlayerPrefs.SetInt(GameContext.textTotalCoin, 0);
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected static string D(string encoded) => EncryptManager.getInstance().decode(encoded);
    protected static string Run(string command) => Host.Run(command);
    protected static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>An object named as DrawMap names the cells: the encoded prefix, the row, the column.</summary>
    protected static GameObject Named(string encodedPrefix, int i, int j) => GameObject.Find(D(encodedPrefix) + i + D("Qg==") + j);

    protected static (int, int) CellOf(Component c) =>
        ((int)Math.Round(-c.transform.position.y / Scenes.Cell), (int)Math.Round(c.transform.position.x / Scenes.Cell));

    protected static HashSet<(int, int)> BlastCells() => All<nhanhbom>().Select(CellOf).ToHashSet();

    /// <summary>Loads a level and waits out the 1.5 s in which the joystick is ignored.</summary>
    protected static PlayerControler StartGame(int level = 0)
    {
        GameContext.curLevelMap = level;
        Run("load game");
        Run("wait 1.6");
        return PlayerControler.Instance;
    }

    /// <summary>Sets an object down on a cell, and lets the physics see it there.</summary>
    protected static void Place(Component c, int i, int j)
    {
        c.transform.position = Scenes.CellPosition(i, j);
        Run("wait 0.05");
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with a new player's GameManager, and reads what the game logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static readonly FieldInfo[] fields = typeof(GameManager).GetFields();
    private static readonly object[] newPlayer = fields.Select(f => Copy(f.GetValue(null))).ToArray();
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].SetValue(null, Copy(newPlayer[i]));
        }
        Console.SetOut(log);
    }

    private static object Copy(object value)
    {
        return value is int[] a ? a.Clone() : value is List<GameObject> l ? new List<GameObject>(l) : value;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>Activates a scene built by the example and runs it.</summary>
    protected static T Play<T>(T root, float seconds = 0.1f) where T : Component
    {
        root.gameObject.SetActive(true);
        Host.Run(seconds);
        return root;
    }

    protected static GameObject[] Named(string name)
    {
        return Host.Scene.Where(g => g.name == name).ToArray();
    }

    /// <summary>The player's shots kill up to count live enemies.</summary>
    protected static void Kill(int count = int.MaxValue)
    {
        foreach (GameObject enemy in GameManager.AllEnemy.Where(e => e).Take(count).ToArray())
        {
            enemy.GetComponent<EnemyController>().Hit_Player(100000, 0, false, false);
        }
        Host.Run(Host.Step);
    }
}

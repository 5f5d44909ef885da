using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world with static state, as the engine is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does and plays it through the host's commands.</summary>
public static class World
{
    public static StringWriter Log = new StringWriter();

    /// <summary>A fresh start of the app on GamePlay (cleared stored values unless kept), until the player's turn.</summary>
    public static GameController Start(int seed = 1, bool keepPrefs = false)
    {
        Engine.Restart();
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        UnityEngine.Random.InitState(seed);
        Log = new StringWriter();
        Console.SetOut(Log);
        Host.Start();
        Until(() => GameController.Instance.IsPlayerTurn, 3);
        return GameController.Instance;
    }

    public static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.Step && !done(); i++)
        {
            Host.Frames(1);
        }
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    public static void Press(string button)
    {
        Assert.True(Host.Press(button), "no active button " + button);
    }

    /// <summary>
    /// Lays out the board through Grid.Load: each box is (x, y, type, health); an enemy is a red one
    /// that appeared on wave health - 1.
    /// </summary>
    public static void Board(params (int x, int y, BoxType type, int health)[] boxes)
    {
        Grid grid = Grid.Instance;
        foreach (Box box in grid.boxGrid)
        {
            if (box != null) box.gameObject.SetActive(false);
        }
        Array.Clear(grid.boxGrid);
        List<SaveBox> list = new List<SaveBox>();
        for (int i = 0; i < Grid.MAX_X * Grid.MAX_Y; i++)
        {
            list.Add(new SaveBox { CurrentHealthBarColor = Color.red });
        }
        foreach (var b in boxes)
        {
            SaveBox data = list[b.x * Grid.MAX_Y + b.y];
            data.Type = b.type;
            data.CurrentHealth = data.HealthMax = b.health;
            data.AppearWave = b.health - 1;
        }
        grid.Load(list);
    }

    public static List<Bullet> Bullets()
    {
        return BulletFactory.Instance.GetAllActive().ConvertAll(o => o.GetComponent<Bullet>());
    }

    public static int Count(string text)
    {
        return Log.ToString().Split(text).Length - 1;
    }

    public static T Get<T>(object target, string field)
    {
        return (T)Scenes.Field(target, field).GetValue(target);
    }

    public static void Set(object target, string field, object value)
    {
        Scenes.Field(target, field).SetValue(target, value);
    }
}

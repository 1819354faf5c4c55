/*
 * Shared base for the scene tests. Its constructor resets the static state and saved preferences
 * that scenes read, and sends all log output into a list kept per test. Its helpers load scenes,
 * run text commands, find objects by name and check positions. Tests run one at a time because
 * scenes, input and saved state are static and shared between them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes through the stand-in's frames, with the example's commands.
public abstract class Play
{
    /// <summary>
    /// Gathers lines from Host, Scenes and Commands for assertions such as the pool's missing-name
    /// message.
    /// </summary>
    protected readonly List<string> log = new List<string>();

    protected Play()
    {
        Scenes.Register();
        Host.log = log.Add;
        Scenes.print = log.Add;
        Commands.print = log.Add;
        Host.editMode = false;
        // Each test starts with no saved progress, on stage 1 of 60 levels, with lastLevel set to
        // 0.
        PlayerPrefs.DeleteAll();
        buttonInput.currentStage = 1;
        buttonInput.stageLevelCount = 60;
        buttonInput.lastLevel = 0;
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        // Two frames are run after the load so the scene has started before a test inspects it.
        Run("wait 2");
    }

    protected static void Level(int level)
    {
        // currentLevel is set before the load, so Level(4) loads s1l4 with currentLevel 4.
        buttonInput.currentLevel = level;
        Load("s1l" + level);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static T Get<T>(string name) where T : Component
    {
        // A missing object throws here. A missing component casts to null.
        return (T) Find(name).GetComponent(typeof(T));
    }

    protected static Animator Anim(string name)
    {
        return Get<Animator>(name);
    }

    protected static Vector2 Pos(string name)
    {
        return Find(name).transform.position;
    }

    protected static void At(string tile, string name = "Player")
    {
        Assert.True(OnTile(tile, name), name + " at " + Pos(name) + ", not on " + tile);
    }

    /// <summary>
    /// Steps one frame at a time and returns true as soon as the object is on the tile, or false
    /// once frames steps have passed. The check comes after each step, so the starting position is
    /// never tested.
    /// </summary>
    protected static bool Reaches(string tile, string name, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.step();
            if (OnTile(tile, name))
            {
                return true;
            }
        }
        return false;
    }

    static bool OnTile(string tile, string name)
    {
        // Being within 0.001 units of the tile's centre counts as on the tile.
        return Vector2.Distance(Get<tileProperties>(tile).getTileCenter(), Pos(name)) < 0.001f;
    }

    // A popup rests at y -10 and slides in to y -2.
    protected static bool Shown(string popup)
    {
        // -4 lies between the rest position of -10 and the shown position of -2, so a popup
        // partway in counts once it passes that line.
        return Find(popup).transform.position.y > -4;
    }

    protected static Touch Touch(string name, TouchPhase phase)
    {
        // Turns the named on-screen object's world position into screen coordinates, so the touch
        // lands over that object.
        return new Touch { position = Camera.main.WorldToScreenPoint(Commands.OnScreen(name).transform.position), phase = phase };
    }
}

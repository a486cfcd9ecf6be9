// The tests' base: each test starts the game anew, types commands into it as a player would and
// reads the level's objects.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest() { Game.Begin(); }

    // Types the commands and returns what the game printed; a script's exception fails the test.
    protected static string Type(params string[] lines)
    {
        TextWriter output = Console.Out, errors = Console.Error;
        StringWriter printed = new StringWriter(), failed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(failed);
        try
        {
            foreach (string line in lines) Game.Run(line);
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(errors);
        }
        Assert.Equal("", failed.ToString());
        return printed.ToString();
    }

    // Past the two tutorial boards, into the running game.
    protected static void Play() { Type("click Tutorial 1 next", "click Tutorial 2 Continue", "wait 1"); }

    // Runs frames until the condition holds, at most the given number.
    protected static void Until(Func<bool> condition, int frames)
    {
        for (; !condition(); frames--)
        {
            Assert.True(frames > 0, "the game never got there");
            Type("wait 1");
        }
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
    protected static Player Player { get { return Get<Player>("Player"); } }

    protected static GameObject Wall(string tag, Vector3 position, Vector3 scale)
    {
        GameObject wall = new GameObject("Wall") { tag = tag };
        wall.transform.position = position;
        wall.transform.localScale = scale;
        wall.AddComponent<BoxCollider>();
        return wall;
    }
}

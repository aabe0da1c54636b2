using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine's one scene and the game's singletons, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene holding the game's systems, as Town builds them, and reads
// what the scripts log.
public abstract class SceneTest
{
    protected const float Frame = 0.1f;
    readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Engine.Clear();
        Console.SetOut(log);
        Town.Systems();
    }

    protected string[] Log
    {
        get { return log.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries); }
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step(Frame);
    }
}

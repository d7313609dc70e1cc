using System;
using System.IO;
using Xunit;

// The scene and the stand-ins are static, so tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    /// <summary>Runs the start with these arguments and returns what it printed.</summary>
    public static string Start(params string[] args) => Capture(() => Scene.Main(args));

    public static string Capture(Action action)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    public static int Count(string output, string part) => output.Split(part).Length - 1;
}

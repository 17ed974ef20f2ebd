using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The engine stand-in keeps one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Catches what the game prints (Debug.Log, OpenURL, Quit) while a test runs.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(log);
    }

    protected int Logged(string text)
    {
        return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}

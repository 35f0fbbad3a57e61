using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. Builds the game's scene, then reads standard input as
/// the touch screen, one command a line:
///   tap &lt;path&gt;             a Button's onClick (when interactable) or a Toggle flipped
///   slide &lt;path&gt; &lt;value&gt;   a Slider's value
///   wait &lt;seconds&gt;         frames in real time at Application.targetFrameRate
///   show                   the active texts, the balances and the shown tutorials
///   quit                   OnApplicationQuit, then exit (end of input does the same)
/// A frame runs after every command. The game's own logging goes to standard error; standard
/// output only carries the commands' answers. The first argument is the PlayerPrefs file
/// (default playerprefs.json in the current directory).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        PlayerPrefs.FilePath = args.Length > 0 ? args[0] : "playerprefs.json";
        GameScene.Build();
        Frame();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
            {
                continue;
            }
            if (line == "quit")
            {
                break;
            }
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                Console.Error.WriteLine(e);
            }
        }

        Engine.SendApplicationQuit();
        return 0;
    }

    private static void Run(string line)
    {
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

        switch (command)
        {
            case "tap":
                Console.WriteLine(GameScene.Tap(rest));
                Frame();
                break;
            case "slide":
                int last = rest.LastIndexOf(' ');
                float value;
                if (last < 0 || !float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    Console.WriteLine("error: slide <path> <value>");
                    break;
                }
                Console.WriteLine(GameScene.Slide(rest.Substring(0, last).Trim(), value));
                Frame();
                break;
            case "wait":
                double seconds;
                if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                {
                    Console.WriteLine("error: wait <seconds>");
                    break;
                }
                Wait(seconds);
                Console.WriteLine("waited " + rest);
                break;
            case "show":
                foreach (string shown in GameScene.Show())
                {
                    Console.WriteLine(shown);
                }
                Frame();
                break;
            default:
                Console.WriteLine("error: unknown command " + command + " (tap, slide, wait, show, quit)");
                break;
        }
    }

    private static int FramesPerSecond
    {
        get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30; }
    }

    /// <summary>One frame of game time, then the rest of the frame's real time asleep.</summary>
    private static void Frame()
    {
        Stopwatch watch = Stopwatch.StartNew();
        double frame = 1.0 / FramesPerSecond;
        Engine.Step((float)frame);
        double left = frame - watch.Elapsed.TotalSeconds;
        if (left > 0)
        {
            Thread.Sleep(TimeSpan.FromSeconds(left));
        }
    }

    private static void Wait(double seconds)
    {
        int frames = (int)Math.Round(seconds * FramesPerSecond);
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
    }
}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the game's scene, lets the intro load, then runs typed commands (one a line) from a script
/// file or standard input. Usage: dotnet run --project example [--server replies.json] [--data folder]
/// [--settle seconds] [--auto] [script]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string server = null;
        string data = Path.Combine(Path.GetTempPath(), "PXWData");
        string script = null;
        bool auto = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--server":
                    server = args[++i];
                    break;
                case "--data":
                    data = args[++i];
                    break;
                case "--auto":
                    auto = true;
                    break;
                case "--settle":
                    Commands.Settle = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    script = args[i];
                    break;
            }
        }
        TextReader input = script == null ? Console.In : new StreamReader(script);
        Scene.Build(server, data);
        // The menu's testing aids, as a scene would tick them: the AI plays every local seat of a match-made game.
        PXWMainMenu.Instance.AutoAI = auto;
        PXWMainMenu.Instance.AutoMatchMake = auto;
        Host.Run(Commands.Settle, Commands.FrameTime);
        Console.WriteLine("Intro shown, playing: " + string.Join(", ", SoundManager.Instance.Playing.Keys));
        string line;
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (script != null || Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                Commands.Run(line, Console.Out);
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Error: " + exception.Message);
            }
        }
        Host.Shutdown();
        Console.WriteLine(Host.QuitRequested ? "Application quit." : "End of input.");
        return 0;
    }
}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the game's scene, then runs typed commands from a script file or standard input.
/// Usage: dotnet run --project example [--server replies.json] [--data folder] [--settle seconds] [script]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string server = null;
        string data = Path.Combine(Path.GetTempPath(), "PXWData");
        string script = null;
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
                case "--settle":
                    Commands.Settle = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    script = args[i];
                    break;
            }
        }
        TextReader input = script == null ? Console.In : new StreamReader(script);
        bool echo = script != null || Console.IsInputRedirected;
        Scene.Build(server, data);
        Host.Run(Commands.Settle, Commands.FrameTime);
        string line;
        bool running = !Host.QuitRequested;
        while (running && (line = input.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
            }
            try
            {
                running = Commands.Run(line, Console.Out);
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

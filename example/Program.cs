using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The Unity player's part: boots scene 0, runs until scene 1 is up, then reads commands (stdin or --script FILE).</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string script = null, data = "savedata";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--script" && i + 1 < args.Length) script = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else { Console.Error.WriteLine("usage: Example [--data DIR] [--script FILE]"); return 2; }
        }
        EngineHost.DataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(EngineHost.DataPath);
        Start();
        Commands.Run("tree");
        var input = script != null ? new StreamReader(script) : Console.In;
        string line;
        while (!EngineHost.IsQuit && (line = input.ReadLine()) != null)
        {
            if (script != null) Console.WriteLine("> " + line);
            Commands.Run(line);
        }
        if (!EngineHost.IsQuit) Commands.Run("quit");
        return 0;
    }

    /// <summary>Registers the scenes, boots and runs frames until scene 1 is active and its first frames ran.</summary>
    public static void Start()
    {
        Host.Register();
        EngineHost.Boot();
        for (int i = 0; i < 60 * 60 && SceneManager.GetActiveScene().buildIndex != 1 && !EngineHost.IsQuit; i++) EngineHost.Frame();
        EngineHost.Frame(3);
        Commands.ReportExceptions();
    }
}

using System;
using System.IO;

/// <summary>
/// `dotnet run --project host [-- --data DIR] [--stats PORT] [--levels URL]`: starts the game on the
/// data folder (default ./data), with the level server at URL if given, and runs the commands read
/// from standard input, one a line, until EOF or `quit`. `--stats PORT` starts the stats server
/// stand-in on 127.0.0.1:PORT for the run, keeping its scores in DIR/stats.json, and points
/// JSONControll at it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int statsPort = 0;
        string levels = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                dataDir = args[++i];
            }
            else if (args[i] == "--stats" && i + 1 < args.Length && int.TryParse(args[i + 1], out statsPort))
            {
                i++;
            }
            else if (args[i] == "--levels" && i + 1 < args.Length)
            {
                levels = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: dotnet run --project host [-- --data DIR] [--stats PORT] [--levels URL]");
                return 2;
            }
        }
        dataDir = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(dataDir);

        StatsServer stats = null;
        if (statsPort > 0)
        {
            stats = new StatsServer();
            stats.start(statsPort, Path.Combine(dataDir, "stats.json"));
            JSONControll.serverURL = stats.url;
        }
        Console.WriteLine(GameHost.Start(dataDir, levels));

        string line;
        while (!GameHost.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(GameHost.Execute(line));
        }
        // The end of the input closes the game as quitting does (its OnApplicationQuit saves).
        if (!GameHost.quit)
        {
            GameHost.Execute("quit");
        }
        if (stats != null)
        {
            stats.stop();
        }
        return 0;
    }
}

using System;
using System.IO;

/// <summary>
/// `dotnet run --project host [-- --data DIR]`: starts the game on the data folder (default
/// ./data) and runs the commands read from standard input, one a line, until EOF or `quit`.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "data");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                dataDir = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: dotnet run --project host [-- --data DIR]");
                return 2;
            }
        }
        dataDir = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(dataDir);

        Console.WriteLine(GameHost.Start(dataDir));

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
        return 0;
    }
}

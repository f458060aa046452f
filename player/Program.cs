using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace ColorGarden.Play
{
    public static class Program
    {
        // dotnet run --project player [-- --data DIR]: the game at 30 frames a second, commands
        // from standard input one a line; end of input quits.
        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".colorgarden");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: player [--data DIR]");
                    return 2;
                }
            }
            Directory.CreateDirectory(data);

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.Add("quit");
            }) { IsBackground = true };

            // The game's log goes to standard error, the player's answers to standard output.
            TextWriter output = Console.Out;
            Console.SetOut(Console.Error);
            Player player = Player.Start(data, output, realTime: true);
            reader.Start();
            while (!player.HasQuit)
            {
                if (lines.TryTake(out string line))
                {
                    player.Execute(line);
                    output.Flush();
                }
                else
                {
                    player.Frame();
                }
            }
            return 0;
        }
    }
}

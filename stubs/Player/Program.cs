// The console player's entry: options, then commands from standard input, one a line, until
// "quit" or the end of the input. Debug.Log goes to standard error, what commands print to
// standard output.
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;

namespace ConsolePlayer
{
    public static class Program
    {
        private const string Usage = "usage: Player.exe [--data DIR] [--assets DIR] [--host URL] [--channel NAME] [--intro] [--quicksdk]";

        public static int Main(string[] args)
        {
            var player = new PlayerHost();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--intro" || args[i] == "--quicksdk")
                {
                    player.Intro |= args[i] == "--intro";
                    player.QuickSdk |= args[i] == "--quicksdk";
                    continue;
                }
                switch (args[i])
                {
                    case "--data": player.DataPath = value; break;
                    case "--assets": player.AssetsPath = value; break;
                    case "--host": player.HostUrl = value; break;
                    case "--channel": player.Channel = value; break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
                i++;
            }
            Console.OutputEncoding = new UTF8Encoding(false);
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();

            player.Start();
            while (!player.QuitRequested)
            {
                string line;
                if (!commands.TryTake(out line))
                {
                    if (commands.IsCompleted) break;
                    player.Frame();
                    continue;
                }
                if (line.Trim() == "quit") break;
                string output = player.Run(line);
                if (output.Length > 0) Console.Out.Write(output.EndsWith("\n") ? output : output + "\n");
                Console.Out.Flush();
            }
            return 0;
        }
    }
}

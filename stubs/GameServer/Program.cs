// Stand-in of the game's server: console start (`dotnet run --project stubs/GameServer -- --port 8787`).
using System;
using System.Threading;

namespace ServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8787;
            string seed = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--seed")
                    seed = args[i + 1];
            }
            GameServer server = new GameServer(seed);
            server.Start(port);
            Console.WriteLine("Game server stand-in on " + server.BaseUrl + " (controller " + server.ControllerUrl + "); Ctrl+C stops it.");
            ManualResetEventSlim quit = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => quit.Set();
            quit.Wait();
            server.Stop();
            return 0;
        }
    }
}

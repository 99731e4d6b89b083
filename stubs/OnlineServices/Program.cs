// Stand-in for the obralin.com API server and the store page: starts ObralinServer from the command line.
using System;
using System.IO;
using System.Threading;

namespace OnlineServices
{
    public static class Program
    {
        /// <summary>
        /// OnlineServices [--port N] [--seed path/to/seed.json]; runs until Ctrl+C or termination.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 0;
            string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[i + 1]);
                        break;
                    case "--seed":
                        seed = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("usage: OnlineServices [--port N] [--seed seed.json]");
                        return 2;
                }
            }

            ObralinServer server = new ObralinServer();
            server.Start(port, seed);
            Console.WriteLine("OnlineServices listening on " + server.BaseAddress);
            Console.WriteLine("  OBRALIN_API_URL=" + server.BaseAddress + "api/");
            Console.WriteLine("  store page: " + server.BaseAddress + "store/apps/details?id=<package>&hl=en");

            ManualResetEventSlim stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();
            stopped.Wait();
            server.Stop();
            return 0;
        }
    }
}

// Starts the game server stand-in (GameServer.cs), which stands in for the game's server:
// dotnet run -- [port] [file]   (port 5123 by default; the users are kept in the file, if one is
// given); runs until the process is killed.
using System;
using System.Threading;

namespace GameServerStub
{
    internal static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5123;
            new GameServer(port, args.Length > 1 ? args[1] : null).Start();
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

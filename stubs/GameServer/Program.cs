// Starts the game server's stand-in (GameServerStandIn) on 127.0.0.1, by default on port 8700:
//   dotnet run --project stubs/GameServer -- 8700
// and runs the game with GAME_SERVER=http://127.0.0.1:8700. It runs until stopped (Ctrl+C).
using System;
using System.Threading;

class Program
{
	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8700;
		new GameServerStandIn().Start(port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}

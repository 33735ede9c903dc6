// Stand-in for the Unity player on the phone (the host's part): starts the game in scene Loading and takes typed commands.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "http://127.0.0.1:8080", prefs = "player.prefs";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--prefs") prefs = args[i + 1];
		}
		GamePlayer.Launch(server, prefs);
		string line;
		while (!UnityEngine.EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(GamePlayer.Command(line));
		return 0;
	}
}

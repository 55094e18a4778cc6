// The host: does the engine's part for the game's scripts (builds the scenes and prefabs the game loads,
// steps frames) and turns typed lines into taps, keys and contacts. See README.md for the commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(AppContext.BaseDirectory, "data");
			var language = SystemLanguage.English;
			var platform = RuntimePlatform.LinuxPlayer;
			bool online = true;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data": data = args[++i]; break;
					case "--language": language = Enum.Parse<SystemLanguage>(args[++i]); break;
					case "--platform": platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
					case "--offline": online = false; break;
					default: Console.Error.WriteLine("unknown option: " + args[i]); return 2;
				}
			}
			Game.Start(data, language, platform, online);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.Out.WriteLine("> " + line);
				try { Commands.Run(line); }
				catch (Exception e) { Console.Out.WriteLine("host: " + e.Message); }
			}
			return 0;
		}
	}

	/// <summary>Starts the game as the engine would: a fresh engine, the scenes and resources, then SplashScene.</summary>
	public static class Game
	{
		public static void Start(string dataPath, SystemLanguage language = SystemLanguage.English,
			RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool online = true)
		{
			Engine.Reset(dataPath);
			Engine.Language = language;
			Engine.Platform = platform;
			Engine.Online = online;
			Assets.Reset();
			string[] products = { "hero00", "hero01", "hero02", "hero03", "coin00", "coin01", "coin02", "coin03" };
			string[] prices = { "$0.99", "$1.99", "$1.99", "$2.99", "$0.99", "$3.99", "$5.99", "$9.99" };
			for (int i = 0; i < products.Length; i++) UnityEngine.Purchasing.UnityPurchasing.Prices[products[i]] = prices[i];
			Scenes.Register();
			Engine.Load("SplashScene");
		}
	}
}

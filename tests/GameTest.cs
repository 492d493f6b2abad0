using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start command does: a new world, scene 0 built, its first frame run.
public abstract class GameTest : IDisposable {

	readonly string proxy = Environment.GetEnvironmentVariable("http_proxy");

	protected GameTest()
	{
		Engine.Reset();
		PlayeMoveToLevel.currentLevel = 0;
		MoreGameLoad.IsQuit = false;
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Frame();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("http_proxy", proxy);
	}

	protected static Canvans Game { get { return Canvans.instance; } }

	protected static string LastSound { get { return AudioManager.instance.efxSource.clip.name; } }

	protected static int Balls { get { return Engine.Live.OfType<Pocket>().Count(); } }

	// Plays from level 1 up to that level: level select (Continue opens it in a new game too) moves on to the next level.
	protected static void StartLevel(int level)
	{
		Game.Continue();
		Game.LoadLevel();
		Engine.Frame();
		while (PlayeMoveToLevel.currentLevel < level)
		{
			Game.NextLevel();
			Game.LoadLevel();
			Engine.Frame();
		}
	}

	// Points the game's requests at a closed port, as with no network.
	protected static void Offline()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
	}

	protected static void Touch(string a, string b)
	{
		Program.Touch(a, b);
	}
}

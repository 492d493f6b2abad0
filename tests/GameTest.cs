using System;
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

	// Opens level select until it reaches that level, then loads it.
	protected static void StartLevel(int level)
	{
		PlayeMoveToLevel.currentLevel = level - 1;
		Game.Play();
		Game.LoadLevel();
		Engine.Frame();
	}
}

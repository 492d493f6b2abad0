/*
 * Plays levels through the game's canvas on the stub engine and checks time-outs, jumps, cannons,
 * the boss, breaking floors and the camera. Each test starts from GameTest's fresh world with
 * scene 0 built. Engine time moves in 0.02-second frames, so Run(1) is 50 frames.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {

	[Fact]
	public void TimeOutShowsGameOverWithItsSoundAndAds()
	{
		StartLevel(1);
		Engine.Press(KeyCode.K);
		Engine.Frame();
		Assert.Equal(1000, Game.Score);
		// 1.1 seconds is 55 frames.
		Engine.Run(1.1f);
		Assert.True(Game.GameOver.gameObject.activeSelf);
		Assert.Equal("TimeOffSound", LastSound);
		Assert.True(AdsController.Instance.BannerShown);
	}

	[Fact]
	public void GameOverComesOnceAndOnlyInAStartedGame()
	{
		Engine.Run(1);
		Assert.False(Game.GameOver.gameObject.activeSelf);
		StartLevel(1);
		// Setting the remaining time to zero brings on game over at the next frame; the panel is
		// then hidden by hand to check that it does not come back.
		Game.time = 0;
		Engine.Frame();
		Game.GameOver.gameObject.SetActive(false);
		Engine.Run(1);
		Assert.False(Game.GameOver.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(2, 1)]
	[InlineData(3, 2)]
	[InlineData(4, 4)]
	public void JumpsInTheAirFollowTheLevelsRuleAndComeBackOnLanding(int level, int jumps)
	{
		StartLevel(level);
		var player = Game.Player;
		var made = 0;
		for (int i = 0; i < 4; i++)
		{
			Game.JumpShow();
			// A try counts only if it has just set the speed to JumpMagnitude; the 0.1 seconds
			// between tries lower the speed by 25 × 0.1 = 2.5, so a refused try leaves a smaller
			// value.
			if (player.Velocity.y == player.Parameters.JumpMagnitude)
				made++;
			Engine.Run(0.1f);
		}
		Assert.Equal(jumps, made);
		Assert.Equal("Jump", LastSound);
		// After 2 seconds the player is falling, so the touch lands it and resets the jump count,
		// and one ground jump works again.
		Engine.Run(2);
		Touch("Player", "BreakFloor");
		Game.JumpShow();
		Assert.Equal(player.Parameters.JumpMagnitude, player.Velocity.y);
		Game.Offjump2();
		Assert.False(Game.Jump2.gameObject.activeSelf);
	}

	[Fact]
	public void CannonsFireBallsThatFlyAtTheirSpeed()
	{
		StartLevel(1);
		Engine.Run(1);
		Assert.Equal(1, Balls);
		Assert.Equal("FireSound", LastSound);
		var ball = Object.FindObjectOfType<Pocket>().transform;
		Engine.Run(1);
		// The ball left the cannon at x 20 and flew for a second at -5 per second, so it should be
		// at 15; the tolerance allows for the frame in which it was spawned.
		Assert.Equal(15, ball.position.x, 0.2f);
		Engine.Run(1);
		Assert.Equal(2, Balls);
		Touch("FinalCannon", "Player");
		Touch("FinalCannon", "Player");
		Assert.Equal(3, Balls);
		Engine.Run(3.1f);
		Touch("FinalCannon", "Player");
		Assert.Equal(5, Balls);
	}

	[Fact]
	public void BossHealthDropsWithEachBallThatHitsIt()
	{
		StartLevel(4);
		Engine.Run(1);
		Touch("BossMonster", "Player");
		// Spawned copies are named with "(Clone)", and Find returns the newest active object with
		// that name.
		Touch("BossMonster", "Pocket(Clone)");
		Engine.Frame();
		Assert.Equal("8", Game.BossHealth.text);
		Assert.Equal("Hit", LastSound);
	}

	[Fact]
	public void BridgeBreaksASecondAfterATouchAndIsWholeThreeSecondsLaterEachTime()
	{
		StartLevel(1);
		var bridge = Object.FindObjectOfType<BreakBridge>();
		for (int i = 0; i < 2; i++)
		{
			Touch("BreakBridge", "Player");
			Engine.Run(0.5f);
			Touch("BreakBridge", "Player");
			Engine.Run(0.6f);
			Assert.True(bridge.IsBroken);
			Assert.False(bridge.GetComponent<BoxCollider2D>().enabled);
			// 1.1 seconds after the first touch the bridge is broken; 2.8 seconds later it still
			// is, and 0.2 seconds after that it is whole.
			Engine.Run(2.8f);
			Assert.True(bridge.IsBroken);
			Engine.Run(0.2f);
			Assert.False(bridge.IsBroken);
			Engine.Run(1.5f);
			Assert.False(bridge.IsBroken);
		}
	}

	[Fact]
	public void FloorSinksAtEachTouchAndIsGoneAfterSix()
	{
		StartLevel(1);
		var floor = GameObject.Find("BreakFloor");
		for (int i = 0; i < 5; i++)
		{
			var y = floor.transform.position.y;
			Touch("BreakFloor", "Player");
			Assert.True(floor.transform.position.y < y);
		}
		// The sixth touch hides the floor only by the next frame.
		Engine.Frame();
		Assert.True(floor.activeSelf);
		Touch("BreakFloor", "Player");
		Engine.Frame();
		Assert.False(floor.activeSelf);
	}

	[Fact]
	public void CameraFollowsThePlayerInsideItsBounds()
	{
		StartLevel(1);
		var camera = Camera.main.transform;
		Game.Player.transform.position = new Vector3(10, 0);
		Engine.Run(3);
		Assert.Equal(10, camera.position.x, 2.1f);
		Game.Player.transform.position = new Vector3(500, -500);
		Engine.Run(10);
		// The view is 5 × 800 / 480 ≈ 8.33 units to each side of the camera, so the bounds' right
		// edge at 90 stops it at about 81.67. Their bottom edge at -5 plus half the height, 5,
		// holds y at 0.
		Assert.Equal(90 - 5 * 800 / 480f, camera.position.x, 0.01f);
		Assert.Equal(0, camera.position.y, 0.01f);
	}
}

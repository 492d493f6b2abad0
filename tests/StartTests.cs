/*
 * Starts level 1 from the start screen, then checks its scene, cannons, ground-only jumping and a
 * clock reading 298 after two seconds.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest {

	[Fact]
	public void PlayThenLoadLevelStartsMap1WithItsJumpRule()
	{
		Game.Play();
		Game.LoadLevel();
		Engine.Run(2);

		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType<Cannon>());
		Assert.Equal(ControllerParameters2D.JumpBehavior.CanJumpOnGround, Game.Player.Parameters.JumpRestrictions);
		Assert.Equal("298", Game.TimeText.text);
	}
}

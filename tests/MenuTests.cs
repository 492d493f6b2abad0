/*
 * Exercises the start screen, level select, pause, music, help, Escape handling, the more-games
 * screen, the end-of-level panel and the share and rate buttons by calling the Game object's
 * button handlers in the order a player would tap them. After each step the tests check which
 * panels are active, which scene index is loaded, or shared static state such as
 * PlayeMoveToLevel.currentLevel, Time.timeScale and AudioListener.pause. Engine.Frame or
 * Engine.Run is called wherever a result only shows after an update.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void PlayAsksToContinueOnceAGameIsUnderWay()
	{
		Game.Play();
		Assert.True(Game.SelectLevel.gameObject.activeSelf);
		StartLevel(3);
		Game.Home();
		Game.Play();
		// Once a level has been started, Play opens the confirm panel instead of going straight to
		// the level select.
		Assert.True(Game.Comfirm.gameObject.activeSelf);
		Game.Continue();
		// Continue keeps the unfinished game's level, 3 here.
		Assert.Equal(3, PlayeMoveToLevel.currentLevel);
		Game.LoadLevel();
		Game.Home();
		Game.Play();
		Game.No();
		// No discards the unfinished game, so currentLevel falls back to 1.
		Assert.Equal(1, PlayeMoveToLevel.currentLevel);
		Assert.False(Game.Comfirm.gameObject.activeSelf);
	}

	[Fact]
	public void LevelSelectMovesOnAndLoadsThatLevelWithItsRules()
	{
		StartLevel(4);
		// Level 4 should load scene Map4 with the timer and the boss shown, and allow jumping
		// anywhere, unlike level 1's ground-only rule.
		Assert.Equal("Map4", Engine.Scenes[Application.loadedLevel].name);
		Assert.True(Game.TimeImage.gameObject.activeSelf && Game.Boss.gameObject.activeSelf);
		Assert.Equal(ControllerParameters2D.JumpBehavior.CanJumpAnyWhere, Game.Player.Parameters.JumpRestrictions);
		Game.Offjump3();
		Assert.False(Game.Jump3.gameObject.activeSelf);
	}

	[Fact]
	public void PauseFreezesTimeAndCannonsUntilResumedThenRestartAndHome()
	{
		StartLevel(1);
		Game.PauseButtonOnOff();
		var time = Game.time;
		// Three seconds of engine time while paused must leave the clock unchanged and fire no
		// cannon ball.
		Engine.Run(3);
		Assert.Equal(time, Game.time);
		Assert.Equal(0, Balls);
		Assert.Same(Game.PauseOff, Game.PauseButton.GetComponent<UnityEngine.UI.Image>().sprite);
		Game.PauseButtonOnOff();
		// After resuming, 1.5 seconds is enough for exactly one ball and for the clock to count
		// down.
		Engine.Run(1.5f);
		Assert.False(Game.PauseMenu.gameObject.activeSelf);
		Assert.Equal(1, Balls);
		Assert.True(Game.time < time);
		Game.PauseButtonOnOff();
		// Restarting from the paused state must bring timeScale back to 1, clear all balls and
		// reset the clock to 300, within 0.1.
		Game.RestartButton();
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Balls);
		Assert.Equal(300, Game.time, 0.1f);
		Game.Home();
		Assert.True(Game.StartScreen.gameObject.activeSelf);
	}

	[Fact]
	public void MusicTurnsOffAndOn()
	{
		Game.OffOnMusic();
		Assert.True(AudioListener.pause);
		Assert.Same(Game.MusicOff, Game.Music.GetComponent<UnityEngine.UI.Image>().sprite);
		Game.OffOnMusic();
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void HelpPagesFollowEachOtherAndClose()
	{
		Game.OpenHelp();
		Game.HelpToHelp1();
		Game.Help1ToHelp2();
		Assert.True(Game.Help2.gameObject.activeSelf && !Game.Help1.gameObject.activeSelf);
		Game.OffHelp();
		Assert.False(Game.Help2.gameObject.activeSelf);
	}

	[Fact]
	public void EscapeOnTheStartScreenClosesTheBoardThenHelpThenLeavesForMoreGames()
	{
		Game.highScoreOnline.gameObject.SetActive(true);
		Game.OpenHelp();
		// Each Escape closes only the topmost layer: first the online board, then help, and the
		// third press loads scene 6 with no Player left.
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.False(Game.highScoreOnline.gameObject.activeSelf);
		Assert.True(Game.Help.gameObject.activeSelf);
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.False(Game.Help.gameObject.activeSelf);
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(6, Application.loadedLevel);
		Assert.False(Object.FindObjectOfType<Player>());
		Object.FindObjectOfType<MoreGameLoad>().BackHomeScene();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MoreGamesAndBackGiveAStartScreenThatWorks()
	{
		Game.MoreGame();
		Assert.Equal(6, Application.loadedLevel);
		Assert.True(Game == null);
		Assert.False(Object.FindObjectOfType<Player>());
		Object.FindObjectOfType<MoreGameLoad>().BackHomeScene();
		// One frame passes before Game refers to the rebuilt start screen.
		Engine.Frame();
		Game.Play();
		Game.LoadLevel();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void EndOfLevelPanelPlaysAgainOrGoesOn()
	{
		StartLevel(2);
		Game.Score = 50;
		Game.EndLevelcheck = true;
		Game.EndLevel.gameObject.SetActive(true);
		Engine.Frame();
		// The score is zeroed after the frame, so PlayAgain only restores 50 if that value was
		// kept from before.
		Game.Score = 0;
		Game.PlayAgain();
		Assert.Equal(50, Game.Score);
		Assert.False(Game.EndLevel.gameObject.activeSelf);
		Game.NextLevel();
		Assert.True(Game.SelectLevel.gameObject.activeSelf);
		// NextLevel from level 2 opens the level select at level 3.
		Assert.Equal(3, PlayeMoveToLevel.currentLevel);
	}

	[Fact]
	public void ShareAndRateOpenTheirAddresses()
	{
		Game.Share();
		// Engine.LastURL holds the most recent opened address, so only its prefix is checked.
		Assert.StartsWith("https://www.facebook.com/dialog/feed", Engine.LastURL);
		Game.Rate();
		Assert.StartsWith("https://play.google.com/store/apps/details", Engine.LastURL);
	}
}

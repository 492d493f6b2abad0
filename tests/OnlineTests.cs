/*
 * Checks the online high-score board, score upload, the full more-games screen and the small
 * more-games strip, including what each one shows once Offline() cuts the network. Uploaded scores
 * only appear after BackFromMoreGames rebuilds the start screen, which loads the board again. Rows
 * treats the board's active children as the displayed entries. Short Engine.Run calls give pending
 * loads time to finish before anything is asserted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// These need the servers' stand-in, run as the README's tests are.
public class OnlineTests : GameTest {

	// The start screen built again, as Back from the more-games screen does, loads the board anew.
	static void BackFromMoreGames()
	{
		Game.MoreGame();
		Object.FindObjectOfType<MoreGameLoad>().BackHomeScene();
		Engine.Run(0.04f);
	}

	static MoreGameLoad OpenMoreGames()
	{
		Game.MoreGame();
		Engine.Run(0.06f);
		return Object.FindObjectOfType<MoreGameLoad>();
	}

	[Fact]
	public void UploadedScoreReachesTheBoardWithItsNameWhole()
	{
		Engine.Press(KeyCode.K);
		Engine.Frame();
		Game.Score = 3000000;
		Game.ShowInput();
		// An ampersand would split a URL-encoded form field if it were sent unescaped, so the name
		// must come back unchanged.
		Game.NewYourName("Tom & Jerry");
		Game.OK();
		BackFromMoreGames();
		Assert.Contains(Game.PlayerInforsOnline, p => p.PlayerName == "Tom & Jerry" && p.PlayerScore == 3000000);
	}

	[Fact]
	public void BoardShowsTheBestFourAsRowsAndClosingClearsThem()
	{
		// Five uploads score from 2000000 to 2000004; the board must show four in descending
		// order, including the top three but never 2000000, while the fourth slot is left open.
		for (int i = 0; i < 5; i++)
			Game.UpLoadScore("Player " + i, 2000000 + i);
		BackFromMoreGames();
		Game.ShowHighScoreOnline();
		var scores = Rows().Select(r => int.Parse(r.PlayerScore.text)).ToList();
		Assert.Equal(4, scores.Count);
		Assert.Equal(scores.OrderByDescending(s => s), scores);
		Assert.Subset(new HashSet<int>(scores), new HashSet<int> { 2000004, 2000003, 2000002 });
		Assert.DoesNotContain(2000000, scores);
		Assert.False(Game.ErrorConnect.gameObject.activeSelf);
		// Closing must clear every row, and reopening after Escape must rebuild all four.
		Game.OffHighScoreOn();
		Assert.Empty(Rows());
		Game.ShowHighScoreOnline();
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Game.ShowHighScoreOnline();
		Assert.Equal(4, Rows().Count());
	}

	static IEnumerable<PlayerInforScript> Rows()
	{
		// Inactive children left under the board are not counted as rows.
		return Game.BoardOnline.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<PlayerInforScript>());
	}

	[Fact]
	public void BoardWithNoNetworkShowsTheConnectionError()
	{
		Offline();
		BackFromMoreGames();
		Game.ShowHighScoreOnline();
		// activeInHierarchy is checked, so the error panel and all its parents must be visible.
		Assert.True(Game.ErrorConnect.gameObject.activeInHierarchy);
	}

	[Fact]
	public void MoreGamesScreenShowsFourGamesWithImagesAndLinks()
	{
		var screen = OpenMoreGames();
		Assert.False(screen.Loading.gameObject.activeSelf);
		Assert.All(screen.GameInfors, g => Assert.True(g.gameObject.activeInHierarchy && g.ImageView.sprite != null));
		Assert.Equal("Jungle Run", screen.GameInfors[0].NameGame);
		screen.GameInfors[3].OnClick();
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.deepdiver", Engine.LastURL);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "https://play.google.com/store/apps/details?id=com.example.junglerun")]
	[InlineData(RuntimePlatform.WP8Player, "http://www.windowsphone.com/s?appid=1a2b3c4d")]
	[InlineData(RuntimePlatform.IPhonePlayer, "https://apps.apple.com/app/id100001")]
	public void EachPlatformGetsItsStoreLink(RuntimePlatform platform, string link)
	{
		var screen = OpenMoreGames();
		// CanChooseType with DefaultType forces the platform used for store links, and LoadData
		// must run again for the change to take effect.
		screen.CanChooseType = true;
		screen.DefaultType = platform;
		screen.LoadData();
		Engine.Run(0.04f);
		Assert.Equal(link, screen.GameInfors[0].LinkGame);
	}

	[Fact]
	public void MoreGamesScreenWithNoNetworkOffersBackAndReload()
	{
		Offline();
		var screen = OpenMoreGames();
		Assert.Equal("No network. Please check your network!", screen.Loading.GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(screen.ButtonBack.activeSelf && screen.ButtonReload.activeSelf);
		// Dispose is used here to restore the network before reloading.
		Dispose(); // the network is back
		screen.LoadData();
		Engine.Run(0.04f);
		Assert.True(screen.MoregameBoard.gameObject.activeSelf);
	}

	[Fact]
	public void StripLoadsAfterASecondAndOpensAGamesLink()
	{
		var strip = Object.FindObjectOfType<LoadMore>();
		// The strip starts hidden and is expected to load after about a second; 1.1 seconds leaves
		// a margin.
		Assert.False(strip.GameInfors[0].gameObject.activeSelf);
		Engine.Run(1.1f);
		Assert.All(strip.GameInfors, g => Assert.True(g.gameObject.activeInHierarchy && g.ImageView.sprite != null));
		strip.GameInfors[1].OnClick();
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.castlebricks", Engine.LastURL);
		var image = strip.GameInfors[0].ImageView.sprite;
		// After 180 seconds the strip is expected to reload, so the first entry shows a fresh
		// sprite in place of the earlier one.
		Engine.Run(180);
		Assert.True(image == null && image.texture == null && strip.GameInfors[0].ImageView.sprite != null);
	}

	[Fact]
	public void StripWithNoNetworkHidesItself()
	{
		Offline();
		Engine.Run(1.1f);
		// With no network, the strip removes its own object, so no LoadMore remains.
		Assert.False(Object.FindObjectOfType<LoadMore>());
	}
}

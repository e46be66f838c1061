/*
 * Smoke test: 150 frames reach the title's Play and More Games labels, and tapping Play logs the
 * switch to the mainGame scene.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void TitleShowsPlayAndMoreGamesAndPlayReachesTheRoom()
	{
		using var game = new Game();
		game.Run("frames 150");
		string title = game.Screen();
		Assert.Contains("\"Play\"", title);
		Assert.Contains("\"More Games\"", title);
		string output = game.Run("tap 240 168\nframes 150");
		Assert.Contains("[scene] mainGame", output);
	}
}

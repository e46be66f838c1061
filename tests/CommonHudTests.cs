/*
 * Checks the HUD shared by every screen by driving the game through script commands (frames N, tap
 * X Y) and then looking for sprite names and positions in Screen() or for scene reports in the
 * text Run returns. Save data is changed between runs through TitleSettingsTests.Do. The sound
 * test shares one save folder between two Game instances, so the second can read back what the
 * first left.
 */
using Xunit;

// Issue 8: the HUD every screen shares (score, system, back and sound buttons).
public class CommonHudTests
{
	[Fact]
	public void RoomScoreShowsTheSavedPointsAndFollowsThem()
	{
		using var game = new Game();
		game.Run("frames 150");
		TitleSettingsTests.Do(game.SaveData(), "SetScore", 305);
		game.Run("tap 240 168\nframes 150");
		string room = game.Screen();
		// The score is drawn one sprite per digit, 26 pixels apart: with 305 the hundreds digit
		// sits at x 234 and the ones digit two steps further right at x 286. With 9999 the extra
		// thousands digit appears one step left of 234, at x 208.
		Assert.Contains("\"num_3\" at 234,8", room);
		Assert.Contains("\"num_5\" at 286,8", room);
		TitleSettingsTests.Do(game.SaveData(), "SetScore", 304);   // one point less rolls down too
		game.Run("frames 90");
		Assert.Contains("\"num_4\" at 286,8", game.Screen());
		TitleSettingsTests.Do(game.SaveData(), "SetScore", 9999);
		game.Run("frames 90");
		Assert.Contains("\"num_9\" at 208,8", game.Screen());
	}

	[Fact]
	public void SystemButtonOpensSettings_BackButtonLeavesSettingsShopItemWindowAndFriends()
	{
		using var game = new Game();
		game.Run("frames 150");
		TitleSettingsTests.Do(game.SaveData(), "ShopItemBuy", 7);
		Assert.Contains("[scene] setting", game.Run("tap 240 168\nframes 150\ntap 444 24\nframes 60"));
		Assert.Contains("\"btn_back_off\" at 4,4", game.Screen());
		foreach (string button in new[] { "140 88", "140 148", "340 88" })   // friends, shop, item window
		{
			game.Run("tap " + button + "\nframes 90");
			Assert.Contains("\"btn_back_off\" at 4,4", game.Screen());
			// Tapping at 36,24 lands on the back button drawn at 4,4. From each sub-screen it
			// returns to settings, and after the loop the same tap on settings itself leads to
			// mainGame.
			Assert.Contains("[scene] setting", game.Run("tap 36 24\nframes 60"));
		}
		Assert.Contains("[scene] mainGame", game.Run("tap 36 24\nframes 60"));
	}

	[Fact]
	public void SoundButtonTurnsSoundOff_ItSurvivesARestart_PressingAgainTurnsItOn()
	{
		string dir = Game.NewSaveDir();
		using (var game = new Game(dir))
		{
			game.Run("frames 150\ntap 444 296\nframes 2");
			Assert.Contains("\"btn_sound_off\" at 412,276", game.Screen());
			dynamic sound = game.Call("SystemManager", "GetSoundManager");
			Assert.Equal(0f, (float)sound.myBGMVolume);
			Assert.Equal(0f, (float)sound.mySEVolume);
		}
		// Reuses the first run's save folder. This run opens the settings screen before checking,
		// so the off state is read back from the folder rather than left over from the tap in the
		// first run.
		using var again = new Game(dir);
		again.Run("frames 150\ntap 240 168\nframes 150\ntap 444 24\nframes 60");
		Assert.Contains("\"btn_sound_off\" at 412,276", again.Screen());
		again.Run("tap 444 296\nframes 2");
		Assert.Contains("\"btn_sound_on\" at 412,276", again.Screen());
		dynamic on = again.Call("SystemManager", "GetSoundManager");
		Assert.Equal(1f, (float)on.myBGMVolume);
		Assert.Equal(1f, (float)on.mySEVolume);
	}
}

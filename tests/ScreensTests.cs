/*
 * Drives a Game through scripted frames and taps and checks the text listing Screen() returns. The
 * tests cover the title's logo, buttons and labels in English and Japanese, and the loading
 * texture and full-screen fade that appear and go around scene changes. A tour then walks every
 * scene and checks each one's scene name and drawn texts. AssertClean ends the longer runs: no
 * output line may carry the exception marker, and the host's static Exceptions and NullLoads lists
 * must be empty.
 */
using System;
using System.Collections;
using Xunit;

// Issues 5 and 7: drawing (texts, textures, fades, the loading HUD) and the data every screen loads.
public class ScreensTests
{
	/// <summary>
	/// The overlay drawn over the whole 480x320 host screen, the same size every tap coordinate is
	/// measured in; tests append " alpha" or " rgb" to match a faded or tinted draw of it.
	/// </summary>
	const string Fade = "texture \"\" at 0,0 480x320";

	// Nothing thrown (host or engine) and no Resources.Load gave null in this run so far.
	static void AssertClean(Game game, string output)
	{
		Assert.DoesNotContain("[exception]", output);
		// Both lists are static fields on EngineHost, read by reflection with a null target, so
		// they are not limited to the output string passed in.
		Assert.Empty((IList)game.Type("UnityEngine.EngineHost").GetField("Exceptions").GetValue(null));
		Assert.Empty((IList)game.Type("UnityEngine.EngineHost").GetField("NullLoads").GetValue(null));
	}

	[Fact]
	public void TitleDrawsItsPartsWhileTheLoadingAndFadesComeAndGo()
	{
		using var game = new Game();
		// After one frame the loading texture and the fade are both drawn; 179 more frames, 180 in
		// all, reach a settled title with neither.
		game.Run("frames 1");
		Assert.Contains("texture \"nowloading\"", game.Screen());
		Assert.Contains(Fade, game.Screen());
		game.Run("frames 179");
		string title = game.Screen();
		Assert.Contains("texture \"title_logo_us\" at 100,26 280x100", title);
		Assert.Contains("texture \"btn_play_off\" at 150,140 180x56", title);
		Assert.Contains("text    \"Play\" at 150,140 180x56", title);
		Assert.Contains("text    \"More Games\" at 150,206 180x40", title);
		Assert.DoesNotContain("nowloading", title);
		Assert.DoesNotContain(Fade, title);
		// Play: the screen fades out, the room fades in
		game.Run("tap 240 168\nframes 3");
		Assert.Contains(Fade + " alpha", game.Screen());
		game.Run("frames 150");
		Assert.DoesNotContain(Fade + " rgb", game.Screen());
	}

	[Fact]
	public void EveryScreenLoadsAndShowsItsTextsAndButtons()
	{
		using var game = new Game();
		string output = game.Run("frames 150");
		// owned: a toy (the Items button needs one) and the whack-a-mole room
		dynamic save = game.SaveData();
		// SaveData's type lives in the game's own types, so ShopItemBuy is called by reflection
		// with the enum value parsed by name from the nested ItemDef+EId type.
		foreach (string id in new[] { "TOY_BLOCK_A", "ROOM_WHACK_A_MOLE" })
			save.GetType().GetMethod("ShopItemBuy").Invoke(save, new[] { Enum.Parse(game.Type("ItemDef+EId"), id) });
		Assert.Contains("\"Play\"", game.Screen());
		(string script, string scene, string[] shown)[] tour = {
			("tap 240 168\nframes 150", "mainGame", new[] { "btn_system_off", "\"Mochi was waiting for you!\"" }),
			("tap 444 24\nframes 60", "setting", new[] { "\"Friends\"", "\"Items\"", "\"Shop\"", "\"Tidy Up\"", "btn_back_off" }),
			("tap 140 148\nframes 90", "shop", new[] { "\"Trade your notes for items!\"", "\"Toys\"", "\"Red Block\"", "\"100\"" }),
			("tap 36 24\nframes 60\ntap 140 88\nframes 90", "friend", new[] { "\"Friends\"", "\"Invite\"", "\"Remove\"" }),
			("tap 36 24\nframes 60\ntap 340 88\nframes 90", "itemWindow", new[] { "\"Choose an item to use.\"", "\"Toys\"", "\"Red Block\"" }),
			("tap 332 88\nframes 30\ntap 200 125\nframes 30\ntap 240 244\nframes 150", "moguraGame", new[] { "btn_system_off", "score_bg" }),
		};
		// Each step starts where the previous one left the game, so later taps only hit their
		// buttons if the earlier scenes were reached; output is accumulated so AssertClean checks
		// the whole run.
		foreach (var (script, scene, shown) in tour) {
			output += game.Run(script);
			string screen = game.Screen();
			Assert.Contains("scene " + scene, screen);
			foreach (string s in shown)
				Assert.Contains(s, screen);
		}
		AssertClean(game, output);
	}

	[Fact]
	public void JapaneseTitleShowsJapaneseTexts()
	{
		// The language option switches the title to the _jp logo and Japanese labels, placed at
		// the same x,y as the English buttons.
		using var game = new Game(language: "Japanese");
		string output = game.Run("frames 180");
		string title = game.Screen();
		Assert.Contains("texture \"title_logo_jp\"", title);
		Assert.Contains("text    \"あそぶ\" at 150,140", title);
		Assert.Contains("text    \"ほかのゲーム\" at 150,206", title);
		AssertClean(game, output);
	}
}

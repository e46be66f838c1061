/*
 * Covers the title and settings screens, the ad banner and the hide_ad purchase, and saving and
 * restoring progress. Tests build scripts from ToRoom and ToSettings, call SaveData methods
 * through Do, and read results from [url], [scene], [quit] and [billing] output lines and from the
 * Screen() listing. Several tests make a directory with Game.NewSaveDir and open a later Game on
 * it to check what survived a restart.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

// Issue 13 (title, settings, "hide ads", progress over a restart) and the ad jobs of issue 4.
public class TitleSettingsTests
{
	/// <summary>
	/// 150 frames to a settled title, a tap on Play and 150 frames in the room; ToSettings adds the
	/// tap on the top-right button at 444,24 and 60 frames.
	/// </summary>
	const string ToRoom = "frames 150\ntap 240 168\nframes 150";
	const string ToSettings = ToRoom + "\ntap 444 24\nframes 60";

	// Calls a method of a game object inside the run; ints become the enum the method takes.
	internal static object Do(object target, string method, params object[] args)
	{
		foreach (MethodInfo m in target.GetType().GetMethods())
		{
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name != method || ps.Length != args.Length)
				continue;
			for (int i = 0; i < args.Length; i++)
				if (ps[i].ParameterType.IsEnum)
					args[i] = Enum.ToObject(ps[i].ParameterType, args[i]);
			return m.Invoke(target, args);
		}
		throw new MissingMethodException(method);
	}

	[Fact]
	public void ThePetRunsInThenTheLogoPlays()
	{
		using var game = new Game();
		game.Run("frames 150");
		string title = game.Screen();
		Assert.DoesNotContain("title_logo", title);
		Assert.Contains("ad banner: shown, bottom-centre", title);
		dynamic pet = game.Call("UnityEngine.GameObject", "Find", "huni");
		// While the title waits, the pet is still running in at z between 50 and 128 and no logo
		// is drawn; 100 frames later the logo shows and z has gone down.
		float z = pet.transform.position.z;
		Assert.InRange(z, 50f, 128f);
		game.Run("frames 100");
		Assert.Contains("\"title_logo_us\"", game.Screen());
		Assert.True((float)pet.transform.position.z < z);
	}

	[Fact]
	public void TitleTapSkipsToTheJapaneseLogo_MoreGamesOpensItsUrl_BackQuits()
	{
		using var game = new Game(language: "Japanese");
		// A tap at 40,60 five frames past the usual 150 brings the logo two frames later, before
		// the run-in would have ended.
		game.Run("frames 155\ntap 40 60\nframes 2");
		Assert.Contains("\"title_logo_jp\"", game.Screen());
		Assert.Contains("[url] http://www.moregames.example/", game.Run("tap 240 226\nframes 5"));
		Assert.Contains("[quit]", game.Run("key back\nframes 3"));
	}

	[Fact]
	public void SettingsButtonsOpenTheirScreens_BackKeyReturns_ReviewAndSupportOpenPages()
	{
		using var game = new Game();
		game.Run("frames 150");
		Do(game.SaveData(), "ShopItemBuy", 7);
		// The 150 title frames were already run above, so Substring drops that prefix and runs
		// only the Play and settings steps.
		game.Run(ToSettings.Substring("frames 150\n".Length));
		string settings = game.Screen();
		Assert.Contains("text    \"Items\" at 250,64", settings);   // its own label (SettingHud.cs:245)
		// 138,214 opens the store review page and 351,204 the support page, each reported as a
		// [url] line; afterwards each back key press returns one screen, ending in the room.
		Assert.Contains("[url] https://play.google.com/store/apps/", game.Run("tap 138 214\nframes 5"));
		Assert.Contains("[url] https://www.gamestudio.example/", game.Run("tap 351 204\nframes 5"));
		Assert.Contains("[scene] friend", game.Run("tap 140 88\nframes 90"));
		Assert.Contains("[scene] setting", game.Run("key back\nframes 60"));
		Assert.Contains("[scene] shop", game.Run("tap 140 148\nframes 90"));
		Assert.Contains("[scene] setting", game.Run("key back\nframes 60"));
		Assert.Contains("[scene] itemWindow", game.Run("tap 340 88\nframes 90"));
		Assert.Contains("[scene] setting", game.Run("key back\nframes 60"));
		Assert.Contains("[scene] mainGame", game.Run("key back\nframes 60"));
	}

	[Fact]
	public void ItemWindowAndBroomAreGreyedAndDeafUntilSomethingIsOwnedOrInUse_TheBroomPutsEveryToyAway()
	{
		using (var fresh = new Game())
		{
			fresh.Run(ToSettings);
			string s = fresh.Screen();
			// On a fresh save the buttons at 250,64 (Items) and 250,124 are drawn at half alpha
			// with a 0.25 grey tint, and tapping them changes no scene.
			Assert.Contains("\"btn_off\" at 250,64 180x48 alpha 0.5 rgb 0.25,0.25,0.25", s);
			Assert.Contains("\"btn_off\" at 250,124 180x48 alpha 0.5 rgb 0.25,0.25,0.25", s);
			string taps = fresh.Run("tap 340 88\nframes 30\ntap 340 148\nframes 30");
			Assert.DoesNotContain("[scene]", taps);
		}
		using var game = new Game();
		game.Run("frames 150");
		object save = game.SaveData();
		// ItemBoxItemUse(0, 7) and (0, 20) mark items as in use in room 0 without buying them, so
		// Items stays grey while the button at 250,124 loses its tint, the line ending right after
		// alpha 0.5, and now works: it returns to mainGame and clears both in-use flags.
		Do(save, "ItemBoxItemUse", 0, 7);
		Do(save, "ItemBoxItemUse", 0, 20);
		game.Run(ToSettings.Substring("frames 150\n".Length));
		string settings = game.Screen();
		Assert.Contains("\"btn_off\" at 250,64 180x48 alpha 0.5 rgb 0.25", settings);   // nothing bought
		Assert.Contains("\"btn_off\" at 250,124 180x48 alpha 0.5\n", settings);
		Assert.Contains("[scene] mainGame", game.Run("tap 340 148\nframes 60"));
		Assert.False((bool)Do(save, "IsItemBoxItemUse", 0, 7));
		Assert.False((bool)Do(save, "IsItemBoxItemUse", 0, 20));
	}

	[Fact]
	public void HideAdsIsRefusedByTheUnpaidStore_AdsAndTheButtonStay()
	{
		using var game = new Game();
		game.Run(ToRoom);
		Assert.Contains("ad banner: shown, top-centre", game.Screen());
		game.Run("tap 444 24\nframes 60");
		string output = game.Run("tap 275 204\nframes 30");
		// The unpaid store answers CallBackBuyFailed right after purchaseProduct hide_ad, so the
		// Remove Ads button, the banner and purchase slot 0 stay as they were.
		Assert.Contains("[billing] purchaseProduct hide_ad\n[billing] answer CallBackBuyFailed", output);
		string s = game.Screen();
		Assert.Contains("\"Remove Ads\"", s);
		Assert.Contains("ad banner: shown", s);
		Assert.Contains("ad banner: shown, top-centre", game.Run("key back\nframes 60\nscreen"));
		Assert.False((bool)Do(game.SaveData(), "IsPurchaseItemBuy", 0));
	}

	[Fact]
	public void HideAdsBoughtInTheStoreIsRecorded_BannerHiddenFromTheNextScreen_ButtonGone_AfterARestartToo()
	{
		string dir = Game.NewSaveDir();
		using (var game = new Game(dir))
		{
			game.Run(ToSettings);
			// MarkPurchasedForTest makes the store report hide_ad as bought, so the same tap
			// records purchase 0; the banner is hidden from the next screen on, settings show
			// Support without Remove Ads, and a restart on the same directory keeps it hidden on
			// the title.
			game.Call("jp.co.teldanor.iab.GoogleIABPlugin", "MarkPurchasedForTest", "hide_ad");
			game.Run("tap 275 204\nframes 30");
			Assert.True((bool)Do(game.SaveData(), "IsPurchaseItemBuy", 0));
			Assert.Contains("ad banner: hidden, top-centre", game.Run("key back\nframes 60\nscreen"));
			game.Run("frames 60\ntap 444 24\nframes 60");
			string settings = game.Screen();
			Assert.Contains("\"Support\"", settings);
			Assert.DoesNotContain("Remove Ads", settings);
			Assert.Contains("ad banner: hidden", settings);
		}
		using var again = new Game(dir);
		again.Run("frames 150");
		Assert.Contains("ad banner: hidden, bottom-centre", again.Screen());
	}

	[Fact]
	public void HideAdsMarkedBoughtBeforeTheStartIsRecordedByTheTitle_NoBannerAndNoButton()
	{
		using var game = new Game();
		// Marked before any frame runs, so the title itself records the purchase and never shows
		// the banner.
		game.Call("jp.co.teldanor.iab.GoogleIABPlugin", "MarkPurchasedForTest", "hide_ad");
		game.Run("frames 150");
		Assert.Contains("ad banner: hidden", game.Screen());
		Assert.True((bool)Do(game.SaveData(), "IsPurchaseItemBuy", 0));
		game.Run("tap 240 168\nframes 150\ntap 444 24\nframes 60");
		Assert.DoesNotContain("Remove Ads", game.Screen());
	}

	[Fact]
	public void ProgressIsSavedOnSceneChangePauseAndQuit_AndTheNextStartRestoresIt()
	{
		string dir = Game.NewSaveDir();
		using var first = new Game(dir);
		// 444,296 on the title is the sound toggle; after the restart it is checked as
		// btn_sound_off with BGM and SE volumes of 0.
		first.Run("frames 150\ntap 444 296\nframes 2");   // sound off
		object save = first.SaveData();
		Do(save, "SetScore", 1234);
		Do(save, "SetHuniName", "Pochi");
		Do(save, "SetHuniColor", 2);
		Do(save, "SetHuniScale", 5);
		Do(save, "ShopItemBuy", 7);
		Do(save, "ItemBoxItemUse", 3, 7);
		Do(save, "SetActiveRoomId", 3);
		// The player's own friend code is added as friend 0 and displayed, so GetFriendCode(0)
		// must be non-empty after the restart.
		Do(save, "AddFriend", (string)first.Call("Common.GlobalWork", "GetUserFriendCode"));
		Do(save, "DisplayFriend", 0);
		// Active room 3 makes Play open room_sport, and that scene change is what writes the save
		// the second Game reads.
		Assert.Contains("[scene] room_sport", first.Run("tap 240 168\nframes 30"));   // the active room; the change saves

		using (var second = new Game(dir))
		{
			second.Run("frames 150");
			Assert.Contains("\"btn_sound_off\"", second.Screen());
			object s2 = second.SaveData();
			Assert.Equal(0f, (float)Do(s2, "GetBGMVolume"));
			Assert.Equal(0f, (float)Do(s2, "GetSEVolume"));
			Assert.Equal(2, (int)Do(s2, "GetHuniColor"));
			Assert.Equal(5, (int)Do(s2, "GetHuniScale"));
			Assert.True((bool)Do(s2, "IsShopItemBuy", 7));
			Assert.True((bool)Do(s2, "IsItemBoxItemUse", 3, 7));
			Assert.NotEqual("", (string)Do(s2, "GetFriendCode", 0));
			Assert.True((bool)Do(s2, "IsFriendDisplay", 0));
			Assert.Contains("[scene] room_sport", second.Run("tap 240 168\nframes 150"));
			string room = second.Screen();
			Assert.Contains("\"Pochi\"", room);
			// Score 1234 is drawn as digit textures, num_1 leftmost at x 208 and num_4 rightmost
			// at x 286.
			Assert.Contains("\"num_1\" at 208,8", room);
			Assert.Contains("\"num_4\" at 286,8", room);
		}

		Do(save, "SetScore", 77);
		// Pausing the host must save on its own: a third Game opened while the first has not quit
		// reads 77; quitting then saves 55 the same way.
		first.Call("UnityEngine.EngineHost", "Pause", true);
		using (var third = new Game(dir))
			Assert.Equal(77, (int)Do(third.SaveData(), "GetScore"));

		Do(save, "SetScore", 55);
		first.Run("quit");
		using var fourth = new Game(dir);
		Assert.Equal(55, (int)Do(fourth.SaveData(), "GetScore"));
	}

	[Fact]
	public void SavesBelowVersion3MoveTheInUseFlagFromTheShopItemToTheFirstRoom()
	{
		// PlayerPrefs.txt holds tab-separated type, key and value lines. Item7 = 17 sets bits 1
		// (bought) and 16 (in use); loading adds 4, giving 21 for version 3, while below version 3
		// the 16 moves to room 0's in-use record, leaving 1 + 4 = 5.
		foreach (int ver in new[] { 2, 3 })
		{
			string dir = Game.NewSaveDir();
			// toy 7 bought (1) and in use (16) as an old save kept it; loading marks it seen (4)
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), $"i\tVer\t{ver}\ni\tItem7\t17\n");
			using var game = new Game(dir);
			object save = game.SaveData();
			Assert.True((bool)Do(save, "IsShopItemBuy", 7));
			Assert.Equal(ver < 3, (bool)Do(save, "IsItemBoxItemUse", 0, 7));
			game.Run("quit");
			Assert.Contains(ver < 3 ? "i\tItem7\t5\n" : "i\tItem7\t21\n", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")));
		}
	}

	[Fact]
	public void ASecondAdManagerOnASceneObjectGoesAndTheBannerStays()
	{
		using var game = new Game();
		game.Run("frames 150");
		// A second GameObject named AdManager gets an AdManager component; two frames later no
		// object by that name can be found and the bottom banner is still shown.
		dynamic go = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "AdManager");
		go.AddComponent(game.Type("AdManager"));
		game.Run("frames 2");
		Assert.Null(game.Call("UnityEngine.GameObject", "Find", "AdManager"));
		Assert.Contains("ad banner: shown, bottom-centre", game.Screen());
	}
}

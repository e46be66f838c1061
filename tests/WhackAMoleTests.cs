/*
 * Plays the whack-a-mole scene through the real UI. Prepare sets a score and owned items at the
 * title, and the script constants walk through settings, shop and item window. The helpers find
 * mogura_huni_script pets by reflection, read their state_, timer_ and tap_enable_ fields, and tap
 * each pet at the screen point the main camera projects. Tests count notes gained per tap, check
 * that taps on pets that are not up give nothing, and check which room and which friend pets a
 * restart restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Issue 12: the whack-a-mole room, reached as a player does (shop, item window) and played by
// tapping the pets where the camera shows them.
public class WhackAMoleTests
{
	const string Play = "tap 240 168\nframes 150";
	const string Settings = "tap 444 24\nframes 90";
	/// <summary>
	/// From settings: the shop, the taps at 332,88 and six at 404,254, then 200,257 and 240,244,
	/// and two taps on 36,24 back to settings; from a 3500 start this leaves the 500 checked later.
	/// </summary>
	const string BuyInShop = "tap 140 148\nframes 90\ntap 332 88\nframes 30\n"
		+ "tap 404 254\nframes 20\ntap 404 254\nframes 20\ntap 404 254\nframes 20\n"
		+ "tap 404 254\nframes 20\ntap 404 254\nframes 20\ntap 404 254\nframes 20\n"
		+ "tap 200 257\nframes 30\ntap 240 244\nframes 30\ntap 36 24\nframes 30\ntap 36 24\nframes 90";
	const string UseInItemWindow = "tap 340 88\nframes 90\ntap 332 88\nframes 30\ntap 200 125\nframes 30\ntap 240 244\nframes 60";

	/// <summary>
	/// Finds the method by name only and invokes it on SaveData with args as given, so enum
	/// arguments must already be the game's enum values, as EnumValue returns.
	/// </summary>
	static void Invoke(Game game, string method, params object[] args) =>
		((object)game.SaveData()).GetType().GetMethod(method).Invoke(game.SaveData(), args);

	// At the title: points and a toy (the settings' Items button wants an item other than a
	// room), set through the game's SaveData.
	static void Prepare(Game game, int score, bool ownRoom)
	{
		game.Run("frames 150");
		// The score is set first; ownRoom also buys the whack-a-mole room so a test can skip
		// BuyInShop.
		game.SaveData().SetScore(score);
		Invoke(game, "ShopItemBuy", game.EnumValue("ItemDef+EId", "TOY_BLOCK_A"));
		if (ownRoom)
			Invoke(game, "ShopItemBuy", game.EnumValue("ItemDef+EId", "ROOM_WHACK_A_MOLE"));
	}

	/// <summary>
	/// Needs the room already owned; walks Play, settings and the item window into moguraGame.
	/// </summary>
	static string Enter(Game game) => game.Run(Play + "\n" + Settings + "\n" + UseInItemWindow);

	static object[] Pets(Game game) =>
		((Array)game.Type("UnityEngine.Object").GetMethod("FindObjectsOfType", new[] { typeof(Type) })
			.Invoke(null, new object[] { game.Type("mogura_huni_script") })).Cast<object>().ToArray();

	static string State(object pet) => Game.Field(pet, "state_").ToString();

	/// <summary>
	/// &amp;&amp; binds tighter than ||: Wait always counts, Appear only once tap_enable_ is set.
	/// </summary>
	static bool Up(object pet) => State(pet) == "Wait" || State(pet) == "Appear" && (bool)Game.Field(pet, "tap_enable_");

	// Up, or about to pop up within the two frames a tap takes.
	static bool Rising(object pet) => State(pet) is "Appear" or "Wait" or "Tap"
		|| State(pet) == "AppearWait" && float.Parse(Game.Field(pet, "timer_").ToString()) > 0.25f;

	// Taps the pet's centre where the camera shows it (host coordinates: origin top left).
	static int Tap(Game game, dynamic pet)
	{
		// WorldToScreenPoint measures y from the bottom, so it is flipped against the 320-pixel
		// screen height: a pet at screen y 100 is tapped at host y 220. The return is the score
		// change the tap caused.
		dynamic s = ((dynamic)game.Call("UnityEngine.Camera", "get_main")).WorldToScreenPoint(pet.transform.position);
		int before = game.SaveData().GetScore();
		game.Run($"tap {(int)Math.Round((float)s.x)} {(int)Math.Round(320 - (float)s.y)}");
		return game.SaveData().GetScore() - before;
	}

	// The number the common HUD's score shows (digit textures "num_N", highest digit leftmost).
	static int HudScore(string screen) => int.Parse(string.Concat(
		Regex.Matches(screen, "\"num_(\\d)\" at (\\d+)").OrderBy(m => int.Parse(m.Groups[2].Value)).Select(m => m.Groups[1].Value)));

	[Fact]
	public void BoughtAndUsedItPopsPetsUpAndTappingOneThatIsUpGivesNotesShownAndSaved()
	{
		string dir = Game.NewSaveDir();
		int score;
		using (var game = new Game(dir))
		{
			Prepare(game, 3500, false);
			string output = game.Run(Play + "\n" + Settings + "\n" + BuyInShop + "\n" + UseInItemWindow);
			Assert.Contains("[scene] moguraGame", output);
			Assert.Equal(500, game.SaveData().GetScore());

			var seen = new HashSet<string>();
			int taps = 0;
			// Up to 900 frames, tapping the first pet that is up in each; each of the 5 taps must
			// give 1 or 3 notes, so 500 ends between 505 and 515, and both the HUD and a restart
			// must show that score.
			for (int f = 0; f < 900 && taps < 5; f++) {
				game.Run("frames 1");
				foreach (object pet in Pets(game))
					seen.Add(State(pet));
				object up = Pets(game).FirstOrDefault(Up);
				if (up != null) {
					Assert.Contains(Tap(game, up), new[] { 1, 3 });
					taps++;
				}
			}
			Assert.Equal(5, taps);
			// Superset requires seen to contain Hide, AppearWait and Appear, whatever else it
			// holds.
			Assert.Superset(new HashSet<string> { "Hide", "AppearWait", "Appear" }, seen);
			score = game.SaveData().GetScore();
			Assert.InRange(score, 505, 515);
			game.Run("frames 30");
			Assert.Equal(score, HudScore(game.Screen()));
		}
		using (var again = new Game(dir))
		{
			again.Run("frames 150");
			Assert.Equal(score, (int)again.SaveData().GetScore());
		}
	}

	[Fact]
	public void FeintsAndPetsThatAreDownGiveNothing()
	{
		using var game = new Game();
		Prepare(game, 0, true);
		Enter(game);
		var last = new Dictionary<object, string>();
		var tapped = new HashSet<string>();
		bool feint = false;
		// Runs until a feint has been tapped and taps cover three states; a feint is a pet that
		// was AppearWait last frame and is Back now, which is why last keeps each pet's previous
		// state.
		for (int f = 0; f < 3000 && !(feint && tapped.Count == 3); f++) {
			game.Run("frames 1");
			object[] pets = Pets(game);
			foreach (object pet in pets) {
				string state = State(pet);
				bool isFeint = state == "Back" && last.GetValueOrDefault(pet) == "AppearWait";
				last[pet] = state;
				// Only while no other pet is up, so a point could come from this pet alone.
				if (pets.Any(Rising) || !(isFeint || !tapped.Contains(state)))
					continue;
				// Only a feint or a state not yet tapped gets tapped, at most one pet per frame,
				// and none of these taps may add a note.
				Assert.Equal(0, Tap(game, pet));
				tapped.Add(state);
				feint |= isFeint;
				break;
			}
		}
		Assert.True(feint, "no feint was tapped");
		Assert.Equal(new HashSet<string> { "Hide", "AppearWait", "Back" }, tapped);
	}

	[Fact]
	public void SystemButtonOpensSettingsAndCameraButtonTweetsAsInTheRoom()
	{
		using var game = new Game();
		Prepare(game, 0, true);
		Enter(game);
		// 376,24 is the camera button: one frame later its texture is gone, and 45 frames later
		// the login line with the message has appeared and the button is drawn again.
		string tweet = game.Run("frames 30\ntap 376 24\nframes 1");
		Assert.DoesNotContain("btn_cam_off", game.Screen());
		// The dialog opens a second after the press (Twitter.cs RequestAddTweetScreenShot).
		tweet += game.Run("frames 45");
		Assert.Contains("[twitter] login: I'm playing with my little pet!", tweet);
		Assert.Contains("btn_cam_off", game.Screen());
		Assert.Contains("[scene] setting", game.Run(Settings));
	}

	[Fact]
	public void LeavingAndComingBackTheSavedRoomIsTheLastOneThatIsNotWhackAMole()
	{
		string dir = Game.NewSaveDir();
		using (var game = new Game(dir))
		{
			Prepare(game, 0, true);
			// Inside the run the back button returns to moguraGame, yet the restart opens
			// room_salon, the last room saved that is not whack-a-mole.
			Invoke(game, "SetActiveRoomId", game.EnumValue("ItemDef+ERoomId", "ROOM_SALON"));
			Assert.Contains("[scene] room_salon", game.Run(Play));
			Assert.Contains("[scene] moguraGame", game.Run(Settings + "\n" + UseInItemWindow));
			// Within the run the active room is whack-a-mole: the settings' back button returns there.
			Assert.Contains("[scene] moguraGame", game.Run(Settings + "\ntap 36 24\nframes 90"));
		}
		using (var again = new Game(dir))
		{
			again.Run("frames 150");
			Assert.Contains("[scene] room_salon", again.Run(Play));
		}
	}

	[Fact]
	public void ShownFriendsPetTakesItsFriendsColoursAndFillersKeepTheDefault()
	{
		string dir = Game.NewSaveDir();
		using (var first = new Game(dir))
		{
			Prepare(first, 0, true);
			Type color = first.Type("UnityEngine.Color");
			// SetUserFriendCodeData is called while the colour is red; that code is stored as
			// friend 0 and shown, then the colour is set back to white. The friend's pet must stay
			// red (green below 0.1) while the filler, mem_id_ -1, has green 1.
			Invoke(first, "SetHuniBaseColorRGB", Activator.CreateInstance(color, 1f, 0f, 0f, 1f));
			first.Call("Common.GlobalWork", "SetUserFriendCodeData");
			first.SaveData().SetFriendCode(0, (string)first.Call("Common.GlobalWork", "GetUserFriendCode"));
			first.SaveData().DisplayFriend(0);
			Invoke(first, "SetHuniBaseColorRGB", Activator.CreateInstance(color, 1f, 1f, 1f, 1f));
		}
		using var game = new Game(dir);
		game.Run("frames 150");
		Enter(game);
		// origin_ false marks the pets other than the player's own; there must be exactly two.
		object[] others = Pets(game).Where(p => !(bool)Game.Field(p, "origin_")).ToArray();
		Assert.Equal(2, others.Length);
		dynamic friend = others.Single(p => (int)Game.Field(p, "mem_id_") == 0);
		dynamic filler = others.Single(p => (int)Game.Field(p, "mem_id_") == -1);
		Assert.True(friend.HuniColorBaseRGB.g < 0.1f);
		Assert.Equal(1f, (float)filler.HuniColorBaseRGB.g);
	}

	[Fact]
	public void AFriendShownOnlyInTheSecondSlotLeavesNoSlotEmptyAndNoPetUnheld()
	{
		string dir = Game.NewSaveDir();
		using (var first = new Game(dir))
		{
			Prepare(first, 0, true);
			first.Call("Common.GlobalWork", "SetUserFriendCodeData");
			string code = (string)first.Call("Common.GlobalWork", "GetUserFriendCode");
			first.SaveData().SetFriendCode(0, code);
			first.SaveData().SetFriendCode(1, code);
			// both shown, then the first hidden: its display slot is empty, the second holds friend 1
			first.SaveData().DisplayFriend(0);
			first.SaveData().DisplayFriend(1);
			// NotDisplayFriend(0) leaves the first display slot empty with friend 1 in the second;
			// the director's huni_friend_ array must still hold no null and contain every
			// non-origin pet.
			first.SaveData().NotDisplayFriend(0);
		}
		using var game = new Game(dir);
		game.Run("frames 150");
		Enter(game);
		object director = ((Array)game.Type("UnityEngine.Object").GetMethod("FindObjectsOfType", new[] { typeof(Type) })
			.Invoke(null, new object[] { game.Type("moguraGame_director") })).GetValue(0);
		object[] slots = ((Array)Game.Field(director, "huni_friend_")).Cast<object>().ToArray();
		Assert.All(slots, Assert.NotNull);
		Assert.All(Pets(game).Where(p => !(bool)Game.Field(p, "origin_")), p => Assert.Contains(p, slots));
	}
}

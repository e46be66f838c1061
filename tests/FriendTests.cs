/*
 * Tests the friend codes end to end, feeding tap, type and dialog scripts to Game and checking the
 * printed screen, the output log and the save data. Codes are built here by Code, so a malformed
 * one can be made field by field. A Game reopened on the same save dir stands for a restart, and a
 * second Game for another phone.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

// Issue 10: the friend jobs, run from the title through the host example.
public class FriendTests
{
	/// <summary>
	/// Title, room, settings, then the friend list, with frames after each tap for the scene to
	/// change.
	/// </summary>
	const string ToFriends = "frames 150\ntap 240 168\nframes 150\ntap 444 24\nframes 90\ntap 140 88\nframes 90";
	const string OpenInvite = "tap 40 296\nframes 30";
	const string Copy = "tap 360 114\nframes 30";
	const string Invite = "tap 360 162\nframes 30";
	const string Back = "tap 36 24\nframes 90";

	// Input box, keyboard, the confirm dialog answered, then (when asked) the invite button.
	static string Enter(string code, string answer = "yes") =>
		$"tap 176 162\nframes 10\ntype {code}\ndone\nframes 5\ndialog {answer}\nframes 10";

	/// <summary>
	/// Rows are 44 px apart from y 125, so Row(2) taps y 125 + 88 = 213; an x of 336 opens the
	/// goodbye dialog instead of toggling the row.
	/// </summary>
	static string Row(int row, int x = 200) => $"tap {x} {125 + 44 * row}\nframes 10";

	// A friend code as players exchange it: the 36 bytes of version 1, Base64 without padding.
	static string Code(string name, short scale = 3, int baseColor = 0xFFFFFF, int refColor = 0xFFFFFF, int ambiColor = 0xFFFFFF, short version = 1)
	{
		// Bytes 0–1 hold the version, 2–21 the name in UTF-16 (ten characters fit, zeros after),
		// and 22–23 the size. baseColor, refColor and ambiColor follow as 4-byte ints at 24, 28
		// and 32, in BitConverter's byte order.
		byte[] b = new byte[36];
		BitConverter.GetBytes(version).CopyTo(b, 0);
		Encoding.Unicode.GetBytes(name).CopyTo(b, 2);
		BitConverter.GetBytes(scale).CopyTo(b, 22);
		BitConverter.GetBytes(baseColor).CopyTo(b, 24);
		BitConverter.GetBytes(refColor).CopyTo(b, 28);
		BitConverter.GetBytes(ambiColor).CopyTo(b, 32);
		// 36 bytes is a multiple of 3, so Base64 yields 48 characters with no padding; the
		// 40-character cut below therefore decodes to only 30 bytes.
		return Convert.ToBase64String(b).TrimEnd('=');
	}

	/// <summary>
	/// Turns channels from 0–1 back to 0–255: 0xCC3366 gives r = 0.8, then 204.
	/// </summary>
	static (int, int, int) Rgb(dynamic c) => ((int)Math.Round((float)c.r * 255), (int)Math.Round((float)c.g * 255), (int)Math.Round((float)c.b * 255));

	/// <summary>
	/// Only text lines whose quoted content is exactly the text count, so the dialog line "Say
	/// goodbye to Pip?" is not counted as Pip.
	/// </summary>
	static int Count(string screen, string text) => screen.Split('\n').Count(l => l.StartsWith("text") && l.Contains("\"" + text + "\""));

	[Fact]
	public void InviteWindowShowsMyCodeAndCopyPutsItOnTheClipboard()
	{
		using var game = new Game();
		game.Run(ToFriends + "\n" + OpenInvite);
		string code = Code("Mochi");   // the new pet: default name, size 3, white
		Assert.Contains($"text    \"{code}\" at 60,92", game.Screen());
		Assert.Contains("[android] CopyClipboard: " + code, game.Run(Copy));
	}

	[Fact]
	public void CodeCopiedOnOnePhoneIsConfirmedInvitedAndKeptOnAnother()
	{
		string code;
		using (var a = new Game())
		{
			string output = a.Run(ToFriends + "\n" + OpenInvite + "\n" + Copy);
			// Substring(25) drops the 25-character prefix "[android] CopyClipboard: ", leaving the
			// code.
			code = output.Split('\n').First(l => l.StartsWith("[android] CopyClipboard: ")).Substring(25);
		}
		// b and again share this dir, so again sees what b saved.
		string saveB = Game.NewSaveDir();
		using (var b = new Game(saveB))
		{
			b.Run(ToFriends + "\n" + OpenInvite + "\ntap 176 162\nframes 10\ntype " + code + "\ndone\nframes 5");
			Assert.Contains($"dialog: \"Add this friend code?\" \"{code}\"", b.Screen());
			b.Run("dialog yes\nframes 10\n" + Invite);
			Assert.Equal(1, Count(b.Screen(), "Mochi"));
		}
		using (var again = new Game(saveB))
		{
			again.Run(ToFriends);
			Assert.Equal(1, Count(again.Screen(), "Mochi"));
		}
	}

	[Fact]
	public void DeclinedOrStaleCodeIsNotInvited()
	{
		using var game = new Game();
		// Answered no, the entry is dropped and Invite shows the invalid message. After a yes and
		// an invite, inviting again from a reopened window is refused too, so Pip is listed once.
		game.Run(ToFriends + "\n" + OpenInvite + "\n" + Enter(Code("Pip"), "no") + "\n" + Invite);
		Assert.Contains("\"That code is not valid.\"", game.Screen());
		game.Run(Enter(Code("Pip")) + "\n" + Invite + "\n" + OpenInvite + "\n" + Invite);
		Assert.Contains("\"That code is not valid.\"", game.Screen());
		game.Run(Back);
		Assert.Equal(1, Count(game.Screen(), "Pip"));
	}

	[Fact]
	public void InvalidCodesAreRefusedWithTheirMessage()
	{
		using var game = new Game();
		game.Run(ToFriends + "\n" + OpenInvite);
		foreach (string bad in new[] {
			Code("Pip").Substring(0, 40),      // too short
			"not*base64!",                     // not Base64
			Code("Pip", scale: 7),             // size out of range
			Code("Abcdefghi"),                 // name longer than 8
			Code("Pip", version: 2) })         // unknown version
		{
			// Each bad code goes through the same entry and confirm steps, and then Invite must
			// show the message instead of adding a friend.
			game.Run(Enter(bad) + "\n" + Invite);
			Assert.Contains("text    \"That code is not valid.\" at 60,140", game.Screen());
		}
		game.Run(Back);
		Assert.Equal(0, Count(game.Screen(), "Pip"));
		Assert.Equal(0, Count(game.Screen(), "Abcdefghi"));
	}

	[Fact]
	public void NameLengthLimitFollowsTheLanguage()
	{
		// Seven characters pass in English but not in Japanese, where six do, so the name limit
		// follows the language set at start.
		string seven = Code("Abcdefg");
		using (var english = new Game())
		{
			english.Run("frames 30");
			Assert.True((bool)english.Call("Common.GlobalWork", "IsValidFriendCode", seven));
		}
		using (var japanese = new Game(null, "Japanese"))
		{
			japanese.Run("frames 30");
			Assert.False((bool)japanese.Call("Common.GlobalWork", "IsValidFriendCode", seven));
			Assert.True((bool)japanese.Call("Common.GlobalWork", "IsValidFriendCode", Code("Abcdef")));
		}
	}

	[Fact]
	public void TenFriendsFillTheListAndAtMostTwoAreShown()
	{
		using var game = new Game();
		var script = new StringBuilder(ToFriends);
		// Ten invites, F0 to F9, fill the list; three row taps follow, but only two rows end up
		// shown.
		for (int i = 0; i < 10; i++)
			script.Append('\n').Append(OpenInvite).Append('\n').Append(Enter(Code("F" + i))).Append('\n').Append(Invite);
		script.Append('\n').Append(Row(0)).Append('\n').Append(Row(1)).Append('\n').Append(Row(2));
		game.Run(script.ToString());
		string list = game.Screen();
		Assert.Equal(2, list.Split('\n').Count(l => l.Contains("\"friend_check_on\"")));
		Assert.Contains("texture \"friend_check_off\" at 104,197", list);
		short[] shown = (short[])game.SaveData().GetDisplayFriendAll();
		Assert.Equal(new short[] { 9, 8 }, shown);

		// With a full list, the input tap shows the message, and a second tap opens no keyboard.
		game.Run(OpenInvite + "\ntap 176 162\nframes 10");
		Assert.Contains("text    \"Your friend list is full.\" at 60,140", game.Screen());
		Assert.DoesNotContain("[keyboard] open", game.Run("tap 176 162\nframes 10"));
	}

	[Fact]
	public void RemoveAsksFirstAndNoKeepsTheFriend()
	{
		string save = Game.NewSaveDir();
		using (var game = new Game(save))
		{
			game.Run(ToFriends + "\n" + OpenInvite + "\n" + Enter(Code("Pip")) + "\n" + Invite + "\n" + Row(0, 336) + "\nframes 20");
			Assert.Contains("\"Say goodbye to Pip?\"", game.Screen());
			Assert.Equal(1, Count(game.Screen(), "Pip"));   // the pressed row, drawn in front
			// The answer at x 320 keeps the friend; the one at x 160, below, removes it.
			game.Run("tap 320 236\nframes 30");
			Assert.Equal(1, Count(game.Screen(), "Pip"));
			game.Run(Row(0, 336) + "\nframes 20\ntap 160 236\nframes 30");
			Assert.Equal(0, Count(game.Screen(), "Pip"));
		}
		using (var again = new Game(save))
		{
			again.Run(ToFriends);
			Assert.Equal(0, Count(again.Screen(), "Pip"));
		}
	}

	[Fact]
	public void FriendWindowSceneListsTheFriends()
	{
		using var game = new Game();
		game.Run(ToFriends + "\n" + OpenInvite + "\n" + Enter(Code("Pip")) + "\n" + Invite + "\n" + Back);
		// The scene is changed by reflection rather than by taps to reach friendWindow directly;
		// Back from it leads to settings.
		game.Type("SystemManager").GetMethod("ChangeScene", new[] { typeof(string) }).Invoke(null, new object[] { "friendWindow" });
		Assert.Contains("[scene] friendWindow", game.Run("frames 90"));
		Assert.Equal(1, Count(game.Screen(), "Pip"));
		Assert.Contains("[scene] setting", game.Run(Back));
	}

	[Fact]
	public void ShownFriendsPetComesToTheRoomWithItsLookAndNameAndBackLeadsToSettings()
	{
		using var game = new Game();
		// Pip with size 5 and its own colours; Row(0) marks it shown, so its pet joins the room.
		game.Run(ToFriends + "\n" + OpenInvite + "\n" + Enter(Code("Pip", 5, 0xCC3366, 0x201008, 0x331A00)) + "\n" + Invite + "\n" + Row(0));
		Assert.Contains("[scene] setting", game.Run("key back\nframes 90"));
		Assert.Contains("[scene] mainGame", game.Run(Back + "\nframes 60"));
		Assert.Equal(1, Count(game.Screen(), "Pip"));
		Assert.Equal(1, Count(game.Screen(), "Mochi"));

		Type t = game.Type("huni_script");
		var pets = (Array)game.Type("UnityEngine.Object").GetMethod("FindObjectsOfType", new[] { typeof(Type) }).Invoke(null, new object[] { t });
		// The pet whose Origin is false is the visiting friend; Single fails unless there is
		// exactly one.
		dynamic friend = pets.Cast<object>().Single(p => !(bool)((dynamic)p).Origin);
		// scale_level_ is private on the base type, so it is read through huni_script_base.
		Assert.Equal(5, (int)game.Type("huni_script_base").GetField("scale_level_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(friend));
		Assert.Equal((204, 51, 102), Rgb(friend.HuniColorBaseRGB));
		Assert.Equal((51, 26, 0), Rgb(friend.HuniColorAmbiRGB));
	}
}

using System;
using System.IO;
using System.Reflection;
using Xunit;

// The room (mainGame): touching the pet, points, walking, info panel, sleep, name label, camera,
// tweet, settings and back; the pet's camera search and snacks, slow frames among them.
public class RoomTests
{
	// From the title into the room, the HUD ready and the sleeping pet landed.
	static Game Room(string saveDir = null)
	{
		var game = new Game(saveDir);
		game.Run("frames 150\ntap 240 168\nframes 150");
		return game;
	}

	static object Find(Game game, string type)
	{
		MethodInfo find = game.Type("UnityEngine.Object").GetMethod("FindObjectOfType", new[] { typeof(Type) });
		return find.Invoke(null, new object[] { game.Type(type) });
	}

	static dynamic Pet(Game game) => Find(game, "huni_script");
	static string Mood(Game game) => Game.Field(Pet(game), "emotion_").ToString();
	static string State(Game game) => Game.Field(Pet(game), "state_").ToString();
	static float Timer(Game game, string name) => Convert.ToSingle(Game.Field(Game.Field(Pet(game), name), "val_"));
	static dynamic Camera(Game game) => game.Type("UnityEngine.Camera").GetProperty("main").GetValue(null);
	static int Score(Game game) => game.SaveData().GetScore();

	// The screen point (tap coordinates, origin top left) of the pet's top, the part a finger
	// catches from any side, plus an offset.
	static string At(Game game, float dx = 0, float dy = 0, float up = 9f)
	{
		dynamic p = Top(game, up);
		return (int)Math.Round((float)p.x + dx) + " " + (int)Math.Round(320 - (float)p.y + dy);
	}

	static dynamic Top(Game game, float up = 9f)
	{
		dynamic pos = Pet(game).transform.position;
		return Camera(game).WorldToScreenPoint((dynamic)Activator.CreateInstance(game.Type("UnityEngine.Vector3"), (float)pos.x, (float)pos.y + up, (float)pos.z));
	}

	static object V2(Game game, float x, float y) => Activator.CreateInstance(game.Type("UnityEngine.Vector2"), x, y);

	// Strokes the pet: one touch moving back and forth across it (the host's drag is one line).
	static void Pat(Game game, int strokes)
	{
		dynamic p = Top(game);
		float x = (float)p.x, y = 320 - (float)p.y;
		game.Call("UnityEngine.EngineHost", "TouchDown", V2(game, x - 10, y));
		game.Run("frames 1");
		for (int i = 0; i < strokes; i++) {
			game.Call("UnityEngine.EngineHost", "TouchMove", V2(game, x + 10, y));
			game.Run("frames 2");
			game.Call("UnityEngine.EngineHost", "TouchMove", V2(game, x - 10, y));
			game.Run("frames 2");
		}
		game.Call("UnityEngine.EngineHost", "TouchUp");
		game.Run("frames 1");
	}

	// Wakes the pet with a tap (it starts asleep long enough to wake calm) and waits until it is
	// pleased and settled.
	static void Wake(Game game)
	{
		game.Run("tap " + At(game) + "\nframes 300");
		Assert.Equal("Plesure", Mood(game));
	}

	// From the title into the room with a banana in use, then the given frames.
	static Game RoomWithSnack(int frames = 160)
	{
		var game = new Game();
		game.Run("frames 150");
		dynamic banana = game.EnumValue("ItemDef+EId", "SNACK_BANANA");
		game.SaveData().ShopItemBuy(banana);
		dynamic shop = game.EnumValue("ItemDef+ERoomId", "ROOM_SHOP");
		game.SaveData().ItemBoxItemUse(shop, banana);
		game.Run("tap 240 168\nframes " + frames);
		return game;
	}

	// One frame ten times as long as the others: a third of a second, the longest the engine allows.
	static void SlowFrame(Game game)
	{
		PropertyInfo scale = game.Type("UnityEngine.Time").GetProperty("timeScale");
		scale.SetValue(null, 10f);
		game.Run("frames 1");
		scale.SetValue(null, 1f);
	}

	[Fact]
	public void TapWakesThePetAndAFlickEarnsANoteShownInTheHud()
	{
		using var game = Room();
		Assert.Equal("Sleep", Mood(game));
		game.Run("tap " + At(game) + "\nframes 2");
		Assert.Equal("Normal", Mood(game));
		game.Run("frames 300");
		int before = Score(game);
		game.Run("drag " + At(game, 30, 0, 0) + " " + At(game, 80, 0, 0) + " 3\nframes 30");
		Assert.Equal(before + 1, Score(game));
		Assert.Contains("texture \"num_" + (before + 1) % 10 + "\" at 286,8", game.Screen());
	}

	[Fact]
	public void PatAndPushGiveTheirPointsAndAPulledPetTurnsAngryAndEarnsNothing()
	{
		using var game = Room();
		Wake(game);
		// seven pats of 60 in one touch: six Happy reactions, then the Plesure2 dance (5 notes)
		int s = Score(game);
		Pat(game, 12);
		game.Run("frames 3");
		Assert.Equal(s + 5, Score(game));
		// a short push: crushed and let go early, Plesure (1 note)
		game.Run("frames 150");
		s = Score(game);
		game.Run("hold " + At(game) + " 25\nframes 2");
		Assert.Equal(s + 1, Score(game));
		// held up by a part for more than 5 s: angry when let go, and a flick then earns nothing
		game.Run("frames 150");
		dynamic p = Top(game);
		game.Call("UnityEngine.EngineHost", "TouchDown", V2(game, (float)p.x, 320 - (float)p.y));
		game.Run("frames 1");
		game.Call("UnityEngine.EngineHost", "TouchMove", V2(game, (float)p.x, 240 - (float)p.y));
		game.Run("frames 180");
		Assert.Equal("Plesure", Mood(game));
		game.Call("UnityEngine.EngineHost", "TouchUp");
		game.Run("frames 10");
		Assert.Equal("Angry", Mood(game));
		Assert.Contains("Mochi is angry", game.Screen());
		game.Run("frames 60");
		s = Score(game);
		game.Run("drag " + At(game, 30, 0, 0) + " " + At(game, 80, 0, 0) + " 3\nframes 30");
		Assert.Equal(s, Score(game));
	}

	[Fact]
	public void TheScoreStopsAt9999()
	{
		using var game = Room();
		game.SaveData().SetScore(9998);
		Wake(game);
		Pat(game, 12);
		game.Run("frames 3");
		Assert.Equal(9999, Score(game));
	}

	[Fact]
	public void HoldingTheFloorWalksThePetThereUnderTheMarker()
	{
		using var game = Room();
		Wake(game);
		dynamic pet = Pet(game);
		float z = pet.transform.position.z;
		game.Run("hold 240 250 20");
		dynamic marker = Find(game, "arrow_move_tgt");
		Assert.True(marker.GetComponentInChildren(game.Type("UnityEngine.Renderer")).enabled);
		dynamic p = Camera(game).WorldToScreenPoint(marker.transform.position);
		Assert.InRange((float)p.x, 230f, 250f);
		Assert.InRange(320 - (float)p.y, 240f, 260f);
		Assert.True(pet.transform.position.z < z - 3);
		game.Run("frames 2");
		Assert.False(marker.GetComponentInChildren(game.Type("UnityEngine.Renderer")).enabled);
	}

	[Fact]
	public void TheInfoPanelGreetsThenGivesATipEvery30SecondsWithThePetsName()
	{
		using var game = new Game();
		game.Run("frames 150\ntap 240 168\nframes 150");
		Assert.Contains("\"Mochi was waiting for you!\"", game.Screen());
		game.Run("frames 210");
		Assert.DoesNotContain("info_panel", game.Screen());
		game.Run("frames 700");
		string tip = game.Screen();
		Assert.Contains("info_panel", tip);
		Assert.Contains("Mochi", tip.Substring(tip.IndexOf("info_panel")));
		Assert.DoesNotContain("%N", tip);
	}

	[Fact]
	public void ThePetSleepsWhenItsAwakeTimeRunsOutAndWokenEarlyIsAngry()
	{
		using var game = Room();
		Wake(game);
		Assert.InRange(Timer(game, "active_timer_"), 165f, 171f);
		// left alone it turns sad after 30 s, and sad for 30 s it gives up its awake time
		for (int i = 0; i < 200 && Mood(game) != "Sleep"; i++)
			game.Run("frames 30");
		Assert.Equal("Sleep", Mood(game));
		Assert.Equal(0f, Timer(game, "active_timer_"));
		Assert.Contains("info_panel", game.Screen());
		// asleep less than 60 s: the first tap only grumbles, the second wakes it angry with 40 s
		game.Run("frames 90\ntap " + At(game) + "\nframes 5");
		Assert.Equal("Sleep", Mood(game));
		game.Run("tap " + At(game) + "\nframes 5");
		Assert.Equal("Angry", Mood(game));
		Assert.InRange(Timer(game, "active_timer_"), 39f, 40f);
	}

	[Fact]
	public void TheNameLabelHidesWhileThePetIsTouchedAndComesBack()
	{
		using var game = Room();
		Assert.Contains("\"Mochi\" at", game.Screen());
		game.Run("tap " + At(game) + "\nframes 30");
		Assert.DoesNotContain("\"Mochi\" at", game.Screen());
		game.Run("frames 180");
		Assert.Contains("\"Mochi\" at", game.Screen());
	}

	[Fact]
	public void CameraButtonsAndASideEdgeHoldTurnAndZoomTheCamera()
	{
		using var game = Room();
		dynamic cam = Camera(game);
		float y = cam.transform.position.y, z = cam.transform.position.z;
		game.Run("tap 28 244\nframes 60");
		Assert.True((float)cam.transform.position.y > y + 5);
		Assert.Contains("cam_roll_down", game.Screen());
		game.Run("tap 28 244\nframes 90\ntap 28 292\nframes 60");
		Assert.True((float)cam.transform.position.z > z + 5);
		Assert.Contains("cam_zoom_out", game.Screen());
		float yaw = cam.transform.rotation.eulerAngles.y;
		game.Run("hold 10 90 20");
		Assert.NotEqual(yaw, (float)cam.transform.rotation.eulerAngles.y);
	}

	[Fact]
	public void TheCameraButtonTakesAScreenshotAndAsksTwitterToSignIn()
	{
		using var game = Room();
		string output = game.Run("tap 376 24\nframes 60");
		Assert.Contains("[twitter] login: I'm playing with my little pet!", output);
		Assert.True(File.Exists(Path.Combine(game.SaveDir, "ScreenShot.png")));
		Assert.Contains("texture \"num_0\"", game.Screen());
	}

	[Fact]
	public void SystemButtonOpensSettingsBackKeyGoesToTheTitleAndTheRoomKeepsTheMood()
	{
		using var game = Room();
		Wake(game);
		Assert.Contains("[scene] setting", game.Run("tap 444 24\nframes 60"));
		Assert.Contains("[scene] mainGame", game.Run("key back\nframes 150"));
		Assert.Equal("Plesure", Mood(game));
		Assert.Contains("[scene] title", game.Run("key back\nframes 150"));
		game.Run("tap 240 168\nframes 150");
		Assert.Equal("Plesure", Mood(game));
		Assert.NotEqual(0f, Timer(game, "active_timer_"));
	}

	[Fact]
	public void ASlowFrameWhileThePetTurnsStillEndsTheTurn()
	{
		// turned away from the camera, the woken pet turns to look for it and, not finding it, sleeps
		using (var game = Room()) {
			game.Run("hold 10 90 20\nframes 10");
			game.Run("tap " + At(game) + "\nframes 54");
			Assert.Equal("RotToTgt", State(game));
			SlowFrame(game);
			game.Run("frames 150");
			Assert.Equal("Sleep", Mood(game));
		}
		// pushed off its snack, the pet turns back to it and eats it
		using (var game = RoomWithSnack()) {
			game.Run("drag " + At(game) + " " + At(game, 60) + " 10\nframes 8");
			Assert.Equal("RotToTgtNormal", State(game));
			SlowFrame(game);
			game.Run("frames 300");
			Assert.Null(Find(game, "huni_oyatsu"));
		}
	}

	[Fact]
	public void ASnackThatStartsWhileAResourceIsLoadingIsEatenAndGone()
	{
		using var game = RoomWithSnack(0);
		for (int i = 0; i < 300 && Find(game, "huni_oyatsu") == null; i++)
			game.Run("frames 1");
		// the snack is placed; a resource request is still pending when it starts next frame
		dynamic io = game.Call("SystemManager", "GetIO");
		dynamic local = game.EnumValue("EResourceDataType", "LOCAL");
		io.RequestLoad(0xFFFFu, "Model/huni/huni", local);
		string output = game.Run("frames 600");
		Assert.Null(Find(game, "huni_oyatsu"));
		Assert.DoesNotContain("[exception]", output);
	}
}

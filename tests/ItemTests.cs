/*
 * Covers the shop, the item window, rooms, toys and snacks. Start opens a Game at the title and
 * writes the score and purchases straight into the save data by reflection, so each test begins
 * from a chosen state without buying through the UI. Taps then drive the windows, and the checks
 * read the screen, the save data and spawned objects found by name. Item and room ids come from
 * EnumValue because those enums live in the run's own load context.
 */
using System;
using System.IO;
using Xunit;

// Issue 9: the shop, the item window, rooms, toys and snacks (ItemDef and its callers).
public class ItemTests
{
	const string ToRoom = "frames 150\ntap 240 168\nframes 150";
	const string ToSettings = "tap 444 24\nframes 60";
	const string ToShop = ToSettings + "\ntap 140 148\nframes 90";
	const string ToItems = ToSettings + "\ntap 340 88\nframes 90";
	/// <summary>
	/// The pop-up's Use or Buy button, with enough frames after it for a scene change.
	/// </summary>
	const string UseOrBuy = "frames 30\ntap 240 244\nframes 150";
	const string RoomsTab = "tap 332 88\nframes 30";

	static dynamic Id(Game g, string name) => g.EnumValue("ItemDef+EId", name);
	static dynamic Room(Game g, string name) => g.EnumValue("ItemDef+ERoomId", name);
	/// <summary>
	/// GameObject.Find by name inside the run, null when nothing matches; spawned toys and snacks
	/// carry the "(Clone)" suffix.
	/// </summary>
	static dynamic Find(Game g, string name) => g.Call("UnityEngine.GameObject", "Find", name);

	// A new game at the title, with the given items bought and points.
	static Game Start(int score, params string[] bought)
	{
		var g = new Game();
		// Written after the title frames and before the room is entered, so the room loads with
		// this score and these items.
		g.Run("frames 150");
		g.SaveData().SetScore(score);
		foreach (string b in bought)
			g.SaveData().ShopItemBuy(Id(g, b));
		return g;
	}

	[Fact]
	public void ShopListsTabsScrollsAndBuysWhatThePointsAllow()
	{
		using var g = Start(120);
		g.Run(ToRoom + "\n" + ToShop);
		string toys = g.Screen();
		Assert.Contains("\"Red Block\"", toys);
		Assert.Contains("\"100\"", toys);
		// the down arrow moves the list one row up
		g.Run("tap 404 254\nframes 30");
		// One step down puts Blue Block on row y 105, where Red Block stood; the up arrow at y 124
		// brings Red Block back.
		Assert.Contains("\"Blue Block\" at 142,105", g.Screen());
		g.Run("tap 404 124\nframes 30");
		Assert.Contains("\"Red Block\" at 142,105", g.Screen());
		// the green block (150) is dearer than the 120 points: greyed, a tap opens nothing
		g.Run("tap 200 257\nframes 30");
		Assert.DoesNotContain("\"Buy\"", g.Screen());
		// back during the Buy press closes the pop-up without buying; its button works again
		g.Run("tap 200 125\nframes 30\ntap 240 244\nframes 1\ntap 36 24\nframes 30");
		Assert.Equal(120, (int)g.SaveData().GetScore());
		// the red block (100) is bought: price paid, sold out, saved as bought
		g.Run("tap 200 125\nframes 30");
		Assert.Contains("\"Buy\"", g.Screen());
		g.Run("tap 240 244\nframes 30");
		Assert.Contains("\"Sold Out\"", g.Screen());
		// 120 − 100 = 20 points left.
		Assert.Equal(20, (int)g.SaveData().GetScore());
		Assert.True((bool)g.SaveData().IsShopItemBuy(Id(g, "TOY_BLOCK_A")));
		// the other tabs list the rooms and the albums
		g.Run("tap 36 24\nframes 30\n" + RoomsTab);
		Assert.Contains("\"Salon\"", g.Screen());
		g.Run("tap 236 88\nframes 30");
		Assert.Contains("\"Album 1\"", g.Screen());
		Assert.Contains("[scene] setting", g.Run("tap 36 24\nframes 60"));
	}

	[Fact]
	public void ItemWindowUsesARoomAndPlacesAToyThere()
	{
		using var g = Start(0, "ROOM_SALON", "TOY_BLOCK_A");
		g.Run(ToRoom + "\n" + ToItems + "\n" + RoomsTab);
		Assert.Contains("\"Salon\"", g.Screen());
		Assert.DoesNotContain("\"Gym\"", g.Screen());	// not bought
		Assert.Contains("[scene] room_salon", g.Run("tap 200 125\n" + UseOrBuy));
		// Using a room also saves it as the active one.
		Assert.Equal(Room(g, "ROOM_SALON"), (object)g.SaveData().GetActiveRoomId());
		Assert.Null(Find(g, "toy_00_block_a(Clone)"));
		// 140,88 is the toys tab, and the toy on row 125 is used.
		g.Run(ToItems + "\ntap 140 88\nframes 30\ntap 200 125\n" + UseOrBuy);
		Assert.NotNull(Find(g, "toy_00_block_a(Clone)"));
		Assert.True((bool)g.SaveData().IsItemBoxItemUse(Room(g, "ROOM_SALON"), Id(g, "TOY_BLOCK_A")));
		// the broom puts it away
		g.Run(ToSettings + "\ntap 340 148\nframes 150");
		Assert.Null(Find(g, "toy_00_block_a(Clone)"));
	}

	[Fact]
	public void WhackAMoleRoomStartsTheGameAndItsItemWindowStillOffersRooms()
	{
		using var g = Start(0, "ROOM_SALON", "ROOM_WHACK_A_MOLE", "TOY_BLOCK_A");
		g.Run(ToRoom + "\n" + ToItems + "\n" + RoomsTab);
		// Rows are 44 apart, so 125 is the first row and 169 the second, here the whack-a-mole
		// room.
		Assert.Contains("[scene] moguraGame", g.Run("tap 200 169\n" + UseOrBuy));
		// toys cannot be used in that room; another room can
		g.Run(ToItems + "\ntap 140 88\nframes 30\ntap 200 125\nframes 30");
		Assert.DoesNotContain("\"Use\"", g.Screen());
		Assert.Contains("[scene] room_salon", g.Run(RoomsTab + "\ntap 200 125\n" + UseOrBuy));
	}

	[Fact]
	public void ToyLimitGreysFurtherToysButNotRooms()
	{
		using var g = Start(0, "ROOM_SALON", "TOY_BLOCK_A", "TOY_BLOCK_B", "TOY_BLOCK_C", "TOY_BLOCK_D", "TOY_BLOCK_E", "TOY_BLOCK_F");
		// Five toys are put in use directly in the save; the two scroll-downs below bring the
		// sixth, F, to the row at 257.
		foreach (string b in new[] { "TOY_BLOCK_A", "TOY_BLOCK_B", "TOY_BLOCK_C", "TOY_BLOCK_D", "TOY_BLOCK_E" })
			g.SaveData().ItemBoxItemUse(Room(g, "ROOM_SHOP"), Id(g, b));
		g.Run(ToRoom + "\n" + ToItems + "\ntap 140 88\nframes 30\ntap 404 254\nframes 30\ntap 404 254\nframes 30");
		g.Run("tap 200 257\nframes 30");	// the star block, sixth toy
		Assert.DoesNotContain("\"Use\"", g.Screen());
		// Refused by the limit, not just greyed: the save does not mark it in use.
		Assert.False((bool)g.SaveData().IsItemBoxItemUse(Room(g, "ROOM_SHOP"), Id(g, "TOY_BLOCK_F")));
		Assert.Contains("[scene] room_salon", g.Run(RoomsTab + "\ntap 200 125\n" + UseOrBuy));
	}

	[Fact]
	public void CentreToysAreSpacedByHowManyAreInUse()
	{
		using var g = Start(0);
		foreach (string b in new[] { "TOY_BLOCK_A", "TOY_BLOCK_B", "TOY_BLOCK_C" })
			g.SaveData().ItemBoxItemUse(Room(g, "ROOM_SHOP"), Id(g, b));
		// Toys stored under ROOM_SHOP appear in the room entered from the title, with no room
		// bought.
		g.Run("tap 240 168\nframes 120");
		// Centred on 0 and 20 apart: three toys give −20, 0 and 20, and two, in the next test,
		// give −10 and 10.
		Assert.Equal(-20f, (float)Find(g, "toy_00_block_a(Clone)").transform.position.x, 1);
		Assert.Equal(0f, (float)Find(g, "toy_01_block_b(Clone)").transform.position.x, 1);
		Assert.Equal(20f, (float)Find(g, "toy_02_block_c(Clone)").transform.position.x, 1);
	}

	[Fact]
	public void StarAndHeartBlocksUsedFromTheItemWindowStandInTheRoom()
	{
		// F and G are the only toys bought, so they sit on the first two toy rows, 125 and 169.
		using var g = Start(0, "TOY_BLOCK_F", "TOY_BLOCK_G");
		g.Run(ToRoom + "\n" + ToItems + "\ntap 140 88\nframes 30\ntap 200 125\n" + UseOrBuy);
		Assert.NotNull(Find(g, "toy_09_block_f(Clone)"));
		g.Run(ToItems + "\ntap 140 88\nframes 30\ntap 200 169\n" + UseOrBuy);
		Assert.Equal(-10f, (float)Find(g, "toy_09_block_f(Clone)").transform.position.x, 1);
		Assert.Equal(10f, (float)Find(g, "toy_10_block_g(Clone)").transform.position.x, 1);
	}

	[Fact]
	public void SnackInUseIsEatenAndItsColourSaved()
	{
		using var g = Start(0, "SNACK_BANANA");
		g.SaveData().ItemBoxItemUse(Room(g, "ROOM_SHOP"), Id(g, "SNACK_BANANA"));
		g.Run(ToRoom);
		Assert.NotNull(Find(g, "oyatsu_01_banana(Clone)"));
		g.Run("frames 600");
		Assert.Null(Find(g, "oyatsu_01_banana(Clone)"));
		Assert.Equal(4, (int)g.SaveData().GetHuniColor());	// banana: yellow
		// Eating consumes the snack: afterwards it is neither bought nor in use.
		Assert.False((bool)g.SaveData().IsShopItemBuy(Id(g, "SNACK_BANANA")));
		Assert.False((bool)g.SaveData().IsItemBoxItemUse(Room(g, "ROOM_SHOP"), Id(g, "SNACK_BANANA")));
	}

	[Fact]
	public void JumboDonutInUseInAnOlderSaveIsEatenAndThePetGrows()
	{
		string dir = Game.NewSaveDir();
		// A save in the host's PlayerPrefs text form, three tab-separated fields per line, with an
		// older version value; the room must still spawn the jumbo donut from it.
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "i\tVer\t2\ni\tItem24\t17\n");
		using var g = new Game(dir);
		g.Run(ToRoom);
		Assert.NotNull(Find(g, "oyatsu_08_jumbo_donut(Clone)"));
		g.Run("frames 900");
		Assert.Null(Find(g, "oyatsu_08_jumbo_donut(Clone)"));
		// Grown to 4 from the new pet's size 3.
		Assert.Equal(4, (int)g.SaveData().GetHuniScale());
	}
}

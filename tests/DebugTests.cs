/*
 * Checks two debug-only features through Game's scripted host. A debug run adds room buttons that
 * add points and delete the save, plus a frame counter, and a normal run shows none of them. In an
 * editor run, destroying a HUD parameter component with its save flag set writes the common text
 * parameters as a C# file in Shift_JIS. The editor test changes the working directory, so the
 * class joins a collection that runs without parallelism.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

// Changes the process's working directory (the editor writes relative to it): run alone.
[CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
public class WorkingDirectoryCollection {}

// Issue 14: debug builds (the save overlay, the FPS counter) and the editor's text-parameter writer.
[Collection("WorkingDirectory")]
public class DebugTests
{
	/// <summary>
	/// Title to room: 150 frames of start-up, the tap that enters, then 150 frames for the room to
	/// settle.
	/// </summary>
	const string ToRoom = "frames 150\ntap 240 168\nframes 150";

	[Fact]
	public void DebugRoomOverlayAddsPointsAndDeletesTheSaveAndFpsShows()
	{
		using var game = new Game(debug: true);
		game.Run(ToRoom);
		dynamic save = game.SaveData();
		save.SetHuniName("Tama");
		string room = game.Screen();
		Assert.Contains("button  \"Add 2000 Pt\" at 0,90 100x60", room);
		Assert.Contains("button  \"SaveData\\n Delete\" at 0,150 100x60", room);
		Assert.Contains("text    \"FPS: 30\"", room);

		// Taps inside the drawn buttons: y 120 lies in the Add button's 90 to 150, and y 180 in
		// the Delete button's 150 to 210.
		game.Run("tap 50 120\nframes 5");
		Assert.Equal(2000, (int)save.GetScore());
		Assert.Contains("[log] SaveData Delete !", game.Run("tap 50 180\nframes 5"));
		Assert.Equal(0, (int)save.GetScore());
		Assert.Equal("", (string)save.GetHuniName());

		// not a debug run: neither the overlay nor the counter
		using var release = new Game();
		release.Run(ToRoom);
		Assert.DoesNotContain("button", release.Screen());
		Assert.DoesNotContain("FPS", release.Screen());
	}

	[Fact]
	public void EditorWritesTheCommonTextParametersInShiftJisWhenSaveIsSet()
	{
		string dir = Game.NewSaveDir(), cwd = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Path.Combine(dir, "Assets", "Src", "Hud"));
		// The file lands under the relative path Assets/Src/Hud, so the temp dir becomes the
		// working directory; finally restores the old one before deleting the dir.
		Directory.SetCurrentDirectory(dir);
		try {
			using (var game = new Game(Path.Combine(dir, "save"), editor: true)) {
				game.Run("frames 30");
				// the inspector's part: the component on an object of the scene, its save box ticked
				dynamic go = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "CommonHudParameterDebug");
				object param = go.AddComponent(game.Type("CommonHudParameterDebug"));
				param.GetType().GetField("m_bSave").SetValue(param, true);
				// Destroyed by reflection through the run's own Object type; the file is read only
				// after this and one more frame.
				game.Type("UnityEngine.Object").GetMethod("Destroy", new[] { game.Type("UnityEngine.Object") }).Invoke(null, new[] { param });
				game.Run("frames 1");
			}
			string text = File.ReadAllText(Path.Combine(dir, "Assets", "Src", "Hud", "CommonHudParameter.cs"), Encoding.GetEncoding("Shift_JIS"));
			Assert.StartsWith("using UnityEngine;\n\npublic static class CommonHudParameter {\n\tpublic static TextParameter[]\tm_Common = new TextParameter[ 1 ] {\n", text);
			Assert.Contains("TextAnchor.LowerLeft, 1, 2, ", text);
			Assert.Contains("true ),\n\t};\n\tpublic static TextParameter[]\tm_GameInfo = new TextParameter[ 2 ] {\n", text);
			Assert.Contains("\tpublic static TextParameter[]\tm_HuniName = new TextParameter[ 2 ] {\n", text);
			Assert.EndsWith("\t};\n}", text);
		} finally {
			Directory.SetCurrentDirectory(cwd);
			Directory.Delete(dir, true);
		}
	}
}

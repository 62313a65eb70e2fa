using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of src/ in the engine stand-in's scene, run by Player.Frame. The scene is static, so all
// tests stand in this one class and run one after another.
public class JobTests
{
	/// <summary>
	/// Each test builds its own small scene with Add, runs it one second at a time through Frame
	/// with at most one synthetic event, and then checks positions, fields, or the console output
	/// that Printed captures. Player.Clear in the constructor resets the scene, time, input and
	/// event. A test therefore starts at Time.time 0, and Time.time after n frames is n.
	/// </summary>
	public JobTests() {
		// Clear does not touch Screen, so the size is set here. The GUI scripts' rectangles follow
		// from this 300 by 200 screen.
		Player.Clear();
		Screen.width = 300;
		Screen.height = 200;
	}

	private static T Add<T>(string name = "object") where T : Component, new() => new GameObject(name).AddComponent<T>();

	/// <summary>
	/// The textures are unnamed, so the tests tell them apart only by reference, as Assert.Same
	/// does.
	/// </summary>
	private static Texture[] Blanks(int count) => Enumerable.Range(0, count).Select(i => new Texture()).ToArray();

	// What the action printed and logged.
	private static string Printed(Action action) {
		// One writer takes both streams, so print and Debug.LogError show up in one string. The
		// finally puts the console back even when the action throws, as it does in the terrain
		// test.
		TextWriter output = new StringWriter(), stdout = Console.Out, stderr = Console.Error;
		Console.SetOut(output);
		Console.SetError(output);
		try { action(); } finally { Console.SetOut(stdout); Console.SetError(stderr); }
		return output.ToString();
	}

	// One frame of a second with that event.
	private static string Frame(EventType type = EventType.Repaint, float x = 0, float y = 0) {
		// The delta of (10, 10) is what a MouseDrag moves a window by. The pointer position only
		// decides hits.
		Event.current = new Event { type = type, mousePosition = new Vector2(x, y), delta = new Vector2(10, 10) };
		return Printed(() => Player.Frame(1));
	}

	[Fact]
	public void FlyTurnsMovesInItsOwnSpaceAndHoversOverTheGround() {
		var fly = Add<Fly>();
		fly.transform.position = new Vector3(0, 20, 0);
		var tilted = Add<Fly>();
		tilted.transform.eulerAngles = new Vector3(-10, 0, 0);
		Input.SetAxis("Vertical", 1);
		Frame();
		// One second with Vertical at 1 moves the level camera 10 along z.
		Assert.Equal("(0.00, 20.00, 10.00)", fly.transform.position.ToString());
		// The setter wraps negative angles: -10 reads back as 350.
		Assert.Equal(350, tilted.transform.eulerAngles.x);

		// Centred at the origin with height 4, the box's top is at y 2.
		var ground = Add<BoxCollider>();
		ground.size = new Vector3(100, 4, 100);
		Input.SetMouseButton(1, true);
		Input.SetAxis("Mouse X", 9);
		Input.SetAxis("Mouse Y", -10);
		Frame();
		Assert.Equal("(80.00, 90.00, 0.00)", fly.transform.eulerAngles.ToString());
		// With pitch 80 and yaw 90, Translate(0, 0, 10) gives forward 10·cos 80 ≈ 1.74, all along
		// x, and up −10·sin 80 ≈ −9.85. y ends at 7, which is 5 above the box's top.
		Assert.Equal("(1.74, 7.00, 10.00)", fly.transform.position.ToString());
	}

	[Fact]
	public void GUIEquipmentSelectsTheClickedButton() {
		var equipment = Add<GUIEquipment>();
		equipment.toolbarImages = Blanks(3);
		// At y 160 no button is hit, so nothing prints. At y 185, x 250 falls in the third of
		// three buttons, index 2.
		Assert.Equal("", Frame(EventType.MouseDown, 250, 160));
		Assert.Equal("2  button was clicked\n", Frame(EventType.MouseDown, 250, 185));
		Assert.Equal(2, equipment.toolbarInt);
	}

	[Fact]
	public void GUIToolbarOpensTheWindowOnlyFromTheFirstButton() {
		var toolbar = Add<GUIToolbar>();
		toolbar.toolbarImages = Blanks(3);
		var window = toolbar.gameObject.AddComponent<GUIWindow>();
		// The first button opens the window, and picking the second one at x 150 closes it again.
		Frame(EventType.MouseDown, 10, 185);
		Assert.True(window.doWindow);
		Frame(EventType.MouseDown, 150, 185);
		Assert.False(window.doWindow);
	}

	[Fact]
	public void GUIWindowDragsDropsOnASlotAndCloses() {
		var window = Add<GUIWindow>();
		window.toolbarImages = Blanks(3);
		window.doWindow = true;
		// The window starts at (20, 20): one drag of 10 takes it to 30. This release, at (110,
		// 180) inside the window, prints nothing before the drag.
		Assert.Equal("", Frame(EventType.MouseUp, 130, 200));
		Frame(EventType.MouseDrag, 100, 50);
		Assert.Equal(30, window.windowRect.x);
		Assert.Equal(30, window.windowRect.y);
		// (180, 210) is (150, 180) inside the window, which is off every slot.
		Assert.Equal("", Frame(EventType.MouseUp, 180, 210));
		// (140, 210) is (110, 180) inside the window at (30, 30), the same inner point as before
		// the drag, and now it drops on slot 1.
		Assert.Equal("1 dropped\n", Frame(EventType.MouseUp, 140, 210));
		Frame(EventType.MouseDown, 140, 210);
		Assert.Equal(1, window.toolbarInt);
		// (250, 20) inside the window is where its close icon is hit.
		Frame(EventType.MouseDown, 280, 50);
		Assert.False(window.doWindow);
	}

	[Fact]
	public void GUIScriptDrawsNothing() {
		Add<GUIScript>();
		Assert.Equal("", Frame(EventType.MouseDown, 10, 185));
	}

	/// <summary>
	/// The maze is moved to x 100 so the block positions below show the offset. Every block part is
	/// replaced with a one-block part, and one Frame runs Awake, Start and Update, which build it.
	/// </summary>
	private static MazeGenerator Maze(int size) {
		var maze = Add<MazeGenerator>("maze");
		maze.transform.position = new Vector3(100, 0, 0);
		maze.sizeX = maze.sizeY = size;
		for (var t = 0; t < maze.blockParts.Length; t++)
			maze.blockParts[t] = new MageGenerator_MapCellParts { block = new[] { new GameObject("prefab").transform } };
		Frame();
		return maze;
	}

	/// <summary>
	/// mapData is indexed by row y, then column x, and each row is a UnityScript Array of cells.
	/// </summary>
	private static bool Open(MazeGenerator maze, int x, int y) => !((MageGenerator_MapCell) ((UnityScript.Lang.Array) maze.mapData[y])[x]).fWall;

	[Theory]
	[InlineData(1), InlineData(3), InlineData(4), InlineData(207)]
	public void MazeIsATreeWithABlockOfItsTypeOnEveryOpenCell(int seed) {
		UnityEngine.Random.InitState(seed);
		var maze = Maze(15);
		var blocks = Player.All<Transform>().Where(t => t.parent == maze.transform).ToDictionary(t => t.name);
		int open = 0, links = 0;
		// Only the inner cells 2 to 12 are checked, so x ± 1 and y ± 1 stay inside the grid.
		for (var y = 2; y < 13; y++)
			for (var x = 2; x < 13; x++) {
				if (!Open(maze, x, y))
					continue;
				open++;
				if (Open(maze, x + 1, y)) links++;
				if (Open(maze, x, y + 1)) links++;
				// The type is a 4-bit mask of open neighbours: 1 for x − 1, 2 for y + 1, 4 for x +
				// 1, 8 for y − 1. A cell open only to its right is type 4.
				var type = (Open(maze, x - 1, y) ? 1 : 0) | (Open(maze, x, y + 1) ? 2 : 0) | (Open(maze, x + 1, y) ? 4 : 0) | (Open(maze, x, y - 1) ? 8 : 0);
				var block = blocks[y + "_" + x + "_type" + type + "_0"];
				// Cells are 15 apart, with cell 1 at the maze's origin. Cell (2, 3) lands at (115,
				// 0, 30).
				Assert.Equal(new Vector3(100 + (x - 1) * 15, 0, (y - 1) * 15), block.position);
				Assert.Equal(270, block.eulerAngles.y);
			}
		// Each link is counted once, from its left or lower cell. Open cells being links plus one
		// is what makes a connected maze a tree, with no loops.
		Assert.Equal(links + 1, open);
		Assert.Equal(open, blocks.Count);
		// Every printed line ends with a newline, so the split leaves one empty last part; hence
		// the −1.
		Assert.Equal(13 * 13, Printed(maze.OnDrawGizmosSelected).Split('\n').Length - 1);
	}

	[Fact]
	public void SmallestMazeHasItsStartRoom() {
		var maze = Maze(5);
		// At size 5 the start room at row 2, column 2 has no open neighbour, so it is type 0 and
		// the only block.
		Assert.Equal(new[] { "2_2_type0_0" }, Player.All<Transform>().Where(t => t.parent == maze.transform).Select(t => t.name));
	}

	[Fact]
	public void SequenceCookiesCyclesTheLightsCookie() {
		var light = Add<Light>();
		var cookies = light.gameObject.AddComponent<SequenceCookies>();
		cookies.textures = Blanks(3);
		cookies.changeInterval = 2;
		var none = Add<Light>();
		none.gameObject.AddComponent<SequenceCookies>().textures = new Texture[0];
		// With changeInterval 2 and one-second frames, the expected index at t = 1 to 6 is 0, 1,
		// 1, 2, 2, 0, wrapping after the last texture.
		foreach (var index in new[] { 0, 1, 1, 2, 2, 0 }) {
			Frame();
			Assert.Same(cookies.textures[index], light.cookie);
		}
		// An empty texture array must neither throw nor set a cookie.
		Assert.Null(none.cookie);
	}

	private static Terrain[] TiledTerrains(int count) {
		var terrains = Enumerable.Range(0, count).Select(i => Add<Terrain>()).ToArray();
		Add<TerrainTiler>().terrains = terrains;
		return terrains;
	}

	[Fact]
	public void TerrainTilerLinksATwoByTwoLayout() {
		var t = TiledTerrains(4);
		Frame();
		// The order matches SetNeighbors: left, top, right, bottom.
		Terrain[] Neighbours(Terrain n) => new[] { n.leftNeighbor, n.topNeighbor, n.rightNeighbor, n.bottomNeighbor };
		// The layout checked is t0 top left, t1 to its right, t2 below t0, and t3 below t1.
		Assert.Equal(new[] { null, null, t[1], t[2] }, Neighbours(t[0]));
		Assert.Equal(new[] { t[0], null, null, t[3] }, Neighbours(t[1]));
		Assert.Equal(new[] { null, t[0], t[3], null }, Neighbours(t[2]));
		Assert.Equal(new[] { t[2], t[1], null, null }, Neighbours(t[3]));
	}

	[Fact]
	public void TerrainTilerRefusesAnyOtherCount() {
		TiledTerrains(3);
		// Assert.Throws matches the exact type, so a plain Exception is required, not a subclass.
		Assert.Equal("Incorrect number of terrains", Assert.Throws<Exception>(() => Frame()).Message);
	}

	private static UnderwaterEffects Underwater(bool withWaterSurface) {
		// The water is at y 10, so the camera at y 20 starts above it. The tests then move it to 5
		// and 15.
		Add<Water>().transform.position = new Vector3(0, 10, 0);
		var effects = Add<UnderwaterEffects>("camera");
		effects.transform.position = new Vector3(0, 20, 0);
		effects.sunLight = Add<Light>("sun");
		effects.sunLight.color = new Color(1, 0.9f, 0.8f, 1);
		effects.causticLight = Add<Light>("caustic");
		effects.causticLight.gameObject.AddComponent<SequenceCookies>().textures = Blanks(1);
		effects.underwaterSurface = Add<Renderer>("underwater");
		effects.underwaterSurface.gameObject.AddComponent<UVScroller>();
		if (withWaterSurface)
			effects.waterSurface = Add<Renderer>("water");
		// The fog and the sun colour are set to known values, so the test can check that surfacing
		// restores them exactly.
		RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
		RenderSettings.fogDensity = 0.01f;
		return effects;
	}

	/// <summary>
	/// The order is fog colour, fog density, sun colour, water surface, underwater surface, caustic
	/// light, its SequenceCookies, and the UVScroller.
	/// </summary>
	private static object[] State(UnderwaterEffects e) => new object[] {
		RenderSettings.fogColor, RenderSettings.fogDensity, e.sunLight.color, e.waterSurface.enabled, e.underwaterSurface.enabled, e.causticLight.enabled,
		((Behaviour) e.causticLight.GetComponent(typeof(SequenceCookies))).enabled, ((Behaviour) e.underwaterSurface.GetComponent(typeof(UVScroller))).enabled };

	[Fact]
	public void UnderwaterEffectsSwitchBelowTheWaterAndRestoreAbove() {
		var effects = Underwater(true);
		Frame();
		var above = State(effects);
		Assert.Equal(new object[] { new Color(0.5f, 0.5f, 0.5f, 1), 0.01f, new Color(1, 0.9f, 0.8f, 1), true, false, false, false, false }, above);
		effects.transform.position = new Vector3(0, 5, 0);
		Frame();
		// Below the water, the effects' own uColor, uDensity and underWaterLightColor apply, and
		// every switch flips.
		Assert.Equal(new object[] { effects.uColor, effects.uDensity, effects.underWaterLightColor, false, true, true, true, true }, State(effects));
		effects.transform.position = new Vector3(0, 15, 0);
		Frame();
		// Back above the water, every value matches the first frame's.
		Assert.Equal(above, State(effects));
	}

	[Fact]
	public void UnderwaterEffectsWithoutAWaterSurfaceLogsAndDisablesItself() {
		var effects = Underwater(false);
		effects.transform.position = new Vector3(0, 5, 0);
		// Debug.LogError goes to stderr, which Printed also captures.
		Assert.Equal("assign water & underwater surfaces\n", Frame());
		Assert.False(effects.enabled);
		// The fog is left as it was: the effect disables itself before changing anything.
		Assert.Equal(0.01f, RenderSettings.fogDensity);
	}

	[Fact]
	public void UVScrollerScrollsOnlyWhileEnabled() {
		var scroller = Add<Renderer>().gameObject.AddComponent<UVScroller>();
		scroller.speed = new Vector2(0.1f, 0.2f);
		Frame();
		Frame();
		// The offset is Time.time times speed: after two one-second frames, 2 × (0.1, 0.2) = (0.2,
		// 0.4).
		Assert.Equal(new Vector2(0.2f, 0.4f), scroller.renderer.material.mainTextureOffset);
		scroller.enabled = false;
		Frame();
		// A disabled behaviour gets no Update, so the offset stays where it was.
		Assert.Equal(new Vector2(0.2f, 0.4f), scroller.renderer.material.mainTextureOffset);
	}
}

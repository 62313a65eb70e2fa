// The host's part: one scene built in code, as a Unity scene would hold it, with the scripts' public
// fields set as the inspector would, run through the engine stand-in's frame loop with a short fixed input.
using System;
using System.Linq;
using UnityEngine;

// Each helper object gets its own GameObject, which the stub's GameObject constructor adds to the
// scene.
T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
Texture[] Blanks(string name) => Enumerable.Range(0, 3).Select(i => new Texture { name = name + i }).ToArray();
// Every event carries a fixed delta of (10, 10), and that is all a drag reads. The window moves by
// that much whatever the pointer position.
void Send(EventType type, float x, float y) => Event.current = new Event { type = type, mousePosition = new Vector2(x, y), delta = new Vector2(10, 10) };

Screen.width = 800;
Screen.height = 600;
RenderSettings.fogColor = new Color(0.5f, 0.6f, 0.7f, 1);
RenderSettings.fogDensity = 0.01f;
// A fixed seed keeps the maze the same on every run.
UnityEngine.Random.InitState(1);

// The lake bed's top is at y 1 over z 0 to 50. The high ground's top is at y 10 over z 50 to 100,
// level with the water.
var lakeBed = Add<BoxCollider>("lake bed");
lakeBed.transform.position = new Vector3(0, 0, 25);
lakeBed.size = new Vector3(100, 2, 50);
var highGround = Add<BoxCollider>("high ground");
highGround.transform.position = new Vector3(0, 5, 75);
highGround.size = new Vector3(100, 10, 50);
Add<Water>("water").transform.position = new Vector3(0, 10, 0);
var sun = Add<Light>("sun");
var caustic = Add<Light>("caustic light");
var cookies = caustic.gameObject.AddComponent<SequenceCookies>();
cookies.textures = Blanks("caustic");
var waterSurface = Add<Renderer>("water surface");
var underwaterSurface = Add<Renderer>("underwater surface");
var scroller = underwaterSurface.gameObject.AddComponent<UVScroller>();

var fly = Add<Fly>("camera");
fly.speed = 40;
// The camera starts 10 above the water at z −15, where neither box lies below it.
fly.transform.position = new Vector3(0, 20, -15);
var underwater = fly.gameObject.AddComponent<UnderwaterEffects>();
underwater.waterSurface = waterSurface;
underwater.underwaterSurface = underwaterSurface;
underwater.sunLight = sun;
underwater.causticLight = caustic;

// The four GUI scripts share one GameObject, as GUIToolbar and GUIWindow do in the tests.
var gui = new GameObject("gui");
gui.AddComponent<GUIEquipment>().toolbarImages = Blanks("equipment");
gui.AddComponent<GUIToolbar>().toolbarImages = Blanks("tool");
var window = gui.AddComponent<GUIWindow>();
window.toolbarImages = Blanks("slot");
window.closeicon = new Texture2D();
gui.AddComponent<GUIScript>();

var maze = Add<MazeGenerator>("maze");
maze.sizeX = maze.sizeY = 7;
// There is one part for each cell type, 0 to 15, and each holds a single block to copy.
maze.blockParts = Enumerable.Range(0, 16).Select(t => new MageGenerator_MapCellParts { block = new[] { new GameObject("block" + t).transform } }).ToArray();

// TerrainTiler accepts exactly four terrains and throws on any other count.
var terrains = Enumerable.Range(0, 4).Select(i => Add<Terrain>("terrain" + i)).ToArray();
Add<TerrainTiler>("terrain tiler").terrains = terrains;

string state = null;
// Sixteen frames of 0.25 seconds take Time.time to 4.
for (var frame = 1; frame <= 16; frame++) {
	// Frames 1 and 2 turn the camera with the right button held (the pitch clamps at -80), then it flies forward.
	Input.SetMouseButton(1, frame <= 2);
	Input.SetAxis("Mouse X", frame == 1 ? -9 : frame == 2 ? 9 : 0);
	Input.SetAxis("Mouse Y", frame == 1 ? 20 : frame == 2 ? -8 : 0);
	Input.SetAxis("Vertical", frame > 2 ? 1 : 0);
	// Click the first toolbar button, drag the window, drop over its second slot, close it.
	if (frame == 3) Send(EventType.MouseDown, 10, 590);
	if (frame == 4) Send(EventType.MouseDrag, 100, 50);
	if (frame == 5) Send(EventType.MouseUp, 140, 210);
	if (frame == 6) Send(EventType.MouseDown, 280, 50);
	Player.Frame(0.25f);
	Console.WriteLine($"t={Time.time:F2} camera at {fly.transform.position} turned {fly.transform.eulerAngles}, cookie {caustic.cookie?.name}, uv offset {underwaterSurface.material.mainTextureOffset}");
	// The line above prints every frame. This one prints only when something it lists changes, so
	// the output shows each switch once.
	var now = $"  fog {RenderSettings.fogColor} {RenderSettings.fogDensity}, sun {sun.color}, on: water surface {waterSurface.enabled}, underwater surface {underwaterSurface.enabled}, caustic light {caustic.enabled}, "
		+ $"cookies {cookies.enabled}, uv scroller {scroller.enabled}; window open {window.doWindow} at ({window.windowRect.x}, {window.windowRect.y})";
	if (now != state) Console.WriteLine(state = now);
}

// The maze's blocks are the transforms MazeGenerator parented to it.
var blocks = Player.All<Transform>().Where(t => t.parent == maze.transform).ToList();
Console.WriteLine($"maze: {blocks.Count} blocks: {string.Join(", ", blocks.Take(4).Select(b => b.name))}");
Console.WriteLine("maze selected in the editor:");
// Player.Frame never sends OnDrawGizmosSelected, so it is called here as the editor would call it.
maze.OnDrawGizmosSelected();
// The neighbours are in SetNeighbors' order: left, top, right, bottom.
foreach (var t in terrains)
	Console.WriteLine($"{t.name}: left {t.leftNeighbor?.name}, top {t.topNeighbor?.name}, right {t.rightNeighbor?.name}, bottom {t.bottomNeighbor?.name}");

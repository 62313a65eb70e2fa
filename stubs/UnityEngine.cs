// Stand-in for the Unity engine (UnityEngine), which is not rebuilt: only what src/ calls and what the
// host's part needs. It renders nothing: GUI only hit-tests Event.current, and Gizmos print a line a
// cube. Player is the engine's part: the scene, and the frame loop that sends the scripts their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a null reference counts as false here. Unity's own test also gives false for a
		/// destroyed object.
		/// </summary>
		public static implicit operator bool(Object obj) => !(obj is null);

		public static Object FindObjectOfType(Type type) => Player.All<Component>().FirstOrDefault(type.IsInstanceOfType);

		/// <summary>
		/// This makes an empty GameObject with the original's name at the given position, ignoring
		/// rotation and copying no components. Unity clones the whole object and adds "(Clone)" to
		/// its name.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var go = new GameObject(original.name);
			go.transform.position = position;
			return original is Transform ? go.transform : go;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			Player.scene.Add(this);
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// The component is only listed here, and its Awake waits for the next Player.Frame. Unity
		/// calls Awake during AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Light light => (Light) GetComponent(typeof(Light));
		public Renderer renderer => (Renderer) GetComponent(typeof(Renderer));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field that parent does not affect. Unity's position is the world position,
		/// derived through the parent chain.
		/// </summary>
		public Vector3 position;
		public Transform parent;
		private Vector3 angles;

		// Read back in 0..360, as the engine does: -10 reads 350.
		public Vector3 eulerAngles {
			get => angles;
			set => angles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
		}

		// Moves in the object's own space: turned by its pitch (x, positive turns forward down), then its yaw (y).
		public void Translate(float x, float y, float z) {
			double pitch = eulerAngles.x * Math.PI / 180, yaw = eulerAngles.y * Math.PI / 180;
			double up = y * Math.Cos(pitch) - z * Math.Sin(pitch), forward = y * Math.Sin(pitch) + z * Math.Cos(pitch);
			position += new Vector3((float) (x * Math.Cos(yaw) + forward * Math.Sin(yaw)), (float) up, (float) (forward * Math.Cos(yaw) - x * Math.Sin(yaw)));
		}
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture cookie;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
	}

	public class Terrain : Component
	{
		public Terrain leftNeighbor, topNeighbor, rightNeighbor, bottomNeighbor;

		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) {
			leftNeighbor = left;
			topNeighbor = top;
			rightNeighbor = right;
			bottomNeighbor = bottom;
		}
	}

	// An axis-aligned box of size, centred on its transform's position.
	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUIStyle { }

	public class ExecuteInEditMode : Attribute { }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Input
	{
		internal static readonly HashSet<int> buttons = new HashSet<int>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetMouseButton(int button) => buttons.Contains(button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

		public static void SetMouseButton(int button, bool down) {
			if (down) buttons.Add(button);
			else buttons.Remove(button);
		}

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		/// <summary>
		/// This seeds System.Random, so a seed gives other numbers than the same seed does in
		/// Unity.
		/// </summary>
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Physics
	{
		// The nearest hit on the scene's BoxColliders, by the slab test.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			var nearest = float.PositiveInfinity;
			foreach (var box in Player.All<BoxCollider>()) {
				Vector3 centre = box.transform.position, half = box.size * 0.5f;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
				float[] min = { centre.x - half.x, centre.y - half.y, centre.z - half.z }, max = { centre.x + half.x, centre.y + half.y, centre.z + half.z };
				// near starts at 0, so a ray starting inside a box hits it at its origin. Unity
				// ignores colliders that contain the ray's origin.
				float near = 0, far = nearest;
				for (var i = 0; i < 3; i++) {
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < nearest) {
					nearest = near;
					hitInfo.point = origin + direction * near;
				}
			}
			return nearest < float.PositiveInfinity;
		}
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogDensity;
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	// Stands for the scene view: a line a cube.
	public static class Gizmos
	{
		public static Color color;

		public static void DrawWireCube(Vector3 center, Vector3 size) => Console.WriteLine($"gizmo cube at {center} size {size} {color}");
	}

	public enum EventType { Repaint, MouseDown, MouseUp, MouseDrag, Used }

	public class Event
	{
		public static Event current = new Event();
		public EventType type;
		public int button;
		public Vector2 mousePosition, delta;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool changed;
		private static Rect window;

		private static bool Clicked(Rect position) => Event.current.type == EventType.MouseDown && position.Contains(Event.current.mousePosition);

		public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style) {
			if (!Clicked(position))
				return selected;
			changed = true;
			return (int) ((Event.current.mousePosition.x - position.x) / (position.width / images.Length));
		}

		/// <summary>
		/// True on the press itself, whereas Unity's GUI.Button reports a click when the button is
		/// released over it.
		/// </summary>
		public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(position);

		// func sees the pointer relative to the window; the rect comes back as DragWindow left it.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			var e = Event.current;
			var mouse = e.mousePosition;
			window = clientRect;
			e.mousePosition = new Vector2(mouse.x - clientRect.x, mouse.y - clientRect.y);
			func(id);
			e.mousePosition = mouse;
			return window;
		}

		// A press on the window is taken as the drag's start: the event is used, and controls after this call miss it.
		public static void DragWindow() {
			if (Event.current.type == EventType.MouseDown && new Rect(0, 0, window.width, window.height).Contains(Event.current.mousePosition))
				Event.current.type = EventType.Used;
			if (Event.current.type == EventType.MouseDrag) {
				window.x += Event.current.delta.x;
				window.y += Event.current.delta.y;
			}
		}
	}

	// The engine's part: the scene, and the frame loop that sends each MonoBehaviour its messages by name.
	public static class Player
	{
		public static readonly List<GameObject> scene = new List<GameObject>();

		public static List<T> All<T>() => scene.SelectMany(go => go.components).OfType<T>().ToList();

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var b in All<MonoBehaviour>())
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			foreach (var b in All<MonoBehaviour>())
				if (b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
			foreach (var b in All<MonoBehaviour>())
				if (b.enabled) Send(b, "Update");
			// OnGUI is sent once a frame with the current event. Unity sends it once per event,
			// layout and repaint included.
			foreach (var b in All<MonoBehaviour>())
				if (b.enabled) { GUI.changed = false; Send(b, "OnGUI"); }
			Event.current = new Event();
		}

		private static void Send(MonoBehaviour behaviour, string message) {
			var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		public static void Clear() {
			scene.Clear();
			Time.time = 0;
			Input.buttons.Clear();
			Input.axes.Clear();
			Event.current = new Event();
		}
	}
}

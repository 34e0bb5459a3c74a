// Stands in for the Unity engine: the types and members that the game's scripts call, and a plain
// runtime under them (scene objects, messages by name, a fixed-step frame loop, simple box physics,
// an orthographic camera, GUI, input and PlayerPrefs). The host hands in the scenes and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float k) => new Vector3 (a.x * k, a.y * k, a.z * k);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		// Turns about z, then x, then y, as the engine does.
		public static Quaternion Euler (Vector3 e) => Turn (0, 1, 0, e.y) * Turn (1, 0, 0, e.x) * Turn (0, 0, 1, e.z);

		static Quaternion Turn (float x, float y, float z, float degrees)
		{
			float s = MathF.Sin (degrees * MathF.PI / 360);
			return new Quaternion (x * s, y * s, z * s, MathF.Cos (degrees * MathF.PI / 360));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red => new Color { r = 1, a = 1 };
	}

	public enum ForceMode { Force, Impulse }

	public class Object
	{
		public string name;

		// Only game objects are destroyed by the scripts; they leave the scene at the end of the frame.
		public static void Destroy (Object obj) => Application.doomed.Add ((GameObject)obj);

		// Clones the original's object with all its components (fields copied) into the running scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var prefab = ((Component)original).gameObject;
			var clone = new GameObject (prefab.name + "(Clone)") { tag = prefab.tag };
			// Only the object itself is copied: children are not cloned, and each component is a
			// shallow copy, so fields that point at the prefab's own objects still point at them;
			// Unity copies the hierarchy and remaps such references.
			foreach (var c in prefab.components.Skip (1)) {
				var copy = (Component)c.MemberwiseClone ();
				copy.gameObject = clone;
				clone.components.Add (copy);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone.GetComponent (original.GetType ());
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public List<Component> components = new List<Component> ();

		// A prefab is made with inScene false, and so stays out of the running scene.
		public GameObject (string name = "GameObject", bool inScene = true)
		{
			this.name = name;
			AddComponent<Transform> ();
			if (inScene)
				Application.objects.Add (this);
		}

		public Transform transform => (Transform)components [0];
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public Collider collider => GetComponent<Collider> ();
		public Renderer renderer => GetComponent<Renderer> ();

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public Component GetComponent (Type type) => components.FirstOrDefault (type.IsInstanceOfType);
		public T GetComponent<T> () where T : Component => (T)GetComponent (typeof (T));
		public static GameObject FindGameObjectWithTag (string tag) => Application.objects.FirstOrDefault (g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
	}

	public class Transform : Component
	{
		Vector3 p;
		List<Transform> children = new List<Transform> ();
		public Quaternion rotation = Quaternion.identity;

		// Children move with their parent.
		public Vector3 position {
			get => p;
			set {
				// Children follow only moves: turning a parent neither turns them nor swings them
				// around it, unlike Unity.
				foreach (var c in children)
					c.position += value - p;
				p = value;
			}
		}

		public void SetParent (Transform parent) => parent.children.Add (this);
		public void Translate (Vector3 translation) => position += rotation * translation;
		public void Rotate (Vector3 eulers) => rotation = rotation * Quaternion.Euler (eulers);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true;

		public Vector3 position => transform.position;

		public void AddRelativeForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				velocity += transform.rotation * force * ((mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass);
		}
	}

	// A box of the given size around its object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material;
		public bool isVisible;
	}

	public class Material : Object
	{
		public Material (string name) { this.name = name; }

		public override string ToString () => name;
	}

	public class GUISkin : Object
	{
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	// Orthographic: orthographicSize world units from the centre of the screen to its top.
	public class Camera : Component
	{
		public float orthographicSize = 10;

		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();

		float unitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint (Vector3 p) =>
			transform.position + new Vector3 ((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			var d = p - transform.position;
			return new Vector3 (d.x / unitsPerPixel + Screen.width / 2f, d.y / unitsPerPixel + Screen.height / 2f, d.z);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal List<(string method, float due, float rate)> invokes;

		public void InvokeRepeating (string methodName, float time, float repeatRate) =>
			(invokes ??= new List<(string, float, float)> ()).Add ((methodName, Time.time + time, repeatRate));

		public static void print (object message) => Console.WriteLine (message);
	}

	public static class Time
	{
		public static float deltaTime = 0.02f, time;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	// Set by the host: axes and held keys as long as they are held; released keys for one frame.
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static HashSet<string> held = new HashSet<string> (), released = new HashSet<string> ();

		/// <summary>
		/// An axis that was never set reads as 0 here; Unity throws for an axis not defined in its
		/// input settings.
		/// </summary>
		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);
		public static bool GetKey (string name) => held.Contains (name);
		public static bool GetKeyUp (string name) => released.Contains (name);
	}

	// Keeps what the last frame drew; clicked and typed are set by the host for one frame.
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color;
		public static List<string> drawn = new List<string> ();
		public static string clicked, typed;

		/// <summary>
		/// Position and style are ignored and nothing is laid out; only the text is recorded.
		/// </summary>
		public static void Label (Rect position, string text, string style) => drawn.Add (text);

		public static bool Button (Rect position, string text)
		{
			drawn.Add ("[" + text + "]");
			return text == clicked;
		}

		public static string TextField (Rect position, string text)
		{
			text = typed ?? text;
			drawn.Add ("[" + text + "_]");
			return text;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static Collider[] Enabled () => Application.objects.Select (g => g.collider).Where (c => c != null && c.enabled).ToArray ();

		public static Collider[] OverlapSphere (Vector3 position, float radius) => Enabled ().Where (c => {
			var d = c.transform.position - position;
			var gap = new Vector3 (Math.Max (Math.Abs (d.x) - c.size.x / 2, 0), Math.Max (Math.Abs (d.y) - c.size.y / 2, 0), Math.Max (Math.Abs (d.z) - c.size.z / 2, 0));
			return gap.x * gap.x + gap.y * gap.y + gap.z * gap.z <= radius * radius;
		}).ToArray ();

		static bool Overlap (Collider a, Collider b)
		{
			var d = a.transform.position - b.transform.position;
			var s = (a.size + b.size) * 0.5f;
			// Boxes are axis-aligned and ignore rotation, unlike Unity's box colliders, which turn
			// with their object.
			return a.enabled && b.enabled && Math.Abs (d.x) < s.x && Math.Abs (d.y) < s.y && Math.Abs (d.z) < s.z;
		}

		// Moves the bodies, then tells both objects of each pair that began to overlap.
		internal static void Step ()
		{
			foreach (var r in Application.objects.Select (g => g.rigidbody).Where (r => r != null && !r.isKinematic).ToArray ()) {
				if (r.useGravity)
					r.velocity += gravity * Time.deltaTime;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			var now = new HashSet<(Collider, Collider)> ();
			var all = Enabled ();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					var (a, b) = (all [i], all [j]);
					// Overlapping bodies are never pushed apart, and a kinematic body touching a
					// static collider still gets OnCollisionEnter, which Unity does not send for
					// that pair.
					if ((a.rigidbody == null && b.rigidbody == null) || !Overlap (a, b))
						continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) {
						Application.Send (a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Application.Send (b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			touching = now;
		}
	}

	// Kept in a file in the working directory: read at first use, written by Save.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.json";
		static Dictionary<string, string> values;

		static Dictionary<string, string> all => values ??= File.Exists (file)
			? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();

		public static bool HasKey (string key) => all.ContainsKey (key);
		public static string GetString (string key) => all.GetValueOrDefault (key, "");
		public static void SetString (string key, string value) => all [key] = value;

		public static void Save ()
		{
			if (values != null)
				File.WriteAllText (file, JsonSerializer.Serialize (values));
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static bool quitting;
		// How each scene is built, by index: handed in by the host.
		public static Action[] scenes;
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		static int next = -1;

		public static void LoadLevel (int index) => next = index;
		public static void Quit () => quitting = true;

		static MonoBehaviour[] Behaviours (IEnumerable<GameObject> of) => of.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();

		/// <summary>
		/// Type.GetMethod finds only public methods, so a private Start or Update is never called
		/// here, while Unity calls message methods whatever their access.
		/// </summary>
		static void Call (MonoBehaviour b, string message, params object[] args) => b.GetType ().GetMethod (message)?.Invoke (b, args);

		internal static void Send (GameObject g, string message, params object[] args)
		{
			foreach (var b in Behaviours (new [] { g }))
				Call (b, message, args);
		}

		static void Each (string message)
		{
			foreach (var b in Behaviours (objects))
				Call (b, message);
		}

		// One fixed step: Start, FixedUpdate, physics, Update, due invokes, OnGUI, OnBecameInvisible,
		// the frame's destroys, then a pending level load.
		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours (objects).Where (b => !b.started)) {
				b.started = true;
				// Awake and OnEnable are never called; Unity calls them before Start.
				Call (b, "Start");
			}
			Each ("FixedUpdate");
			Physics.Step ();
			Each ("Update");
			foreach (var b in Behaviours (objects).Where (b => b.invokes != null))
				for (int i = 0; i < b.invokes.Count; i++) {
					var (method, due, rate) = b.invokes [i];
					if (due <= Time.time) {
						b.invokes [i] = (method, due + rate, rate);
						Call (b, method);
					}
				}
			GUI.drawn.Clear ();
			Each ("OnGUI");
			GUI.clicked = GUI.typed = null;
			Input.released.Clear ();
			var camera = Camera.main;
			foreach (var g in objects.Where (g => g.renderer != null).ToArray ()) {
				var s = camera.WorldToScreenPoint (g.transform.position);
				// Visibility is judged from the object's position on the main camera's screen
				// alone; Unity uses the renderer's bounds and every camera.
				bool visible = s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
				if (g.renderer.isVisible && !visible)
					Send (g, "OnBecameInvisible");
				g.renderer.isVisible = visible;
			}
			objects.RemoveAll (doomed.Contains);
			doomed.Clear ();
			if (next >= 0) {
				objects.Clear ();
				loadedLevel = next;
				next = -1;
				scenes [loadedLevel] ();
			}
		}
	}
}

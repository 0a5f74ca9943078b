// Stand-in for the Unity engine, the host of these scripts: the members they call, a frame loop with
// simulated time, coroutines, invokes, messages, a click, a ray cast and scene loads. Engine is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component c = original as Component;
			GameObject o = c != null ? c.gameObject : (GameObject)original;
			// The copy is shallow (MemberwiseClone), so arrays, lists and object fields stay
			// shared with the original, and the rotation argument is ignored; Unity copies
			// serialized values and applies the rotation.
			GameObject g = (GameObject)o.Copy();
			g.name = o.name + "(Clone)";
			g.kept = false;
			g.components = o.components.Select(k => { Component n = (Component)k.Copy(); n.gameObject = g; n.started = false; return n; }).ToList();
			g.transform.position = position;
			Engine.Add(g);
			g.components.ForEach(k => { if (k is MonoBehaviour) Engine.pending.Add(k); });
			return c != null ? g.components[o.components.IndexOf(c)] : g;
		}
		/// <summary>
		/// Destroy and DontDestroyOnLoad take only GameObjects here and throw InvalidCastException
		/// for a component, which Unity accepts.
		/// </summary>
		public static void Destroy(Object o) { Engine.destroys.Add((GameObject)o); }
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept, inScene;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name) { this.name = name; AddComponent<Transform>(); Engine.Add(this); }
		public void SetActive(bool value) { activeSelf = value; }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			// Awake and Start wait for the next Engine.Frame, unlike Unity, which calls Awake
			// inside AddComponent on an active object.
			if (c is MonoBehaviour) Engine.pending.Add(c);
			return c;
		}
		public void SendMessage(string method, object value = null)
		{
			bool found = false;
			foreach (Component c in components.ToList()) found |= Engine.Call(c, method, value);
			if (!found) Console.WriteLine("SendMessage " + method + " has no receiver!");
		}
		public static GameObject Find(string name) { return Engine.objects.Find(o => o.activeSelf && o.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public override string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { Engine.Step(new Engine.Routine { owner = this, body = routine }); }
		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = method, next = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		public void Rotate(Vector3 degrees) { eulerAngles = eulerAngles + degrees; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf { public static float Sin(float f) { return (float)Math.Sin(f); } }

	public static class Time
	{
		public static float deltaTime = 0.02f;
		/// <summary>
		/// Time moves only by frames at a fixed 0.02 s, so frame 150 reads 3.0 s, unlike Unity's
		/// measured frame times.
		/// </summary>
		public static float time { get { return Engine.frame * deltaTime; } }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Input
	{
		internal static bool held, released;
		public static Vector3 mousePosition;
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonUp(int button) { return released; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { public Collider collider; }

	public class Camera : Behaviour
	{
		/// <summary>
		/// There is no projection. The screen point is added to the camera's position and the ray
		/// runs along +z, whereas Unity maps pixels through the camera's view.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 point) { return new Ray(transform.position + new Vector3(point.x, point.y, 0), Vector3.forward); }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			// Only enabled BoxColliders on active objects are tested, as unrotated boxes of size
			// times localScale; only collider is set in the hit.
			foreach (BoxCollider box in Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<BoxCollider>().Where(b => b.enabled))
			{
				Vector3 c = box.transform.position, s = box.transform.localScale;
				float near = 0, far = best;
				for (int i = 0; i < 3; i++)
				{
					float half = Math.Abs(box.size[i] * s[i]) / 2, o = ray.origin[i], d = ray.direction[i];
					if (d == 0) { if (Math.Abs(o - c[i]) > half) far = -1; continue; }
					float a = (c[i] - half - o) / d, b = (c[i] + half - o) / d;
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far && (hit.collider == null || near < best)) { best = near; hit.collider = box; }
			}
			return hit.collider != null;
		}
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }
	public class Renderer : Component { public bool enabled = true; public Material material = new Material(); }
	public class MeshRenderer : Renderer { }
	public class Material { public Color color = new Color(1, 1, 1, 1); public Texture mainTexture; }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class TextMesh : Component { public string text; }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("Play " + clip?.name + " at " + position); }
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public static class GUI
	{
		public static bool Button(Rect r, string text)
		{
			Vector3 m = Input.mousePosition;
			// Draws nothing. It returns true only in the frame of a Click's release, with the
			// mouse inside the rectangle, in the same coordinates as Input.mousePosition.
			return Input.released && m.x >= r.x && m.x <= r.x + r.width && m.y >= r.y && m.y <= r.y + r.height;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			if (file == null) return null;
			// Any file other than a prefab gives an empty Texture2D named by the path, whatever
			// type is asked for. A prefab gives an empty GameObject kept out of the scene.
			if (!file.EndsWith(".prefab")) return new Texture2D { name = path };
			GameObject prefab = new GameObject(path);
			Engine.objects.Remove(prefab);
			prefab.inScene = false;
			return prefab;
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static int loadedLevel;
		public static void LoadLevel(string name) { Engine.load = name; }
		public static void LoadLevel(int index) { Engine.load = Engine.scenes[index]; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public class WWW
	{
		public string error;
		public Texture2D texture;
		public WWW(string url)
		{
			try
			{
				// The whole download runs inside the constructor, so yielding it never waits. The
				// texture is an empty Texture2D named by the URL, not the decoded picture.
				byte[] data = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : new System.Net.Http.HttpClient().GetByteArrayAsync(url).Result;
				texture = new Texture2D { name = url };
			}
			catch (Exception e) { error = e.Message; }
		}
	}

	/// <summary>The host's side: runs the frames, clicks, and builds a scene's objects when it loads.</summary>
	public static class Engine
	{
		internal class Invoke { public MonoBehaviour owner; public string method; public float next, repeat; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; }

		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> Build;
		public static int frame;
		internal static List<Component> pending = new List<Component>();
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<GameObject> destroys = new List<GameObject>();
		internal static List<string> scenes = new List<string>();
		internal static string load;

		public static void Reset()
		{
			objects.ForEach(o => o.inScene = false);
			objects.Clear(); pending.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); scenes.Clear();
			frame = 0; load = null; Build = null; Input.held = Input.released = false;
		}

		internal static void Add(GameObject o) { objects.Add(o); o.inScene = true; }

		internal static bool Call(Component c, string method, object value = null)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
			return true;
		}

		// Runs a coroutine up to its next yield and keeps it while it has one.
		internal static void Step(Routine r)
		{
			routines.Remove(r);
			try { if (!r.body.MoveNext()) return; }
			catch (Exception e) { Console.WriteLine(e); return; }
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wake = wait != null ? Time.time + wait.seconds : Time.time + Time.deltaTime;
			routines.Add(r);
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.started && b.enabled).ToList();
		}

		public static void Frame()
		{
			List<Component> ready = pending.Where(c => c.gameObject.inScene && c.gameObject.activeSelf).ToList();
			pending.RemoveAll(ready.Contains);
			ready.ForEach(c => Call(c, "Awake"));
			ready.ForEach(c => { c.started = true; Call(c, "Start"); });
			foreach (MonoBehaviour b in Running()) Call(b, "Update");
			foreach (Invoke i in invokes.ToList())
				while (invokes.Contains(i) && i.owner.gameObject.inScene && i.next <= Time.time + 0.0001f)
				{
					i.next += i.repeat;
					Call(i.owner, i.method);
				}
			foreach (Routine r in routines.ToList())
				if (r.owner.gameObject.inScene && r.wake <= Time.time + 0.0001f) Step(r);
			foreach (MonoBehaviour b in Running()) Call(b, "OnGUI");
			destroys.ForEach(o => { objects.Remove(o); o.inScene = false; });
			destroys.Clear();
			if (load != null)
			{
				objects.Where(o => !o.kept).ToList().ForEach(o => { objects.Remove(o); o.inScene = false; });
				if (!scenes.Contains(load)) scenes.Add(load);
				Application.loadedLevelName = load;
				Application.loadedLevel = scenes.IndexOf(load);
				Console.WriteLine("Loaded scene " + load);
				load = null;
				Build?.Invoke(Application.loadedLevelName);
			}
			invokes.RemoveAll(i => !i.owner.gameObject.inScene);
			routines.RemoveAll(r => !r.owner.gameObject.inScene);
			frame++;
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--) Frame();
		}

		public static void Click(Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.held = true;
			Frame();
			Input.held = false;
			Input.released = true;
			Frame();
			Input.released = false;
		}
	}
}

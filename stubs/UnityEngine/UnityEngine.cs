// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): only the members that the game,
// its example and its tests call, in one static world. No rendering, physics or audio output.
// Engine, at the end, is the host's part and not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) { return a?.destroyed != false ? b?.destroyed != false : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// This stub destroys at once, so the object compares equal to null right away; Unity
		/// destroys it only after the current frame's updates.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
			{
				g.transform.parent?.children.Remove(g.transform);
				g.Kill();
			}
			else if (o != null)
			{
				o.destroyed = true;
				if (o is Component c)
					c.gameObject.components.Remove(c);
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			var t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return Engine.Live.OfType<T>().FirstOrDefault(); }

		// Copies a GameObject with its components and children; references inside the copy point at the copy.
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			// Only GameObjects can be copied here, because a component argument throws on this
			// cast; Unity copies the component's whole object and returns the copied component.
			var copy = ((GameObject)(Object)original).Clone(null, map);
			copy.name += "(Clone)";
			foreach (var c in map.Values.OfType<Component>())
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(c) is Object v && map.TryGetValue(v, out var mapped))
						f.SetValue(c, mapped);
			Engine.Wake(copy);
			return (T)(Object)copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, kept;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find(string name) { return Engine.objects.LastOrDefault(g => g.name == name && g.activeInHierarchy); }

		/// <summary>
		/// Deactivating calls no OnDisable in this stub, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			var was = activeInHierarchy;
			self = value;
			if (!was)
				Engine.Wake(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b)
				Engine.Enable(b);
			return c;
		}

		/// <summary>
		/// A message that no behaviour has is skipped silently here, whereas Unity by default logs
		/// a missing-receiver error.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (var b in components.OfType<Behaviour>().ToList())
				Engine.Send(b, method, value);
		}

		internal void Kill()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (var c in components)
				c.destroyed = true;
			foreach (var t in transform.children)
				t.gameObject.Kill();
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(name) { self = self };
			g.transform.SetParent(parent, false);
			g.transform.localPosition = transform.localPosition;
			map[this] = g;
			map[transform] = g.transform;
			foreach (var c in components.Where(c => !(c is Transform)))
			{
				var n = (Component)c.Copy();
				n.gameObject = g;
				if (n is Behaviour b)
					b.awoken = b.started = false;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var t in transform.children)
				t.gameObject.Clone(g.transform, map);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Transform parent { get; private set; }

		/// <summary>
		/// Position here is the sum of the local positions up the chain, ignoring rotation and
		/// scale, unlike Unity.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Translate(Vector3 by) { localPosition = localPosition + by; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var at = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
				position = at;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		/// <summary>
		/// Changing enabled calls no OnEnable or OnDisable in this stub, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string method, float time) { InvokeRepeating(method, time, 0); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Engine.invokes.Add(new Engine.Call { owner = this, method = method, due = Engine.now + time, repeat = repeatRate }); }
		public bool IsInvoking(string method) { return Engine.invokes.Any(c => c.owner == this && c.method == method); }

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2); } }
		public Vector3 max { get { return new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2); } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { Escape, K }

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, WP8Player }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds of game time here, while Unity measures the real
		/// frame interval.
		/// </summary>
		public static float deltaTime { get { return Engine.Step * timeScale; } }
		public static float time { get { return (float)Engine.now; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is a fixed 800 by 480 in this stub; Unity gives the real screen size.
		/// </summary>
		public const int width = 800, height = 480;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static RuntimePlatform platform { get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(string name)
		{
			var index = Engine.Scenes.FindIndex(s => s.name == name);
			if (index < 0)
				Debug.Log("Scene '" + name + "' couldn't be loaded");
			else
				LoadLevel(index);
		}

		public static void LoadLevel(int index)
		{
			Debug.Log("Load scene " + Engine.Scenes[index].name);
			foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
				Object.Destroy(g);
			loadedLevel = index;
			Engine.Build(Engine.Scenes[index].build);
		}

		/// <summary>
		/// Only records and logs the address, where Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Engine.LastURL = url;
			Debug.Log("Open " + url);
		}

		public static void Quit()
		{
			Engine.quit = true;
			Debug.Log("Quit");
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, aspect = (float)Screen.width / Screen.height;
		/// <summary>
		/// Returns the newest camera on an active object whatever its tag; Unity looks for an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>
		/// Does nothing here, so no animation state changes, unlike Unity.
		/// </summary>
		public void SetBool(string name, bool value) { }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>
		/// Only logs the clip's name and plays no sound, unlike Unity.
		/// </summary>
		public void Play()
		{
			if (!AudioListener.pause)
				Debug.Log("Sound " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Texture2D : Object
	{
		public int width, height;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name, texture = texture }; }
	}

	public class WWWForm
	{
		internal List<string> fields = new List<string>();
		public void AddField(string name, string value) { fields.Add(WWW.EscapeURL(name) + "=" + WWW.EscapeURL(value)); }
	}

	// Sends its request through the http_proxy setting read at each request, and has the answer when constructed.
	public class WWW
	{
		public string error, text;
		readonly string url;
		readonly byte[] bytes = new byte[0];

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, Encoding.UTF8.GetBytes(string.Join("&", form.fields)), null) { }

		/// <summary>
		/// The constructor blocks until the answer arrives or 10 seconds pass, while Unity's WWW
		/// starts the request and fills in its results later.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var proxy = Environment.GetEnvironmentVariable("http_proxy");
			var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
			using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
			foreach (var h in headers ?? new Dictionary<string, string>())
				request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			try
			{
				var response = client.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		// The width and height of the PNG it got.
		public Texture2D texture
		{
			// Holds only a size and no pixels, unlike Unity, which decodes the image.
			get
			{
				Func<int, int> at = i => bytes.Length < 24 ? 0 : bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
				return new Texture2D { name = url, width = at(16), height = at(20) };
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	// The host's part: the scenes, frames, key presses and what the stand-in keeps for it.
	public static class Engine
	{
		public const float Step = 0.02f;
		public static List<(string name, Action build)> Scenes = new List<(string, Action)>();
		public static string LastURL;
		public static bool quit;

		internal class Call
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Call> invokes = new List<Call>();
		static List<(Behaviour owner, IEnumerator routine)> coroutines = new List<(Behaviour, IEnumerator)>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static double now;
		static bool loading;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The components of the active objects, newest first.
		public static IEnumerable<Component> Live { get { return objects.AsEnumerable().Reverse().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList(); } }
		public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g.transform.parent == null).ToList(); } }

		public static void Press(KeyCode key) { pressed.Add(key); }

		public static void Run(float seconds)
		{
			for (var n = (int)Math.Round(seconds / Step); n > 0 && !quit; n--)
				Frame();
		}

		public static void Frame()
		{
			down = pressed;
			pressed = new HashSet<KeyCode>();
			now += Time.deltaTime;
			var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started))
				if (Alive(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (var b in live)
				if (Alive(b))
					Send(b, "Update");
			foreach (var c in invokes.Where(c => c.due <= now + 1e-6).OrderBy(c => c.due).ToList())
			{
				if (c.repeat > 0 && !c.owner.destroyed)
					c.due += c.repeat;
				else
					invokes.Remove(c);
				if (!c.owner.destroyed)
					Send(c.owner, c.method);
			}
			var waiting = coroutines;
			coroutines = new List<(Behaviour, IEnumerator)>();
			foreach (var (owner, routine) in waiting)
				if (!owner.destroyed)
					Resume(owner, routine);
		}

		// A new world: every object gone, time back to zero.
		public static void Reset()
		{
			foreach (var g in objects.ToList())
				g.Kill();
			invokes.Clear();
			coroutines.Clear();
			pressed.Clear();
			down.Clear();
			now = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			LastURL = null;
			quit = false;
		}

		// Takes an object out of the scene as an asset that only copies of it join.
		public static GameObject Prefab(GameObject g)
		{
			objects.Remove(g);
			foreach (var t in g.transform.children)
				Prefab(t.gameObject);
			return g;
		}

		internal static bool Alive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// Runs a routine to its next yield; whatever it waits for is done by the next frame.
		internal static void Resume(Behaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((owner, routine));
		}

		internal static void Build(Action build)
		{
			var first = objects.Count;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (var g in objects.Skip(first).Where(g => g.transform.parent == null).ToList())
				Wake(g);
		}

		internal static void Wake(GameObject g)
		{
			if (loading || !g.activeInHierarchy)
				return;
			foreach (var b in g.components.OfType<Behaviour>().ToList())
				Enable(b);
			foreach (var t in g.transform.children.ToList())
				Wake(t.gameObject);
		}

		internal static void Enable(Behaviour b)
		{
			if (loading || !b.gameObject.activeInHierarchy || b.destroyed)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.destroyed)
				Send(b, "OnEnable");
		}

		// Calls a message method, private or public, found by name.
		internal static void Send(Behaviour b, string method, object value = null)
		{
			var key = (b.GetType(), method);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			var p = m.GetParameters();
			var args = p.Length == 0 ? null : new[] { value == null || p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType) };
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Button : MonoBehaviour { }
}

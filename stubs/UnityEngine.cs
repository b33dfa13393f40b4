// Stand-in for the Unity engine: only the members the scripts call, and Engine, which runs their frames as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class ExecuteInEditMode : Attribute {}
	public class GUISkin {}
	public class Texture {}
	public class Texture2D : Texture { public static Texture2D whiteTexture = new Texture2D(); }
	public class GUIText { public string text = ""; }
	public class AssetBundle { public byte[] bytes; }
	public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public enum KeyCode { None, O }

	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero = new Vector2(0, 0);
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// Exact comparison in this stub, unlike Unity, which treats vectors within a tiny distance
		/// as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector2 v && this == v; }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 Normalize(Vector3 v)
		{
			float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			return length > 1E-05f ? new Vector3(v.x / length, v.y / length, v.z / length) : new Vector3(0, 0, 0);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		/// <summary>
		/// Default float formatting gives (0, 0, 1); Unity prints a fixed number of decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color black = new Color(0, 0, 0, 1);
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public static class Mathf
	{
		public static float Round(float f) { return MathF.Round(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed step per frame in this stub; Unity's deltaTime is the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime = 1f / 60;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static List<string> openedURLs = new List<string>();
		public static void OpenURL(string url) { openedURLs.Add(url); }
		/// <summary>
		/// Only records the name; Unity's LoadLevel replaces the scene and destroys objects not
		/// kept by DontDestroyOnLoad, which is why that method is empty here.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}

	public static class PlayerPrefs
	{
		public static SortedDictionary<string, object> stored = new SortedDictionary<string, object>();
		public static int GetInt(string key, int defaultValue) { return stored.TryGetValue(key, out object value) ? (int)value : defaultValue; }
		public static void SetInt(string key, int value) { stored[key] = value; }
		public static void SetString(string key, string value) { stored[key] = value; }
	}

	public static class Input
	{
		public static Vector2? click;
		public static KeyCode keyUp;
		public static float horizontal, vertical;
		public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
		/// <summary>
		/// Returns the set value unchanged; Unity smooths keyboard axes toward the pressed value
		/// over several frames.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if(axisName == "Horizontal")
				return horizontal;
			else if(axisName == "Vertical")
				return vertical;
			return 0;
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 forward;
	}

	public class Object
	{
		/// <summary>
		/// Only a GameObject leaves the scene here; passing a component does nothing, while Unity
		/// would remove that component.
		/// </summary>
		public static void Destroy(Object obj) { Engine.objects.Remove(obj as GameObject); }
		public static void DontDestroyOnLoad(Object target) {}
	}

	public class GameObject : Object
	{
		public Transform transform = new Transform();
		public List<MonoBehaviour> components = new List<MonoBehaviour>();
		public GameObject() { Engine.objects.Add(this); }
		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class MonoBehaviour : Object
	{
		public bool enabled = true;
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			if(coroutine.Step())
				coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal int frame;
		internal float wakeTime;

		internal bool Step()
		{
			if(!routine.MoveNext())
				return false;
			frame = Engine.frameCount;
			// Only WaitForSeconds delays a resume; any other yielded value, such as a WWW, resumes
			// next frame, whereas Unity waits for a WWW to finish.
			wakeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			return true;
		}
	}

	public class WWW
	{
		public bool isDone;
		public float progress;
		public string error;
		public AssetBundle assetBundle;

		/// <summary>
		/// Ignores version and caches nothing, unlike Unity, which reuses a cached bundle of the
		/// same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW download = new WWW();
			Task.Run(() => download.Download(url));
			return download;
		}

		async Task Download(string url)
		{
			try
			{
				using HttpClient client = new HttpClient();
				using HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
				response.EnsureSuccessStatusCode();
				long length = response.Content.Headers.ContentLength ?? 0;
				Stream stream = await response.Content.ReadAsStreamAsync();
				MemoryStream bytes = new MemoryStream();
				byte[] buffer = new byte[8192];
				int read;
				while((read = await stream.ReadAsync(buffer)) > 0)
				{
					bytes.Write(buffer, 0, read);
					if(length > 0)
						progress = (float)bytes.Length / length;
				}
				assetBundle = new AssetBundle { bytes = bytes.ToArray() };
				progress = 1;
			}
			catch(Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static bool changed;
		public static Color color;
		public static List<string> drawn = new List<string>();
		static Vector2 origin;

		static Rect Place(Rect rect) { return new Rect(rect.x + origin.x, rect.y + origin.y, rect.width, rect.height); }

		static Rect Draw(string control, Rect rect)
		{
			rect = Place(rect);
			drawn.Add(control + " " + rect);
			return rect;
		}

		static bool Clicked(Rect rect)
		{
			if(Input.click == null || !rect.Contains(Input.click.Value))
				return false;
			Input.click = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Clicked(Draw("Button \"" + text + "\"", position)); }
		public static void Label(Rect position, string text) { Draw("Label \"" + text + "\"", position); }
		public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture alpha " + color.a, position); }

		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			Rect placed = Place(position);
			float cell = placed.width / texts.Length;
			for(int i = 0; i < texts.Length; i++)
			{
				if(Clicked(new Rect(placed.x + i * cell, placed.y, cell, placed.height)))
				{
					selected = i;
					changed = true;
				}
			}
			drawn.Add("Toolbar " + string.Join(" ", texts.Select((text, i) => i == selected ? "[" + text + "]" : text)) + " " + placed);
			return selected;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Rect placed = Draw("Window \"" + text + "\"", clientRect);
			origin = new Vector2(placed.x, placed.y);
			func(id);
			origin = Vector2.zero;
			return clientRect;
		}
	}

	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static int frameCount;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static List<MonoBehaviour> Behaviours() { return objects.SelectMany(o => o.components).ToList(); }

		public static void Reset()
		{
			objects.Clear();
			frameCount = 0;
			Time.time = 0;
			Application.loadedLevelName = null;
			Application.openedURLs.Clear();
			Input.horizontal = Input.vertical = 0;
		}

		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			foreach(MonoBehaviour behaviour in Behaviours())
			{
				if(behaviour.enabled && !behaviour.started)
				{
					behaviour.started = true;
					if(behaviour.GetType().GetMethod("Start", Members)?.Invoke(behaviour, null) is IEnumerator routine)
						behaviour.StartCoroutine(routine);
				}
			}
			foreach(MonoBehaviour behaviour in Behaviours())
				foreach(Coroutine coroutine in behaviour.coroutines.ToList())
					if(coroutine.frame < frameCount && coroutine.wakeTime <= Time.time && !coroutine.Step())
						behaviour.coroutines.Remove(coroutine);
			GUI.drawn.Clear();
			foreach(MonoBehaviour behaviour in Behaviours())
			{
				if(behaviour.enabled && behaviour.started)
				{
					GUI.changed = false;
					GUI.color = new Color(1, 1, 1, 1);
					behaviour.GetType().GetMethod("OnGUI", Members)?.Invoke(behaviour, null);
				}
			}
			Input.click = null;
			Input.keyUp = KeyCode.None;
		}
	}
}

// Stand-in for the Unity engine, not the engine: the running part (levels, frames, messages) and the
// static services the scripts call, with only the members they use.
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new();
		public static List<(string name, Action build)> levels = new();
		public static List<string> drawn = new();
		public static bool quit;
		internal static string load;
		internal static List<Object> doomed = new();

		static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		internal static void Call(MonoBehaviour b, string message, object arg = null)
		{
			var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, m.GetParameters().Length > 0 ? new[] { arg } : null);
		}

		public static void Frame(float seconds)
		{
			drawn.Clear();
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Bodies move here only by their velocity; Unity's Rigidbody also applies gravity by
			// default.
			foreach (var o in objects)
				if (o.GetComponent<Rigidbody>() is Rigidbody r)
					o.transform.position += r.velocity * Time.deltaTime;
			foreach (var b in Scripts())
			{
				if (!b.started)
					Call(b, "Start");
				b.started = true;
				Call(b, "Update");
			}
			foreach (var b in Scripts())
				b.RunCoroutines();
			foreach (var b in Scripts())
			{
				GUI.depth = 0;
				GUI.color = Color.white;
				Call(b, "OnGUI");
			}
			Input.anyKey = Input.fire1 = false;
			Input.key = null;
			Input.touches = new Touch[0];
			Input.acceleration = default;
			foreach (var o in doomed)
				if (o is Component c)
					c.gameObject.components.Remove(c);
				else
					objects.Remove((GameObject)o);
			doomed.Clear();
			if (load != null)
				Load(load);
		}

		public static void Load(string name)
		{
			load = null;
			int index = levels.FindIndex(l => l.name == name);
			if (index < 0)
			{
				Console.WriteLine("error: no level " + name);
				return;
			}
			objects.RemoveAll(o => !o.keep);
			levels[index].build();
			Console.WriteLine("loaded " + name);
			foreach (var b in Scripts())
				Call(b, "OnLevelWasLoaded", index);
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static bool anyKey, fire1;
		public static KeyCode? key;
		public static Vector3 mousePosition, acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool GetKey(KeyCode k) => key == k;
		public static bool GetButtonDown(string button) => fire1 && button == "Fire1";
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public static class Application
	{
		public static int levelCount => Engine.levels.Count;
		public static void LoadLevel(string name) => Engine.load = name;
		public static void Quit()
		{
			Engine.quit = true;
			Console.WriteLine("quit");
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
	}

	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> Read() => File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new();
		public static bool HasKey(string key) => Read().ContainsKey(key);
		public static int GetInt(string key) => Read().TryGetValue(key, out var v) ? int.Parse(v) : 0;
		/// <summary>
		/// Each set rewrites a text file beside the program at once; Unity writes prefs to disk
		/// only on PlayerPrefs.Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			var prefs = Read();
			prefs[key] = value.ToString();
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Returns a blank new object named for the path if a matching file exists; Unity returns
		/// the loaded asset.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(dir) || Directory.GetFiles(dir, path + ".*").Length == 0)
				return null;
			var asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}
	}

	public static class Random
	{
		static System.Random random = new();
		/// <summary>
		/// Unity's float Range can return max; this one never does.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) => until = Time.time + seconds;
	}
}

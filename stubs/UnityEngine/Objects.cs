// Stand-in for the Unity engine, not the engine: game objects and the components the scripts use.
using System.Collections;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		public static void Destroy(Object obj) => Engine.doomed.Add(obj);
		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new();
		internal bool keep;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(typeof(Transform));
			foreach (var t in types)
				AddComponent(t);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Transform transform => GetComponent<Transform>();
		public AudioSource audio => GetComponent<AudioSource>();
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

		/// <summary>
		/// A method that no script has is skipped silently; Unity's SendMessage logs an error by
		/// default when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		List<IEnumerator> routines = new();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add(routine);
		}

		internal void RunCoroutines()
		{
			foreach (var r in routines.ToList())
				if (!(r.Current is WaitForSeconds w) || Time.time >= w.until)
				{
					routines.Remove(r);
					StartCoroutine(r);
				}
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localEulerAngles, localScale = new Vector3(1, 1, 1);

		public Vector3 forward
		{
			get
			{
				double x = localEulerAngles.x * Math.PI / 180, y = localEulerAngles.y * Math.PI / 180;
				return new Vector3((float)(Math.Cos(x) * Math.Sin(y)), (float)-Math.Sin(x), (float)(Math.Cos(x) * Math.Cos(y)));
			}
		}

		/// <summary>
		/// Adds to each Euler angle and wraps the result into [0, 360), so 10 plus -30 gives 340;
		/// Unity's Rotate composes rotations instead.
		/// </summary>
		public void Rotate(Vector3 eulers)
		{
			var a = localEulerAngles + eulers;
			localEulerAngles = new Vector3(Wrap(a.x), Wrap(a.y), Wrap(a.z));
		}

		static float Wrap(float angle) => (angle % 360 + 360) % 360;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new();
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		float end;
		public bool isPlaying => Time.time < end;

		public void Play()
		{
			end = Time.time + clip.length;
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class AudioListener : Component { }

	public class GUILayer : Component { }

	public class Camera : Component
	{
		public float depth;
		/// <summary>
		/// Returns the first object that has any camera; Unity's Camera.main is the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Texture : Object { }

	public class Texture2D(int width, int height) : Texture
	{
		public int width = width, height = height;
	}

	public class Font : Object { }

	public class Collision
	{
		public GameObject gameObject;
	}
}

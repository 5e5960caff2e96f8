// The host's part, in place of the Unity editor and player: builds the two levels' objects as their
// scenes would hold them (art and sounds are blank placeholders), runs the stand-in engine's frames at
// 60 a second and feeds it the player's typed input, one command a line.
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Runs commands until input ends or a script quits; a failing command prints its message and
	/// the loop goes on. Script methods are invoked through reflection, which wraps their
	/// exceptions, so the inner exception's message is the one shown.
	/// </summary>
	public static void Main(string[] args)
	{
		Boot(args);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
	}

	/// <summary>
	/// The order sets the index that scripts get in OnLevelWasLoaded: Splash is 0 and CoinToss is
	/// 1.
	/// </summary>
	public static void Boot(params string[] args)
	{
		Engine.levels = new() { ("Splash", () => Splash(args)), ("CoinToss", CoinToss) };
		Engine.Load("Splash");
	}

	static void Splash(string[] args)
	{
		new GameObject("Intro Camera", typeof(Camera), typeof(AudioListener), typeof(GUILayer));
		var splash = new GameObject("Splash").AddComponent<SplashScreen>();
		splash.splashLogo = new Texture2D(200, 100) { name = "logo" };
		splash.levelToLoad = "CoinToss";
		Screen.width = 800;
		Screen.height = 600;
		// Each arg is name=value, split at the first '=' only. screen=300x600 sets the screen
		// size. Any other name sets the public SplashScreen field of that name, with enums parsed
		// by member name, so levelToLoad= gives an empty string. An arg without '=', or with an
		// unknown field name, throws out of Boot.
		foreach (var arg in args.Select(a => a.Split('=', 2)))
			if (arg[0] == "screen")
			{
				var size = arg[1].Split('x');
				(Screen.width, Screen.height) = (int.Parse(size[0]), int.Parse(size[1]));
			}
			else
			{
				var field = typeof(SplashScreen).GetField(arg[0]);
				field.SetValue(splash, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, arg[1]) : Convert.ChangeType(arg[1], field.FieldType));
			}
	}

	static void CoinToss()
	{
		new GameObject("Main Camera", typeof(Camera), typeof(AudioListener), typeof(GUILayer));
		var coin = new GameObject("Coin", typeof(Rigidbody), typeof(Renderer), typeof(AudioSource));
		coin.transform.localEulerAngles = new Vector3(90, 0, 0);
		coin.audio.clip = new AudioClip { name = "toss", length = 1 };
		var toss = coin.AddComponent<TossTheCoin>();
		// Each public Texture field gets a blank texture named after the field, and that name is
		// what the printed coin line shows.
		foreach (var field in typeof(TossTheCoin).GetFields().Where(f => f.FieldType == typeof(Texture)))
			field.SetValue(toss, new Texture2D(64, 64) { name = field.Name });
		// An x of -100 marks a label as hidden; Run prints only the labels that have been moved
		// elsewhere.
		foreach (var name in new[] { "HEADS", "tails" })
			new GameObject(name).transform.position = new Vector3(-100, 0, 0);
		foreach (var name in new[] { "TableTop", "Plane" })
			new GameObject(name, typeof(AudioSource)).audio.clip = new AudioClip { name = name, length = 1 };
	}

	public static void Run(string line)
	{
		// The appended empty word keeps word[0] valid for a blank line. Point flips the typed
		// top-down y to the engine's bottom-up y: at height 600, "click 400 100" gives (400, 500).
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		float At(int i) => float.Parse(word[i]);
		Vector3 Point() => new Vector3(At(1), Screen.height - At(2), 0);
		var coin = GameObject.Find("Coin");
		switch (word[0])
		{
			case "frames":
				for (int i = int.Parse(word[1]); i > 0; i--)
					Engine.Frame(1 / 60f);
				break;
			// Input commands set their state and fall through to a single frame; Engine.Frame
			// clears the input at the end, so each input lasts exactly one frame.
			case "click":
				Input.mousePosition = Point();
				Input.fire1 = true;
				goto case "frame";
			case "tap":
				Input.touches = new[] { new Touch { position = new Vector2(Point().x, Point().y) } };
				Input.fire1 = true;
				goto case "frame";
			case "tilt":
				Input.acceleration = new Vector3(At(1), At(2), At(3));
				goto case "frame";
			case "esc":
				Input.key = KeyCode.Escape;
				goto case "key";
			case "key":
				Input.anyKey = true;
				goto case "frame";
			case "frame":
				Engine.Frame(1 / 60f);
				break;
			case "start":
				GameObject.Find("Splash").GetComponent<SplashScreen>().StartSplash();
				break;
			case "gizmos":
				Engine.objects.ForEach(o => o.SendMessage("OnDrawGizmos"));
				break;
			case "hit":
				coin.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find(word[1]) ?? throw new ArgumentException("no " + word[1]) });
				coin.GetComponent<Rigidbody>().velocity = default;
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				return;
		}
		Engine.drawn.ForEach(Console.WriteLine);
		// The coin is found again because the frame may have reloaded the level, which leaves the
		// old coin gone.
		coin = GameObject.Find("Coin");
		if (coin == null)
			return;
		Console.WriteLine($"coin {coin.GetComponent<Renderer>().material.mainTexture?.name} x {coin.transform.localEulerAngles.x:0.##}");
		foreach (var label in new[] { "HEADS", "tails" }.Select(GameObject.Find).Where(l => l.transform.position.x != -100))
			Console.WriteLine($"{label.name} at {label.transform.position} scale {label.transform.localScale}");
	}
}

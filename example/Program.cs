// The start: does the engine's part. It builds the splash scene (0) and the level scene (1) in
// code, as their scene files would, registers them with the engine stand-in and plays the
// commands typed on standard input, one a line, printing what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One frame at 60 frames a second; wait turns seconds into whole frames of this length, so
	/// wait 0.5 runs 30 frames.
	/// </summary>
	const float FrameLength = 1 / 60f;

	// The level scene's objects that the commands, the status line and the tests reach.
	public static Hand hand;
	static Collider2D handCollider, spiderCollider;
	public static LevelManager level;
	static OrbitGizmo gizmo;
	public static Transform testObject;

	public static void Main()
	{
		Start(0);
		Console.WriteLine(Status());
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			// As in the engine, an exception in a script is logged and the game goes on.
			try
			{
				Console.WriteLine(Play(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("exception: " + e.Message);
			}
		}
		// Input that ends without a quit command still quits, so the game's own quit handling runs
		// as it would on closing.
		if (!Engine.HasQuit)
			Console.WriteLine(Play("quit"));
	}

	public static void Start(int scene)
	{
		// Both builders are registered before Engine.Start, which drops an earlier run's objects
		// and then loads the scene by looking it up in this table.
		Engine.Register(0, () => new GameObject("Splash").AddComponent<SplashScreen>());
		Engine.Register(1, BuildLevel);
		Engine.Start(scene);
		// One frame runs at once, so Start and the first Update have run before the first status
		// is printed.
		Engine.Frame(FrameLength);
	}

	/// <summary>
	/// Inside a scene builder the engine is building, so SetActive(false) here only records the
	/// flag, and such objects are not woken when the build ends.
	/// </summary>
	static GameObject Add(string name, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(active);
		return gameObject;
	}

	/// <summary>
	/// Runs inside Engine.Load while building is set, so no component gets Awake or OnEnable until
	/// this returns; that lets every field be wired first, as a scene file would have them before
	/// the engine wakes it.
	/// </summary>
	static void BuildLevel()
	{
		Camera camera = Add("Main Camera").AddComponent<Camera>();
		camera.backgroundColor = new Color(0.192f, 0.302f, 0.475f);

		GameObject pumpkin = Add("Pumpkin");
		SpriteRenderer pumpkinRenderer = pumpkin.AddComponent<SpriteRenderer>();
		pumpkinRenderer.sprite = new Sprite { name = "pumpkin" };
		gizmo = pumpkin.AddComponent<OrbitGizmo>();

		GameObject handObject = Add("Hand");
		handObject.transform.position = new Vector3(0, 2.3f, 0);
		handCollider = handObject.AddComponent<Collider2D>();
		hand = handObject.AddComponent<Hand>();
		hand.myHinge = handObject.AddComponent<HingeJoint2D>();
		hand.myRigidbody = handObject.AddComponent<Rigidbody2D>();
		hand.anim = handObject.AddComponent<Animator>();
		hand.motorSpeed = 150;

		hand.spider = Add("Spider");
		hand.spider.tag = "Spider";
		spiderCollider = hand.spider.AddComponent<Collider2D>();
		hand.spiderRenderer = hand.spider.AddComponent<SpriteRenderer>();
		Spider spider = hand.spider.AddComponent<Spider>();
		spider.pumpkinTransform = pumpkin.transform;
		spider.handTransform = handObject.transform;
		spider.handJoint = hand.myHinge;

		hand.bloodSpatter = Add("Blood", false);
		hand.bloodSpatter.AddComponent<SpriteRenderer>();
		hand.bloodSpatter.AddComponent<Blood>();

		Add("Game manager").AddComponent<GameManager>();
		level = Add("Level manager").AddComponent<LevelManager>();
		level.gameCamera = camera;
		level.pumkinRenderer = pumpkinRenderer;
		level.gameOverPumpkin = new Sprite { name = "burnt pumpkin" };
		level.fire = Add("Fire", false);
		level.levelNumber = Add("Level label").AddComponent<Text>();
		level.spiderNumber = Add("Spider label").AddComponent<Text>();
		level.exitPanel = Add("Exit panel", false);
		level.helpPanel = Add("Help panel", false);
		level.creditsPanel = Add("Credits panel", false);
		level.fxButton = Add("Sound button", false);
		level.fxToggle = level.fxButton.AddComponent<Toggle>();
		level.shareButton = Add("Share button", false);
		level.helpButton = Add("Help button", false);
		level.leaderboardButton = Add("Leaderboard button", false);
		level.achievementsButton = Add("Achievements button", false);

		GameObject audio = Add("Audio");
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		audioManager.myAudioSource = audio.AddComponent<AudioSource>();
		audioManager.fxClips = new[] { new AudioClip { name = "crush" }, new AudioClip { name = "miss" } };

		Add("Ads").AddComponent<AdManager>();
		testObject = Add("Test object").transform;
		testObject.position = new Vector3(3, 0, 0);
		testObject.gameObject.AddComponent<TestScript>();
	}

	// Does what the engine would for one command and returns the status line.
	public static string Play(string line)
	{
		// Extra spaces are ignored; an empty line has no first word and falls to the unknown
		// command case.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		// Read before the command runs; commands that need the level are ignored on the splash
		// scene but still let a frame pass.
		bool inLevel = Engine.Scene == 1;
		switch (words.FirstOrDefault())
		{
			case "tap":
				if (inLevel)
					hand.OnTouch();
				break;
			case "enter":
			case "exit":
				if (inLevel)
					Engine.Contact(handCollider, spiderCollider, words[0] == "enter");
				break;
			case "back":
				// The key stays down only through the next frame, whose end clears it.
				Engine.PressKey(KeyCode.Escape);
				break;
			case "press":
				if (!Press(words))
					return "unknown button: " + line;
				break;
			case "wait":
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
					return "wait needs seconds: " + line;
				// Seconds become whole frames, at least one: wait 1.9 is 1.9 × 60 = 114 frames,
				// and wait 0 still runs 1.
				frames = Math.Max(1, (int)Math.Round(seconds / FrameLength));
				break;
			case "gizmos":
				if (inLevel)
					Engine.DrawGizmos(gizmo);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				return "unknown command: " + line;
		}
		for (int frame = 1; frame < frames; frame++)
			Engine.Frame(FrameLength);
		// A scene loaded at the end of a frame starts in the next one.
		while (Engine.Frame(FrameLength))
		{
		}
		return Engine.HasQuit ? "quit: saved and closed" : Status();
	}

	// A UI button: calls the named public method of that component in the scene.
	static bool Press(string[] words)
	{
		// The button is written as Type.Method, so anything without exactly one dot counts as
		// unknown.
		string[] names = words.Length > 1 ? words[1].Split('.') : new string[0];
		if (names.Length != 2)
			return false;
		// The first component in scene order whose class name matches; destroyed objects are no
		// longer in the list.
		Component target = Engine.Components.FirstOrDefault(c => c.GetType().Name == names[0]);
		MethodInfo method = target?.GetType().GetMethod(names[1]);
		if (method == null)
			return false;
		// Further words fill the parameters in order, converted with the invariant culture, and
		// missing ones take their defaults: press AudioManager.PlaySpiderCrush 0 passes 0.
		// DoNotWrapExceptions lets a script's exception reach Main with its own message.
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Select((p, i) => i + 2 < words.Length
			? Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray(), null);
		return true;
	}

	public static string Status()
	{
		if (Engine.Scene == 0)
			return "scene 0: splash";
		string Shown(GameObject o) => o.activeSelf ? "on" : "off";
		// Reads the objects of the last scene 1 build; numbers use the invariant culture, so the
		// line the tests match is the same in any locale.
		return $"scene 1: {GameManager.currentGameState} | {level.levelNumber.text} | spiders {level.spiderNumber.text}" +
			$" | spider {hand.spider.transform.position} {(hand.spiderRenderer.enabled ? "shown" : "hidden")}" +
			$" | motor {hand.myHinge.motor.motorSpeed.ToString(CultureInfo.InvariantCulture)} | camera {level.gameCamera.backgroundColor} | pumpkin {level.pumkinRenderer.sprite.name}" +
			$" | fire {Shown(level.fire)} blood {Shown(hand.bloodSpatter)} | panels exit {Shown(level.exitPanel)} help {Shown(level.helpPanel)} credits {Shown(level.creditsPanel)}" +
			$" | buttons sound {Shown(level.fxButton)} (toggle {(level.fxToggle.isOn ? "on" : "off")}) share {Shown(level.shareButton)} help {Shown(level.helpButton)}" +
			$" leaderboard {Shown(level.leaderboardButton)} achievements {Shown(level.achievementsButton)}" +
			$" | time {Time.timeScale.ToString(CultureInfo.InvariantCulture)} | muted {(AudioManager.instance.myAudioSource.mute ? "yes" : "no")} | test object {testObject.position}";
	}
}

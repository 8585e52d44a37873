// The host's part that Unity's editor and engine play: builds each scene's objects in code, as the
// scene files would, and runs frames of 1/60 s from commands read one a line from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the command loop, the state printout and one builder per scene. Start must run before
/// Command, because it registers the builders that Host.Frame looks up when a load is pending.
/// </summary>
public static class Player
{
	const float FrameLength = 1f / 60;
	const string Usage = "commands: tap [NAME] | swipe up|down|left|right | back | wait SECONDS | online | offline";
	/// <summary>
	/// Every swipe starts here and ends 200 units away, four times SwipeManager's default
	/// minSwipeLength of 50, so it never counts as a tap.
	/// </summary>
	static readonly Vector2 Middle = new Vector2(360, 640);
	/// <summary>
	/// A bare tap lands here, where no Collider2D from these builders reaches: icons sit at y 350
	/// or lower, with boxes 100 units high.
	/// </summary>
	static readonly Vector2 EmptyPlace = new Vector2(360, 1200);

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "SplashScene", true);
		string line;
		// The loop ends at end of input, or once Application.Quit has set Host.Quitting during a
		// frame; the flag is checked before each read.
		while (!Host.Quitting && (line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	// Loads the first scene; online is read by the ad request of the first frame.
	public static void Start(string scene, bool online)
	{
		// Builders are keyed by method name, so a scene name must match a method here exactly; an
		// unknown name makes Host.Frame throw KeyNotFoundException.
		Action[] scenes = { SplashScene, GameScene, GameOverScene, GameOverSceneNoAd, HowToScene, ScoreScene, BasicsScene, SequencesScene };
		foreach (var build in scenes) {
			Host.Register(build.Method.Name, build);
		}
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		SceneManager.LoadScene(scene);
		// LoadScene only records the name. This frame destroys the objects that are not kept, runs
		// the builder, then sends Start and Update, so nothing exists to print before it.
		Host.Frame(FrameLength);
		Print();
	}

	public static void Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var verb = words.Length > 0 ? words[0] : "";
		// A target is looked up only in two-word commands; a name with a space, such as Main
		// Camera, splits into three words and can never be tapped.
		var target = words.Length == 2 ? Host.Objects.FirstOrDefault(o => o.activeSelf && o.name == words[1]) : null;
		var swipes = new[] { "up", "down", "left", "right" };
		float seconds = 0;
		// && binds tighter than ||, so this branch takes a bare tap or a tap on an active object
		// found by name; an unmatched name falls through to the usage text.
		if (verb == "tap" && words.Length == 1 || verb == "tap" && target) {
			Vector2 place = target ? (Vector2) target.transform.position : EmptyPlace;
			// Each Touch runs its own frame, because Host.Frame clears Input.touch at its end;
			// Began and Ended therefore reach scripts on two separate frames.
			Touch(place, TouchPhase.Began);
			Touch(place, TouchPhase.Ended);
		} else if (verb == "swipe" && words.Length == 2 && swipes.Contains(words[1])) {
			int way = Array.IndexOf(swipes, words[1]);
			// Indexes 0 to 3 map up, down, left and right to a 100-unit step. For left, the touch
			// goes (360,640), then (260,640), then (160,640).
			var step = new Vector2(way == 2 ? -100 : way == 3 ? 100 : 0, way == 0 ? 100 : way == 1 ? -100 : 0);
			Touch(Middle, TouchPhase.Began);
			Touch(new Vector2(Middle.x + step.x, Middle.y + step.y), TouchPhase.Moved);
			Touch(new Vector2(Middle.x + 2 * step.x, Middle.y + 2 * step.y), TouchPhase.Ended);
		} else if (verb == "back" && words.Length == 1) {
			Host.Press(KeyCode.Escape);
			Host.Frame(FrameLength);
		} else if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds) && seconds >= 0) {
			// The frame count is seconds times 60, rounded: wait 0.5 runs 30 frames, wait 0.01
			// runs 1 (0.6 rounds up), and wait 0.005 runs none.
			for (int frame = 0; frame < Math.Round(seconds / FrameLength); frame++) {
				Host.Frame(FrameLength);
			}
		} else if ((verb == "online" || verb == "offline") && words.Length == 1) {
			// No frame runs here; the next ad load reads the new reachability.
			Application.internetReachability = verb == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		} else {
			Console.WriteLine(Usage);
			return;
		}
		// A load requested during the command's frames is applied at the start of the next frame,
		// and the loop also follows a load that the new scene itself requests.
		while (Host.Loading) {
			Host.Frame(FrameLength);
		}
		Print();
	}

	static void Touch(Vector2 position, TouchPhase phase)
	{
		Host.Touch(position, phase);
		Host.Frame(FrameLength);
	}

	static void Print()
	{
		var sound = SoundManager.instance ? SoundManager.instance.efxSource : null;
		var heard = !sound ? "none" : sound.mute ? "muted" : sound.isPlaying ? sound.clip.name : "none";
		Console.WriteLine($"== {Host.Scene}  background {Hex(Camera.main.backgroundColor)}  sound {heard}");
		// Objects print in creation order, including ones kept over loads, such as the [DOTween]
		// runner.
		foreach (var go in Host.Objects.Where(o => o.activeSelf)) {
			var t = go.transform;
			var line = $"  {go.name} at {Show(t.position)} rotation {Show(t.eulerAngles)} scale {Show(t.localScale)}";
			var text = go.GetComponent<Text>();
			var sprite = go.GetComponent<SpriteRenderer>();
			var image = go.GetComponent<Image>();
			var particle = go.GetComponent<ParticleSystem>();
			if (text) line += $"  text \"{text.text}\" {Hex(text.color)}";
			if (sprite) line += $"  sprite {Hex(sprite.color)}";
			if (image) line += $"  image {Hex(image.color)} fill {image.fillAmount:0.##}";
			if (particle) line += $"  particles {Hex(particle.main.startColor)}";
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// Each value gets two decimals at most, and one that is zero or rounds to zero prints 0, so
	/// -0.001 shows as 0, not -0.
	/// </summary>
	static string Show(Vector3 v) => $"({v.x:0.##;-0.##;0}, {v.y:0.##;-0.##;0}, {v.z:0.##;-0.##;0})";

	static string Hex(Color color)
	{
		// The conversion clamps each channel to 0..1 and rounds it on a 255 scale to even: 0.5
		// gives 127.5, printed 80.
		Color32 c = color;
		return $"#{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}";
	}

	static GameObject Make(string name, float x, float y)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// AddComponent sends Awake and OnEnable before the builder sets the returned component's
	/// fields. Those fields are in place by Start, which Host.Frame sends after the builder
	/// returns.
	/// </summary>
	static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new() => Make(name, x, y).AddComponent<T>();

	static GameObject Label(string name, string text, float x, float y)
	{
		var go = Make(name, x, y);
		go.AddComponent<Text>().text = text;
		return go;
	}

	/// <summary>
	/// The Collider2D is a 100-by-100 box around (x, y); an untappable icon is never found by
	/// OverlapPoint.
	/// </summary>
	static GameObject Icon(string name, float x, float y, bool tappable = true)
	{
		var go = Make(name, x, y);
		go.AddComponent<SpriteRenderer>();
		if (tappable) {
			go.AddComponent<Collider2D>();
		}
		return go;
	}

	static void SplashScene()
	{
		Add<Camera>("Main Camera");
		Add<GameManager>("GameManager");
		var sound = Add<SoundManager>("SoundManager");
		sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
		sound.efxSplash = new AudioClip { name = "efxSplash" };
		sound.efxMenu = new AudioClip { name = "efxMenu" };
		var tap = Add<TapToStart>("TapToStart");
		tap.tapToStart = Label("tap-to-start", "TAP TO START", 360, 400).GetComponent<Text>();
		tap.SoundOn = Icon("sound-on-icon", 120, 120);
		// Both sound icons share (120,120). OverlapPoint returns the first active collider in
		// creation order, so sound-on-icon is hit whenever it is active.
		tap.SoundOff = Icon("sound-off-icon", 120, 120);
		Icon("info-icon", 360, 120);
		Icon("score-icon", 600, 120);
	}

	static void GameScene()
	{
		Add<Camera>("Main Camera");
		Add<SwipeManager>("SwipeManager");
		var arrowObject = Make("arrow", 360, 640);
		// The SpriteRenderer is added before Arrow, so it already exists when Arrow gets Awake and
		// OnEnable.
		arrowObject.AddComponent<SpriteRenderer>();
		var arrow = arrowObject.AddComponent<Arrow>();
		arrow.obj_Arrow = arrowObject;
		arrow.particle = Add<ParticleSystem>("particle", 360, 640);
		arrow.line_left = Add<Image>("line_left", 40, 640);
		arrow.line_right = Add<Image>("line_right", 680, 640);
		arrow.objTxtScore = Label("score", "0", 360, 1000);
		arrow.objTxtBestScore = Label("best-score", "", 360, 1150);
		arrow.objTxtBonus = Label("bonus", "", 360, 395);
	}

	static void GameOverScene()
	{
		Add<Camera>("Main Camera");
		var over = Add<GameOverScript>("GameOverScript");
		over.objTxtGameOverScore = Label("score", "", 360, 900);
		over.objTxtContinue = Label("continue", "CONTINUE?", 360, 700);
		over.objTxtContinue2 = Label("continue2", "TAP TO WATCH A VIDEO", 360, 600);
		over.objTxtContinue3 = Label("continue3", "AND KEEP YOUR SCORE", 360, 500);
		over.objRestartIconRenderer = Icon("restart-icon", 200, 200);
		// This icon has no collider, so a tap at its place hits nothing.
		over.objVideoIconLeftRenderer = Icon("video-icon", 360, 350, false);
		over.objExitIconRenderer = Icon("exit-icon", 520, 200);
	}

	static void GameOverSceneNoAd()
	{
		Add<Camera>("Main Camera");
		var over = Add<GameOverScriptNoAd>("GameOverScriptNoAd");
		over.objTxtGameOverScore = Label("score", "", 360, 900);
		over.objTxtContinue2 = Label("continue2", "GAME OVER", 360, 600);
		over.objRestartIconRenderer = Icon("restart-icon", 200, 200);
		over.objExitIconRenderer = Icon("exit-icon", 520, 200);
	}

	static void HowToScene()
	{
		Add<Camera>("Main Camera");
		var howTo = Add<HowToScript>("HowToScript");
		howTo.txtHeader = Label("header", "HOW TO PLAY", 360, 1100).GetComponent<Text>();
		howTo.txtHowToColored = Label("how-to-colored", "SWIPE THE WAY THE ARROW POINTS", 360, 800).GetComponent<Text>();
		howTo.txtHowToBlack = Label("how-to-black", "ON COLOURED GROUND, SWIPE THE OTHER WAY", 360, 500).GetComponent<Text>();
	}

	static void ScoreScene()
	{
		Add<Camera>("Main Camera");
		var scores = Add<ScoreScript>("ScoreScript");
		scores.objTxtTopScore = Label("top-score-label", "TOP SCORE", 360, 1000);
		scores.objTopScore = Label("top-score", "", 360, 900);
		scores.objTxtLastScore = Label("last-score-label", "LAST SCORE", 360, 700);
		scores.objLastScore = Label("last-score", "", 360, 600);
	}

	static void BasicsScene()
	{
		Add<Camera>("Main Camera");
		var cubeA = Make("cubeA", 0, 1);
		var cubeB = Make("cubeB", 0, -1);
		var basics = Add<Basics>("Basics");
		basics.cubeA = cubeA.transform;
		basics.cubeB = cubeB.transform;
	}

	static void SequencesScene()
	{
		Add<Camera>("Main Camera");
		var cube = Make("cube", 0, 0);
		Add<Sequences>("Sequences").target = cube.transform;
	}
}

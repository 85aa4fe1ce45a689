// The host's part of the game, as Unity would do it: builds the scene, steps its frames and turns
// typed commands into clicks, taps and keys. Usage: dotnet run --project example [-- WIDTH HEIGHT]
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Exactly two arguments replace the stub's default 480 by 800 screen. Any other count keeps the
// default, and int.Parse throws on a non-number.
if (args.Length == 2) {
	Screen.width = int.Parse (args[0]);
	Screen.height = int.Parse (args[1]);
}
// Build empties Engine first, so the scene holds only what it creates. Every GameObject joins
// Engine.scene from its own constructor.
Host.Build ();
// One frame before reading input runs each script's Awake, Start and first Update, so start-up
// output is printed before the first command.
Engine.Step ();
string line;
// Reading stops at the end of input, or once something calls Application.Quit, which sets quit.
while (!Application.quit && (line = Console.ReadLine ()) != null)
	Host.Command (line);

/// <summary>
/// The scene as the Unity scene holds it, and the typed commands; the tests use both.
/// </summary>
public static class Host {

	public static void Build () {
		Engine.Reset ();
		GameObject camera = new GameObject ("Main Camera");
		// Camera.main looks the camera up by this tag.
		camera.tag = "MainCamera";
		// The tests expect a retry to bring the camera back to exactly (0, 0, -10).
		camera.transform.position = new Vector3 (0, 0, -10);
		camera.AddComponent<Camera> ();
		// The music clip sits on the camera's own AudioSource, and the Music test toggles that
		// source's enabled flag.
		camera.AddComponent<AudioSource> ().clip = new AudioClip { name = "music" };
		camera.AddComponent<CameraProjection> ();

		game_manager manager = new GameObject ("game_manager").AddComponent<game_manager> ();

		SoundsManager sounds = new GameObject ("SoundsManager").AddComponent<SoundsManager> ();
		sounds.gameObject.AddComponent<AudioSource> ();
		sounds._ButtonClick = new AudioClip { name = "button_click" };
		sounds._CircleTaken = new AudioClip { name = "circle_taken" };
		sounds._CircleMissed = new AudioClip { name = "circle_missed" };
		sounds._TriangleTaken = new AudioClip { name = "triangle_taken" };
		sounds._SquareHit = new AudioClip { name = "square_hit" };

		events_manager events = new GameObject ("events_manager").AddComponent<events_manager> ();
		events._MusicOn = new Sprite { name = "music_on" };
		events._MusicOff = new Sprite { name = "music_off" };
		events._SoundOn = new Sprite { name = "sound_on" };
		events._SoundOff = new Sprite { name = "sound_off" };

		Obstacle_generate spawner = new GameObject ("Obstacle_generate").AddComponent<Obstacle_generate> ();
		spawner.square_blue = Shape ("square_blue", "square");
		spawner.triangle_blue = Shape ("triangle_blue", "triangle");
		spawner.circle_blue = Shape ("circle_blue", "circle");
		spawner.square_green = Shape ("square_green", "square");
		spawner.triangle_green = Shape ("triangle_green", "triangle");
		spawner.circle_green = Shape ("circle_green", "circle");

		// Both players get the same parts; only the name and the starting x differ.
		foreach (GameObject player in new[] { new GameObject ("player1"), new GameObject ("player2") }) {
			// player1 starts in the inner left lane at x -0.8 and player2 at 0.8, both at y -3,
			// three units below the camera.
			player.transform.position = new Vector3 (player.name == "player1" ? -0.8f : 0.8f, -3, 0);
			player.AddComponent<player_move> ();
			// The Collider2D makes the frame loop report overlaps with shape clones to this object
			// as OnTriggerEnter2D.
			player.AddComponent<Collider2D> ();
			// The tests find this child by this exact name, and it starts inactive.
			GameObject particles = new GameObject ("Particle System");
			particles.transform.parent = player.transform;
			particles.SetActive (false);
		}

		// A null parent makes a root object. The three panels are roots and the buttons and texts
		// sit under them, so hiding a panel hides them as well.
		manager.scoreText = Child<Text> ("ScoreText", null).gameObject;
		manager._MainMenu = Child<Image> ("MainMenu", null).gameObject;
		Child<Image> ("BtnMusic", manager._MainMenu).sprite = events._MusicOn;
		Child<Image> ("BtnSound", manager._MainMenu).sprite = events._SoundOn;
		Child<Image> ("BtnPlay", manager._MainMenu);
		Child<Image> ("BtnLeaderboard", manager._MainMenu);
		Child<Image> ("BtnMoreGames", manager._MainMenu);
		manager.gameover = Child<Image> ("GameOver", null).gameObject;
		manager.ShowScoreText = Child<Text> ("ShowScoreText", manager.gameover).gameObject;
		manager.ShowBestText = Child<Text> ("ShowBestText", manager.gameover).gameObject;
		Child<Image> ("BtnRetry", manager.gameover);
		Child<Image> ("BtnHome", manager.gameover);
		// Only GameOver starts hidden here. While it is inactive, GameObject.Find sees neither it
		// nor its children.
		manager.gameover.SetActive (false);
		manager.gamePause = Child<Image> ("Pause", null).gameObject;
		Child<Image> ("BtnResume", manager.gamePause);
		// This is a second BtnHome, under Pause. GameObject.Find returns whichever active one
		// comes first in scene order.
		Child<Image> ("BtnHome", manager.gamePause);
	}

	// A prefab: kept out of the scene, so only its clones are found, updated and destroyed.
	static GameObject Shape (string name, string tag) {
		GameObject shape = new GameObject (name);
		shape.tag = tag;
		shape.AddComponent<Obstacle> ();
		shape.AddComponent<SpriteRenderer> ();
		shape.AddComponent<Collider2D> ();
		// The components stay attached, so Instantiate can still copy the tag and components into
		// a new scene object whose name ends in (Clone).
		Engine.scene.Remove (shape);
		return shape;
	}

	/// <summary>
	/// Returns the new component rather than the object, so callers can set its fields or reach its
	/// gameObject.
	/// </summary>
	static T Child<T> (string name, GameObject parent) where T : Component, new() {
		GameObject child = new GameObject (name);
		if (parent != null)
			child.transform.parent = parent.transform;
		return child.AddComponent<T> ();
	}

	public static void Command (string line) {
		Console.WriteLine ("> " + line);
		// Runs of spaces count as one separator, and a blank line returns without stepping a
		// frame.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// Steps whole frames of 1/60 s until the seconds have passed; for example, wait 0.5 steps
		// 30 frames. The number is read with a dot as the decimal mark.
		if (words[0] == "wait") {
			Engine.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
			return;
		}
		if (words[0] == "show") {
			Show ();
			return;
		}
		// The whole line is compared, so an extra space turns it into a message named tap.
		if (line == "tap left" || line == "tap right") {
			Input.mouseButtonDown = true;
			// The click lands at mid-height in the middle of the left or right half, using integer
			// division. On 480 by 800, tap left is (120, 400) and tap right is (360, 400).
			Input.mousePosition = new Vector3 (line == "tap left" ? Screen.width / 4 : Screen.width * 3 / 4, Screen.height / 2, 0);
		}
		else if (line == "back")
			Input.keyDown = KeyCode.Escape;
		else
			GameObject.Find ("events_manager").SendMessage (words[0]);
		// One frame lets Update see the click, key or message result, and the frame's end clears
		// the input. Any other first word goes to events_manager by SendMessage, which prints a
		// no-receiver line if no method has that name.
		Engine.Step ();
	}

	/// <summary>
	/// Prints the active panels, the three texts and the two button sprites. It then prints the
	/// camera and every scene object with a Collider2D, which are the players and shape clones,
	/// since prefabs are not in the scene.
	/// </summary>
	static void Show () {
		game_manager manager = GameObject.Find ("game_manager").GetComponent<game_manager> ();
		Console.WriteLine ("panels up: " + string.Join (", ", new[] { manager._MainMenu, manager.gameover, manager.gamePause }.Where (p => p.activeSelf).Select (p => p.name)));
		Console.WriteLine ("score text: " + manager.scoreText.GetComponent<Text> ().text + " | " + manager.ShowScoreText.GetComponent<Text> ().text + " | " + manager.ShowBestText.GetComponent<Text> ().text);
		// FindChild looks only at MainMenu's direct children, where both buttons were placed.
		Console.WriteLine ("buttons: " + string.Join (", ", new[] { "BtnMusic", "BtnSound" }.Select (b => manager._MainMenu.transform.FindChild (b).GetComponent<Image> ().sprite.name)));
		foreach (GameObject shown in Engine.scene.Where (o => o.name == "Main Camera" || o.GetComponent<Collider2D> () != null))
			Console.WriteLine (shown.name + " at " + shown.transform.position);
	}
}

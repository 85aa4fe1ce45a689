/*
 * Drives the example's scene through Host.Command as a player would, then checks panels, texts,
 * positions, stored prefs and printed log lines. Before each test, GameTest's constructor resets
 * all shared state: the PlayerPrefs file, the scripts' static flags, Application.quit, the screen
 * width and Engine's scene. It then redirects Console into a buffer that Printed reads and
 * empties. Test parallelization is off because all of this is process-wide static state. Gameplay
 * walks through each screen and button, and Rules checks scoring, pausing and clean-up.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test runs typed commands in the example's scene, freshly built, with the scripts' static flags
/// back at their first values.
/// </summary>
public abstract class GameTest {
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// Order matters here. Build recreates objects but not static fields, so the flags and prefs
	/// file are reset first, and Console is redirected before Build so start-up lines land in
	/// output.
	/// </summary>
	protected GameTest () {
		File.Delete ("PlayerPrefs.txt");
		game_manager._GameStarted = false;
		game_manager._GamePaused = false;
		player_move._FirstTime = true;
		Application.quit = false;
		// StartUp changes the width, so each test sets it back.
		Screen.width = 480;
		System.Console.SetOut (output);
		Host.Build ();
		Engine.Step ();
	}

	/// <summary>
	/// Looked up on each use, because every Build makes new objects.
	/// </summary>
	protected static game_manager Manager { get { return GameObject.Find ("game_manager").GetComponent<game_manager> (); } }

	protected static Obstacle_generate Spawner { get { return GameObject.Find ("Obstacle_generate").GetComponent<Obstacle_generate> (); } }

	protected static Transform Player (int number) {
		return GameObject.Find ("player" + number).transform;
	}

	/// <summary>
	/// Prefabs were removed from the scene, so this finds clones only.
	/// </summary>
	protected static GameObject[] Shapes () {
		return Engine.scene.Where (o => o.GetComponent<Obstacle> () != null).ToArray ();
	}

	protected static string Text (GameObject text) {
		return text.GetComponent<Text> ().text;
	}

	protected static bool Particles (int player) {
		return Player (player).FindChild ("Particle System").gameObject.activeSelf;
	}

	protected static void Run (params string[] commands) {
		foreach (string command in commands)
			Host.Command (command);
	}

	// A clone of one of the spawner's prefabs, dy above player1.
	protected static GameObject Place (GameObject prefab, float x, float dy) {
		// The collision check ignores z. After wait 0.5, player1 is near y -1.5, so dy 1 puts the
		// clone at -0.5. That is exactly the 1.0 sum of both radii, not yet touching, and the next
		// frame's 0.05 climb makes them overlap.
		return Object.Instantiate (prefab, new Vector3 (x, Player (1).position.y + dy, -1), Quaternion.identity);
	}

	// Play, take a circle, hit a square, and let the game over panel fade in.
	protected static void EndRoundWithOnePoint () {
		Run ("Play", "wait 0.5");
		Place (Spawner.circle_blue, -0.8f, 1);
		// Two units up, the square is reached about a third of a second later at 3 units per
		// second, after the circle has scored.
		Place (Spawner.square_blue, -0.8f, 2);
		Run ("wait 1");
	}

	protected static void StepUntil (System.Func<bool> done) {
		// Steps at most 600 frames, ten seconds. If done never holds it returns quietly and leaves
		// the assertions that follow to fail.
		for (int frame = 0; frame < 600 && !done (); frame++)
			Engine.Step ();
	}

	// What was printed since the last call.
	protected string Printed () {
		string printed = output.ToString ();
		// Clearing the buffer makes each call return only new lines.
		output.GetStringBuilder ().Clear ();
		return printed;
	}
}

public class Gameplay : GameTest {

	[Fact]
	public void StartUp () {
		Screen.width = 400;
		Host.Build ();
		// Drops what the constructor's build and frame printed, so the next frame's start-up
		// output is read alone.
		Printed ();
		Engine.Step ();
		string printed = Printed ();
		Assert.Contains ("Chartboost: interstitial cached", printed);
		Assert.Contains ("RevMob: started", printed);
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_AD_UNIT_ID loaded at the Bottom", printed);
		Assert.Contains ("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID loaded", printed);
		Assert.Contains ("Analytics: Main Menu Screen", printed);
		Assert.Contains ("0.6, 0.5, 1.2", printed);
		// At start the ads are only cached; the assertion after wait 3 expects them shown.
		Assert.DoesNotContain ("interstitial shown", printed);
		Assert.False (Manager.gamePause.activeSelf);
		Assert.Equal (0.5f / 0.6f, Camera.main.projectionMatrix[0, 0], 5);
		Assert.Equal (1, Camera.main.projectionMatrix[1, 1]);
		Run ("wait 3");
		Assert.Matches ("(?s)Chartboost: interstitial shown.*RevMob: full screen shown", Printed ());
		// Without Play, no shapes appear.
		Assert.Empty (Shapes ());
	}

	[Fact]
	public void Play () {
		Run ("Play", "wait 0.1");
		Assert.Contains ("Sound: button_click", Printed ());
		Assert.True (Manager._MainMenu.activeSelf);
		// The menu is still up 0.1 s after Play, so the loop waits for it to hide before the round
		// is checked.
		StepUntil (() => !Manager._MainMenu.activeSelf);
		Assert.True (game_manager._GameStarted);
		Assert.Equal (new Vector3 (-0.8f, -3, 0), Player (1).position);
		Assert.Equal (new Vector3 (0.8f, -3, 0), Player (2).position);
		Assert.True (Particles (1) && Particles (2));
	}

	[Fact]
	public void Spawning () {
		Run ("Play", "wait 0.5");
		StepUntil (() => Shapes ().Length > 0);
		// The first pair is expected about two seconds in, blue 7 and green 11 above the camera,
		// and a second pair 1.2 seconds later.
		Assert.Equal (2.0, Engine.time, 1);
		float camera = Camera.main.transform.position.y;
		GameObject blue = Shapes ()[0], green = Shapes ()[1];
		Assert.Contains (blue.transform.position.x, new[] { -0.8f, -2.3f });
		Assert.Equal (camera + 7, blue.transform.position.y, 3);
		Assert.EndsWith ("_blue(Clone)", blue.name);
		Assert.Contains (green.transform.position.x, new[] { 0.8f, 2.3f });
		Assert.Equal (camera + 11, green.transform.position.y, 3);
		Assert.EndsWith ("_green(Clone)", green.name);
		Run ("wait 1.2");
		Assert.Equal (4, Shapes ().Length);
	}

	[Fact]
	public void Players () {
		Run ("Play", "wait 0.5");
		float y = Player (1).position.y;
		Run ("wait 1");
		// Speed 3 for 1 s adds 3 to y, and the camera keeps its start height of 3 above the
		// player.
		Assert.Equal (y + 3, Player (1).position.y, 2);
		Assert.Equal (Player (1).position.y, Player (2).position.y);
		Assert.Equal (Player (1).position.y + 3, Camera.main.transform.position.y, 3);
		Run ("tap left");
		// player1 at -0.8 gives -0.8 times -1 = 0.8, below 1.5, so it moves to lane 2.3, on its
		// side -2.3. player2 ignores a left tap.
		Assert.Equal (-2.3f, Player (1).position.x);
		Assert.Equal (0.8f, Player (2).position.x);
		// tap right moves player2 from 0.8 to 2.3 the same way. Then for player1, -2.3 times -1 =
		// 2.3 is not below 1.5, so tap left brings it back to -0.8.
		Run ("tap right", "tap left");
		Assert.Equal (2.3f, Player (2).position.x);
		Assert.Equal (-0.8f, Player (1).position.x);
	}

	[Fact]
	public void TakingShapes () {
		Run ("Play", "wait 0.5");
		GameObject circle = Place (Spawner.circle_blue, -0.8f, 1);
		GameObject triangle = Place (Spawner.triangle_green, 0.8f, 2);
		// The circle, 1 above, is hit within a frame. The triangle, 2 above on player2's lane,
		// needs about 1/3 s, so it is taken only during the following wait 0.4.
		Run ("wait 0.2");
		Assert.Contains ("Sound: circle_taken", Printed ());
		Assert.Equal ("1", Text (Manager.scoreText));
		Assert.DoesNotContain (circle, Engine.scene);
		Run ("wait 0.4");
		Assert.Contains ("Sound: triangle_taken", Printed ());
		Assert.Equal ("2", Text (Manager.scoreText));
		Assert.DoesNotContain (triangle, Engine.scene);
		GameObject square = Place (Spawner.square_blue, -0.8f, 1);
		Run ("wait 0.2");
		Assert.Contains ("Sound: square_hit", Printed ());
		Assert.True (Manager.gameover.activeSelf);
		// The square ends the round but stays in the scene.
		Assert.Contains (square, Engine.scene);
	}

	[Fact]
	public void MissedCircle () {
		Run ("Play", "wait 0.5");
		// Lane -2.3 is 1.5 from player1 in x, beyond the 1.0 of both radii, so this circle is
		// never touched.
		GameObject circle = Place (Spawner.circle_blue, -2.3f, -1.2f);
		Engine.Step ();
		Assert.False (Manager.gameover.activeSelf);
		Run ("wait 0.05");
		Assert.Contains ("Sound: circle_missed", Printed ());
		Assert.True (Manager.gameover.activeSelf);
		// The circle's renderer is expected off here and on again 0.2 s later.
		Assert.False (circle.GetComponent<SpriteRenderer> ().enabled);
		Run ("wait 0.2");
		Assert.True (circle.GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void GameOver () {
		EndRoundWithOnePoint ();
		Vector3 stopped = Player (1).position;
		Run ("wait 2");
		string printed = Printed ();
		// The players stop after game over, and of the two shapes only the square remains.
		Assert.Equal (stopped, Player (1).position);
		Assert.Single (Shapes ());
		Assert.True (Manager.ShowBestText.GetComponent<Text> ().color.a >= 1);
		Assert.Equal ("Score    1", Text (Manager.ShowScoreText));
		Assert.Equal ("Best      1", Text (Manager.ShowBestText));
		Assert.Equal (1, PlayerPrefs.GetInt ("BestScore", 0));
		Assert.Contains ("Score 1 reported", printed);
		Assert.Contains ("Analytics: Game Over Screen", printed);
		Assert.False (Particles (1) || Particles (2));
		Assert.Matches ("(?s)interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID shown.*interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID loaded", printed);
	}

	[Fact]
	public void Retry () {
		EndRoundWithOnePoint ();
		// retry zeroes the score text at once. Once the panel hides, the players and camera are
		// back at their start and climb again.
		Run ("retry");
		Assert.Equal ("0", Text (Manager.scoreText));
		StepUntil (() => !Manager.gameover.activeSelf);
		Assert.Empty (Shapes ());
		Assert.True (game_manager._GameStarted);
		Assert.Equal (new Vector3 (-0.8f, -3, 0), Player (1).position);
		Assert.Equal (new Vector3 (0, 0, -10), Camera.main.transform.position);
		Run ("wait 0.5");
		Assert.True (Player (1).position.y > -3);
	}

	[Fact]
	public void Home () {
		EndRoundWithOnePoint ();
		Printed ();
		Run ("home");
		Assert.Equal ("0", Text (Manager.scoreText));
		Run ("wait 1");
		Assert.Contains ("Analytics: Main Menu Screen", Printed ());
		Assert.True (Manager._MainMenu.activeSelf);
		Assert.False (Manager.gameover.activeSelf);
		Assert.Empty (Shapes ());

		Run ("Play", "wait 1");
		Place (Spawner.triangle_blue, -2.3f, 2);
		// This time home is chosen from the pause panel, with a shape still in the scene.
		Run ("pause", "wait 1", "home", "wait 1");
		Assert.True (Manager._MainMenu.activeSelf);
		Assert.False (Manager.gamePause.activeSelf);
		Assert.Empty (Shapes ());
		Run ("Play");
		StepUntil (() => !Manager._MainMenu.activeSelf);
		Assert.Equal (new Vector3 (-0.8f, -3, 0), Player (1).position);
		Run ("wait 0.5");
		Assert.True (Player (1).position.y > -3);
	}

	[Fact]
	public void PauseResume () {
		Run ("Play", "wait 0.5");
		Place (Spawner.circle_blue, -0.8f, 1);
		// The circle is taken during wait 0.2, so its point must survive pause and resume.
		Run ("wait 0.2", "pause", "wait 1");
		Assert.True (Manager.gamePause.activeSelf);
		Assert.Contains ("Analytics: Game Pause Screen", Printed ());
		Assert.False (Particles (1) || Particles (2));
		Vector3 paused = Player (1).position;
		Run ("wait 1", "resume");
		Assert.Equal (paused, Player (1).position);
		StepUntil (() => !Manager.gamePause.activeSelf);
		Assert.True (Particles (1) && Particles (2));
		Run ("wait 0.5");
		// Players stay put while paused. After the panel hides, 0.5 s at speed 3 adds 1.5.
		Assert.Equal (paused.y + 1.5f, Player (1).position.y, 1);
		Assert.Equal ("1", Text (Manager.scoreText));
	}

	[Fact]
	public void Music () {
		AudioSource music = Camera.main.GetComponent<AudioSource> ();
		Image button = GameObject.Find ("BtnMusic").GetComponent<Image> ();
		Run ("Music");
		Assert.False (music.enabled);
		Assert.Equal ("music_off", button.sprite.name);
		Run ("Music");
		Assert.True (music.enabled);
		Assert.Equal ("music_on", button.sprite.name);
	}

	[Fact]
	public void Sound () {
		AudioSource sounds = GameObject.Find ("SoundsManager").GetComponent<AudioSource> ();
		Image button = GameObject.Find ("BtnSound").GetComponent<Image> ();
		Run ("Sound");
		Assert.False (sounds.enabled);
		Assert.Equal ("sound_off", button.sprite.name);
		Printed ();
		// Nothing is printed while sounds are off, since the stub's AudioSource.Play checks
		// enabled.
		Run ("moregames", "Sound");
		Assert.DoesNotContain ("Sound: ", Printed ());
		Assert.True (sounds.enabled);
		Assert.Equal ("sound_on", button.sprite.name);
		Run ("moregames");
		Assert.Contains ("Sound: button_click", Printed ());
	}

	[Fact]
	public void Leaderboard () {
		// A stored best of 42 beats the round's 1, so the leaderboard is expected to list 42.
		PlayerPrefs.SetInt ("BestScore", 42);
		EndRoundWithOnePoint ();
		Printed ();
		Run ("LeaderBoard");
		Assert.Matches ("(?s)Chartboost: interstitial shown.*RevMob: full screen shown.*Leaderboards: YOUR_LEADERBOARD_ID: 42", Printed ());
	}

	[Fact]
	public void MoreGames () {
		Run ("moregames");
		Assert.Matches ("(?s)Chartboost: interstitial shown.*RevMob: full screen shown", Printed ());
	}

	[Fact]
	public void Back () {
		// back presses Escape for one frame.
		Run ("back");
		Assert.True (Application.quit);
	}
}

public class Rules : GameTest {

	[Fact]
	public void BestIsStoredOnlyWhenBeaten () {
		// With 5 stored, a round of 1 leaves it in place, and the reported score is the best, 5,
		// not the round's 1.
		PlayerPrefs.SetInt ("BestScore", 5);
		EndRoundWithOnePoint ();
		Assert.Equal ("Score    1", Text (Manager.ShowScoreText));
		Assert.Equal ("Best      5", Text (Manager.ShowBestText));
		Assert.Equal (5, PlayerPrefs.GetInt ("BestScore", 0));
		Assert.Contains ("Score 5 reported", Printed ());
	}

	[Fact]
	public void NothingSpawnsWhilePaused () {
		// Three paused seconds pass the two after which the first shapes appear when not paused.
		Run ("Play", "wait 0.5", "pause", "wait 3");
		Assert.Empty (Shapes ());
		Run ("resume", "wait 1.5");
		Assert.NotEmpty (Shapes ());
	}

	[Fact]
	public void ShapeMoreThanFiveBelowTheCameraIsDestroyed () {
		Run ("Play", "wait 0.5");
		// With the camera 3 above player1, the triangle is 4.9 below it, and after one frame 4.95,
		// still kept. Six more frames pass 5, and it is removed while the game goes on, since its
		// lane is 1.5 away from the player.
		GameObject triangle = Place (Spawner.triangle_blue, -2.3f, -1.9f);
		Engine.Step ();
		Assert.Contains (triangle, Engine.scene);
		Run ("wait 0.1");
		Assert.DoesNotContain (triangle, Engine.scene);
		Assert.True (game_manager._GameStarted);
	}
}

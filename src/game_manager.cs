/*
 * Runs the game's state and menus and keeps the score. The static _GameStarted and _GamePaused
 * flags gate obstacle spawning and checks. Menu changes go through the HideMenu and ShowMenu
 * coroutines, which fade a panel and its direct children and then send a named method to this
 * object. So Play leads to StartGame, Replay to RestartGame, Resume to ResumeGame, GameOver to
 * GameOverScreen and Home to Home2. Ads and screen logging are fired along the way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class game_manager : MonoBehaviour {
	
	public GameObject scoreText;
	public GameObject gameover;
	public GameObject _MainMenu;

	public GameObject gamePause;

	public GameObject ShowScoreText;
	public GameObject ShowBestText;

	private int score = 0;

	/// <summary>
	/// Static, so Obstacle and Obstacle_generate read them without a reference. GameOver clears
	/// _GameStarted, PauseGame sets _GamePaused, and StartGame and ResumeGame clear _GamePaused.
	/// </summary>
	public static bool _GameStarted = false;
	public static bool _GamePaused;

	void Awake(){
		AdsManager.Instance.Initialize();
	}

	// Use this for initialization
	void Start () {
		Invoke("ShowAds",1);

		gamePause.SetActive (false);

		GoogleAnalytics.instance.LogScreen ("Main Menu Screen");
	}

	void ShowAds(){
		AdsManager.Instance.ShowChartboostInterstitial();
		AdsManager.Instance.ShowRevMobFullScreen();
	}

	// Update is called once per frame
	void Update () {
	
		// Escape quits the application at any time, including during play.
		if (Input.GetKeyDown (KeyCode.Escape) == true) {
			Application.Quit();
		}
	}
	
	public void AddScore(int points){
		score += points;
		scoreText.GetComponent<Text>().text = "" + score;
	}

	public void ShowScore(){
		ShowScoreText.GetComponent<Text> ().text = "Score    " + score;
	}
	
	public void BestScore(){
		// Keeps the higher of this run and the stored best under the BestScore key. For example,
		// stored 12 and score 15 writes 15, while stored 20 keeps 20. The stored value is then
		// shown and reported.
		int currentBestScore = PlayerPrefs.GetInt ("BestScore", 0);
		if (score > currentBestScore) {
			PlayerPrefs.SetInt("BestScore", score);
		}

		ShowBestText.GetComponent<Text> ().text = "Best      " + PlayerPrefs.GetInt ("BestScore", 0);	
		Social_GameCenter_GPG.Instance.ReportScore(PlayerPrefs.GetInt("BestScore",0));
	}
	
	public void Play(){
		StartCoroutine (HideMenu(_MainMenu, "StartGame"));
}
	
	public void Replay(){
		ResetData ();
		StartCoroutine (HideMenu (gameover, "RestartGame"));
	}

	public void GameOver(){

		_GameStarted = false;
		player_move._FirstTime = true;

		// The panel and its children are set to transparent before activation so ShowMenu fades
		// them in from zero. Only direct children with an Image, or else a Text, are touched.
		gameover.GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);		
		for (int i=0; i<gameover.transform.childCount; i++) {
			if(gameover.transform.GetChild(i).GetComponent<Image>() != null)
			gameover.transform.GetChild(i).GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);	
			else{
				if(gameover.transform.GetChild(i).GetComponent<Text>() != null)
					gameover.transform.GetChild(i).GetComponent<Text>().color = new Color(0, 0, 0, 0.0f);	
			}
		}
		
		gameover.SetActive (true);		
		ShowScore ();	
		BestScore ();
		
		StartCoroutine (ShowMenu (gameover, "GameOverScreen"));
		
		
		GameObject.Find ("player1").transform.FindChild ("Particle System").gameObject.SetActive (false);
		GameObject.Find ("player2").transform.FindChild ("Particle System").gameObject.SetActive (false);


		GoogleAnalytics.instance.LogScreen ("Game Over Screen");
	}

	void GameOverScreen(){
		AdsManager.Instance.ShowAdMobInterstitial();
	}
	
	public void PauseGame(){
		gamePause.GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);		
		for (int i=0; i<gamePause.transform.childCount; i++) {
			if(gamePause.transform.GetChild(i).GetComponent<Image>() != null)
				gamePause.transform.GetChild(i).GetComponent<Image>().color = new Color(0, 0, 0, 0.0f);	
			else{
				if(gamePause.transform.GetChild(i).GetComponent<Text>() != null)
					gamePause.transform.GetChild(i).GetComponent<Text>().color = new Color(0, 0, 0, 0.0f);	
			}
		}

		_GamePaused = true;
		player_move._FirstTime = true;

		// After the fade-in, the pause panel stays up until Resume or Home hides it.
		gamePause.SetActive (true);
		StartCoroutine (ShowMenu (gamePause, ""));
		
		GameObject.Find ("player1").transform.FindChild ("Particle System").gameObject.SetActive (false);
		GameObject.Find ("player2").transform.FindChild ("Particle System").gameObject.SetActive (false);


		GoogleAnalytics.instance.LogScreen("Game Pause Screen");
	}
	
	void ResetData(){
		score = 0;
		scoreText.GetComponent<Text> ().text = "" + score;

		// FindObjectsOfType returns only active objects. All of them are scanned to remove shapes
		// by tag.
		GameObject[] shapes = FindObjectsOfType<GameObject>();
		foreach (GameObject shape in shapes) {
			if(shape.tag.Equals("circle") || shape.tag.Equals("square") || shape.tag.Equals("triangle"))
				Destroy(shape);
		}
	}
	
	public void Home(){
		ResetData ();
		_MainMenu.SetActive(true);
		// The fade-in and both fade-outs run at the same time. Home2 then deactivates the pause
		// and game-over panels once the main menu is fully shown.
		StartCoroutine (ShowMenu (_MainMenu, "Home2"));
		StartCoroutine (HideMenu (gameover, ""));
		StartCoroutine (HideMenu (gamePause, ""));

		GoogleAnalytics.instance.LogScreen ("Main Menu Screen");
	}

	void Home2(){
		gamePause.SetActive(false);
		gameover.SetActive (false);
	}
	
	public void Resume(){
		StartCoroutine (HideMenu (gamePause, "ResumeGame"));
	}
	
	public void LeaderBoard(){
		AdsManager.Instance.ShowChartboostInterstitial();
		AdsManager.Instance.ShowRevMobFullScreen();

		Debug.Log ("LeaderBoard button pressed");
		Social_GameCenter_GPG.Instance.ShowLeaderboard ();

	}

	public void MoreGames(){
		AdsManager.Instance.ShowChartboostInterstitial();
		AdsManager.Instance.ShowRevMobFullScreen();
		Debug.Log ("MoreGames button pressed");
	}

	IEnumerator HideMenu(GameObject menuHide, string methodToCall){
		// Steps alpha down by 0.05 per wait until it is at most 0.1; from 1.0 that takes about 18
		// steps. Colours are set with equal RGB and alpha, so elements darken as they fade.
		float alpha = menuHide.GetComponent<Image> ().color.a;
		while (alpha > 0.1f) {
			alpha = alpha - 0.05f;

			for (int i=0; i<menuHide.transform.childCount; i++) {
				if (menuHide.transform.GetChild (i).GetComponent<Image> () != null)
					menuHide.transform.GetChild (i).GetComponent<Image> ().color = new Color (alpha, alpha, alpha, alpha);
				else {
					if (menuHide.transform.GetChild (i).GetComponent<Text> () != null)
						menuHide.transform.GetChild (i).GetComponent<Text> ().color = new Color (alpha, alpha, alpha, alpha);
				}
			}
						
			menuHide.GetComponent<Image>().color = new Color (alpha, alpha, alpha, alpha);

			// Waits roughly one frame's duration per step, so the fade length follows the frame
			// rate.
			yield return new WaitForSeconds (1 * Time.deltaTime);
		}
		// With DontRequireReceiver, nothing happens if this object has no method of that name.
		gameObject.SendMessage (methodToCall, SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator ShowMenu(GameObject menuShow, string methodToCall){
		float alpha = menuShow.GetComponent<Image> ().color.a;
		while (alpha < 1.0f) {
			alpha = alpha + 0.05f;
			for (int i=0; i<menuShow.transform.childCount; i++) {
				if(menuShow.transform.GetChild(i).GetComponent<Image>() != null)
					menuShow.transform.GetChild(i).GetComponent<Image>().color = new Color(alpha, alpha, alpha, alpha);	
				else{
					if(menuShow.transform.GetChild(i).GetComponent<Text>() != null)
						menuShow.transform.GetChild(i).GetComponent<Text>().color = new Color(alpha, alpha, alpha, alpha);	
				}
			}
			
			// The panel's own background only rises while it is below 0.78125, so it stops near
			// 0.8 and stays see-through while the children reach full alpha.
			if(menuShow.GetComponent<Image>().color.a < 0.78125f){
				menuShow.GetComponent<Image>().color = new Color(alpha, alpha, alpha, alpha);
			}
				yield return new WaitForSeconds (1 * Time.deltaTime);
		}		
	
		gameObject.SendMessage (methodToCall, SendMessageOptions.DontRequireReceiver);
		
	}

	void StartGame(){
		GameObject.Find ("player1").GetComponent<player_move> ().Reset ();
		GameObject.Find ("player2").GetComponent<player_move> ().Reset ();
		
		_MainMenu.SetActive (false);
		_GameStarted = true;
		_GamePaused = false;

		GameObject.Find ("player1").transform.FindChild ("Particle System").gameObject.SetActive (true);
		GameObject.Find ("player2").transform.FindChild ("Particle System").gameObject.SetActive (true);
	}

	void RestartGame(){
		GameObject.Find ("player1").GetComponent<player_move> ().Reset ();
		GameObject.Find ("player2").GetComponent<player_move> ().Reset ();

		gameover.SetActive(false);
		_GameStarted = true;
		
		GameObject.Find ("player1").transform.FindChild ("Particle System").gameObject.SetActive (true);
		GameObject.Find ("player2").transform.FindChild ("Particle System").gameObject.SetActive (true);
	}

	public void ResumeGame(){
		gamePause.SetActive(false);
		_GamePaused = false;
		player_move._FirstTime = false;

		GameObject.Find ("player1").transform.FindChild ("Particle System").gameObject.SetActive (true);
		GameObject.Find ("player2").transform.FindChild ("Particle System").gameObject.SetActive (true);
	}
}

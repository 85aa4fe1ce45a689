/*
 * Holds the UI button handlers. Each plays the click sound, then either forwards to the
 * game_manager object found by name or toggles audio. The music and sound toggles enable or
 * disable an AudioSource and swap the button's sprite to match.
 */
using UnityEngine;

public class events_manager : MonoBehaviour {

	public Sprite _MusicOn;
	public Sprite _MusicOff;

	public Sprite _SoundOn;
	public Sprite _SoundOff;

	private SoundsManager _SoundManager;

	// Use this for initialization
	void Start () {
	
		// Looked up in Start, so every handler needs the SoundsManager object to exist by then.
		_SoundManager = GameObject.Find ("SoundsManager").GetComponent<SoundsManager>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Play(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().Play ();
	}

	public void LeaderBoard(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().LeaderBoard ();
	}

	public void Music(){
		_SoundManager.PlayButtonClickSound ();
		// Background music is the camera's AudioSource. Its enabled flag is the only state kept
		// for this toggle, so the sprite stays in step with it only through this method.
		if (GameObject.Find ("Main Camera").GetComponent<AudioSource> ().enabled) {
			GameObject.Find("BtnMusic").GetComponent<UnityEngine.UI.Image>().sprite = _MusicOff;
			GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = false;
		} 
		else {
			GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = true;
			GameObject.Find("BtnMusic").GetComponent<UnityEngine.UI.Image>().sprite = _MusicOn;
		}
	}
	
	public void Sound(){
		_SoundManager.PlayButtonClickSound ();
		// Disabling the SoundsManager source mutes every effect, including the click just started
		// above.
		if (GameObject.Find ("SoundsManager").GetComponent<AudioSource> ().enabled) {
			GameObject.Find("BtnSound").GetComponent<UnityEngine.UI.Image>().sprite = _SoundOff;
			GameObject.Find("SoundsManager").GetComponent<AudioSource>().enabled = false;
		} 
		else {
			GameObject.Find("SoundsManager").GetComponent<AudioSource>().enabled = true;
			GameObject.Find("BtnSound").GetComponent<UnityEngine.UI.Image>().sprite = _SoundOn;
		}
	}
	
	public void moregames(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().MoreGames ();
	}

	public void retry(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().Replay ();	
	}

	public void home(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().Home ();		
	}
	
	public void pause(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().PauseGame ();
	}

	public void resume(){
		_SoundManager.PlayButtonClickSound ();
		GameObject.Find ("game_manager").GetComponent<game_manager> ().Resume ();
	}
}

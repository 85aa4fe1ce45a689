/*
 * Each spawned shape runs this every frame while a game is running and not paused. It removes
 * itself once it falls more than 5 units below the camera. A circle that ends up more than 1.3
 * units below either player counts as missed: it plays the miss sound, blinks, and ends the game
 * through game_manager.
 */
using UnityEngine;
using System.Collections;

public class Obstacle : MonoBehaviour {

	private Transform _CameraTrans;

	private Transform _player1;
	private Transform _player2;

	private GameObject game_manager_to_show_gameover;

	// Use this for initialization
	void Start () {

		_CameraTrans = GameObject.Find ("Main Camera").transform;
		
		_player1 = GameObject.Find ("player1").transform;
		_player2 = GameObject.Find ("player2").transform;

		game_manager_to_show_gameover = GameObject.Find ("game_manager");
	}
	
	// Update is called once per frame
	void Update () {

		// The flags are static on game_manager, so every obstacle halts at once on pause or game
		// over.
		if (!game_manager._GameStarted || game_manager._GamePaused)return;

		if (this.transform.position.y < _CameraTrans.position.y - 5.0f) {
			Destroy(this.gameObject);		
		}

		if (this.gameObject.tag == "circle") {
			
			if(_player1.transform.position.y - 1.3 > this.gameObject.transform.position.y){				
				GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayCircleMissedSound();
				StartCoroutine(BlinkCircle(this.gameObject));
				game_manager_to_show_gameover.GetComponent<game_manager>().GameOver();
			}
			else if(_player2.transform.position.y - 1.3 > this.gameObject.transform.position.y){
				GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayCircleMissedSound();
				StartCoroutine(BlinkCircle(this.gameObject));
				game_manager_to_show_gameover.GetComponent<game_manager>().GameOver();
			}	
	}

	}

	/// <summary>
	/// Runs eleven off/on cycles of 0.2 s each way, about 4.4 s in all.
	/// </summary>
	IEnumerator BlinkCircle(GameObject foundCircle){
		for (int i=0; i<=10; i++) {
			foundCircle.GetComponent<SpriteRenderer>().enabled = false;
			yield return new WaitForSeconds(0.2f);
			foundCircle.GetComponent<SpriteRenderer>().enabled = true;
			yield return new WaitForSeconds(0.2f);
		}
	}
}

using UnityEngine;

/// <summary>
/// Climbs a player up the screen with the camera, moves it to its other lane on a tap on its half of
/// the screen, and takes the shapes it touches.
/// </summary>
public class player_move : MonoBehaviour {

	// While true the players stand still: before the first round, after a game over and while paused.
	public static bool _FirstTime = true;

	public float speed = 3.0f;

	private Transform _CameraTrans;
	private Vector3 _StartPosition;
	private Vector3 _CameraStartPosition;

	// Use this for initialization
	void Start () {

		_CameraTrans = GameObject.Find ("Main Camera").transform;
		_StartPosition = transform.position;
		_CameraStartPosition = _CameraTrans.position;
	}
	
	// Update is called once per frame
	void Update () {

		if (_FirstTime) return;

		transform.position = new Vector3 (transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);
		// The camera keeps the height above the player that it had at Start.
		_CameraTrans.position = new Vector3 (_CameraTrans.position.x, transform.position.y + _CameraStartPosition.y - _StartPosition.y, _CameraTrans.position.z);

		// player1 (blue, left) answers taps on the left half of the screen, player2 (green) on the right;
		// its lanes are the spawner's: blue -0.8 and -2.3, green 0.8 and 2.3.
		float side = _StartPosition.x < 0 ? -1.0f : 1.0f;
		if (Input.GetMouseButtonDown (0) && (Input.mousePosition.x < Screen.width / 2.0f) == (side < 0)) {
			float lane = transform.position.x * side < 1.5f ? 2.3f : 0.8f;
			transform.position = new Vector3 (side * lane, transform.position.y, transform.position.z);
		}
	}

	public void Reset () {
		transform.position = _StartPosition;
		_CameraTrans.position = _CameraStartPosition;
		_FirstTime = false;
	}

	void OnTriggerEnter2D (Collider2D other) {
		SoundsManager sounds = GameObject.Find ("SoundsManager").GetComponent<SoundsManager> ();
		game_manager manager = GameObject.Find ("game_manager").GetComponent<game_manager> ();

		if (other.tag == "circle") {
			sounds.PlayCircleTakenSound ();
			manager.AddScore (1);
			Destroy (other.gameObject);
		}
		else if (other.tag == "triangle") {
			sounds.PlayTriangleTakenSound ();
			manager.AddScore (1);
			Destroy (other.gameObject);
		}
		else if (other.tag == "square") {
			sounds.PlaySquareHitSound ();
			manager.GameOver ();
		}
	}
}

/*
 * Spawns falling shapes on a timer. Each tick drops one blue shape on the left side and one green
 * shape on the right, each picked at random from its three prefabs and placed ahead of the camera.
 */
using UnityEngine;

public class Obstacle_generate : MonoBehaviour {

	public GameObject square_blue;
	public GameObject triangle_blue;
	public GameObject circle_blue;
	
	public GameObject triangle_green;
	public GameObject circle_green;
	public GameObject square_green;

	private GameObject _Camera;

	// Use this for initialization
	void Start () {
	
		// The first call comes after 2 s, then one every 1.2 s. Ticks keep firing while no game is
		// running but return early.
		InvokeRepeating ("Generate_Obstacle", 2, 1.2f);

		_Camera = GameObject.Find ("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
   
	void Generate_Obstacle(){

		if (!game_manager._GameStarted || game_manager._GamePaused)return;

		// Integer Random.Range excludes its max, so each value is 0 or 1 and picks the inner
		// (±0.8) or outer (±2.3) lane.
		int bluePosition = Random.Range (0, 2);
		int greenPosition = Random.Range (0, 2);

		if (bluePosition == 0) {
			
		
			Instantiate(Get_Obstacle(square_blue,triangle_blue,circle_blue),
			            new Vector3(-0.8f,_Camera.transform.position.y+7, -1.0f),Quaternion.identity);
			
		}
		else{
			Instantiate(Get_Obstacle(square_blue,triangle_blue,circle_blue),
			            new Vector3(-2.3f,_Camera.transform.position.y+7, -1.0f),Quaternion.identity);
		}
		
		if (greenPosition == 0) {
			// Green spawns 11 units above the camera against blue's 7, so the two sides arrive
			// staggered.
			Instantiate(Get_Obstacle(square_green,triangle_green,circle_green),
			            new Vector3(0.8f,_Camera.transform.position.y+11,-1.0f),Quaternion.identity);
		} 
		else {
			Instantiate(Get_Obstacle(square_green,triangle_green,circle_green),
			            new Vector3(2.3f,_Camera.transform.position.y+11,-1.0f),Quaternion.identity);
		}

	}

	GameObject Get_Obstacle(GameObject square, GameObject triangle, GameObject circle){
		
		// Yields 0, 1 or 2 with equal odds, so the default branch is never reached.
		int selected_obstacle = Random.Range (0, 3);
		
		switch (selected_obstacle) {
		case 0:
			return square;
		case 1:
			return triangle;
		case 2:
			return circle;
		default:
			return triangle;
		}
	}
}

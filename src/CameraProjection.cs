using UnityEngine;

public class CameraProjection : MonoBehaviour {

	// Use this for initialization
	void Start () {

		float designOrthographicSize = 0.6f;
		float designRatio = 1.0f*Screen.width / Screen.height;
		Debug.Log(designOrthographicSize+", "+designRatio + ", "+designOrthographicSize/designRatio);
		// Scales only x by aspect/0.6 to fix horizontal extent; aspect 0.5 scales x by about 0.83.
		Camera.main.projectionMatrix =
			Matrix4x4.Scale(new Vector3(designRatio/designOrthographicSize, 1,1))
			* Camera.main.projectionMatrix;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

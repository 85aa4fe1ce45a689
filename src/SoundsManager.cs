/*
 * Plays named effect clips through one shared AudioSource on this object. Other scripts reach it
 * by the object name SoundsManager.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {
	
	public AudioClip _ButtonClick;
	public AudioClip _CircleTaken;
	public AudioClip _CircleMissed;
	
	public AudioClip _TriangleTaken;
	public AudioClip _SquareHit;

	private AudioSource _AudioSource;

	// Use this for initialization
	void Start () {
	
		_AudioSource = GetComponent<AudioSource> ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayButtonClickSound(){
		PlaySound (_ButtonClick);
	}
	
	public void PlayCircleTakenSound(){
		PlaySound (_CircleTaken);
	}

	public void PlayCircleMissedSound(){
		PlaySound (_CircleMissed);
	}

	public void PlayTriangleTakenSound(){
		PlaySound (_TriangleTaken);
	}
	
	public void PlaySquareHitSound(){
		PlaySound (_SquareHit);
	}

	/// <summary>
	/// Swapping the clip and calling Play restarts the source, so a new effect cuts off whichever
	/// one is still playing.
	/// </summary>
	void PlaySound(AudioClip sound){
		_AudioSource.clip = sound;
		_AudioSource.Play ();
	
	}
}

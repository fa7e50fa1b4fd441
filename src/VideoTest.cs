/*
 * On start, plays the S1.mp4 movie full screen with full controls, letterboxed on black.
 */
using UnityEngine;

public class VideoTest : MonoBehaviour {
	// Use this for initialization
	void Start () {

	Handheld.PlayFullScreenMovie("S1.mp4", Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);

	}

	
	// Update is called once per frame
	void Update () {
	
	}
}

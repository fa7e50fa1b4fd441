/*
 * Smooths frame time by moving a tenth of the way toward each frame's deltaTime, and shows it as
 * frames per second.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 50), string.Format("{0:0.} fps", 1.0f / deltaTime));
	}
}

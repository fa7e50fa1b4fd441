/*
 * Button hook that quits the application.
 */
using UnityEngine;

public class CloseGame : MonoBehaviour {

	public void ExitGame () {
		Application.Quit();	
	}
}

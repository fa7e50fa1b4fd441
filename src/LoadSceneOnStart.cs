/*
 * Loads the scene named by the static newScene as soon as this starts; newScene can be reassigned
 * beforehand.
 */
using UnityEngine;

public class LoadSceneOnStart : MonoBehaviour {

	public static string newScene = "Scene_2_0_DragonsLair_MainMenu";
	
	void Start ()
	{
        Application.LoadLevel(newScene);
	}
}

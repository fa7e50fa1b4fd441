/*
 * Button hook that resets the arcade values held by GameManager.
 */
using UnityEngine;

public class ResetArcadeValuesBtn : MonoBehaviour {

	public void ResetTheArcadeValues () {
		GameManager.ResetGameManagerValues();
	}
}

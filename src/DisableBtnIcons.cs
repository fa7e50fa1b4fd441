/*
 * Hides every listed icon sprite at startup unless GameManager.IgnoringSwipeActions is set.
 */
using UnityEngine;

public class DisableBtnIcons : MonoBehaviour {

	public UISprite[] Icons;

	public void Start() {
		if (!GameManager.IgnoringSwipeActions) {
			for (int i = 0; i < Icons.Length; ++i) {
				Icons[i].enabled = false;
			}
		}
	}
	
}

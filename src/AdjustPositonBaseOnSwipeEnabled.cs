/*
 * Places and scales its object at startup: the swipe layout whenever the arcade cabinet is shown,
 * otherwise the button or swipe layout chosen by GameManager.IgnoringSwipeActions.
 */
using UnityEngine;

public class AdjustPositonBaseOnSwipeEnabled : MonoBehaviour {
	
	public Vector3 SwipePosition;
	public Vector3 BtnPosition;
	public Vector3 SwipeScale = new Vector3(0.75f, 0.75f, 1f);
	public Vector3 BtnScale = Vector3.one;
	
	public void Start() {
		if (GameManager.ShowingArcadeCabient) {
			transform.localPosition = SwipePosition;
			transform.localScale = SwipeScale;
		}
		else {
			transform.localScale = (GameManager.IgnoringSwipeActions ? BtnScale : SwipeScale);
			transform.localPosition = (GameManager.IgnoringSwipeActions ? BtnPosition : SwipePosition);
		}
	}
	
}

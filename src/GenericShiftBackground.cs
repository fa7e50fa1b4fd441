using UnityEngine;

public class GenericShiftBackground : MonoBehaviour {

	public float ShiftDuration;
	public Vector3 initialPosition;
	public Vector3 middlePosition;
	public Vector3 endPosition;

	//Shift Background to initial point
	public void ShiftBackgroundInitial()
	{
		TweenPosition.Begin (gameObject, ShiftDuration, initialPosition);
	}
	//Shift Background to middle point
	public void ShiftBackgroundMiddle()
	{
		TweenPosition.Begin (gameObject, ShiftDuration, middlePosition);
	}
	//Shift Background to end position
	public void ShiftBackgroundEnd()
	{
		TweenPosition.Begin (gameObject, ShiftDuration, endPosition);
	}
}

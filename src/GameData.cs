/*
 * Component with an empty Start; it holds no fields or state.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public void Start()
	{
	}
}

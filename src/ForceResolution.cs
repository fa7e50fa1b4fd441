/*
 * Both Start and Update are empty, so this component has no effect.
 */
using UnityEngine;

public class ForceResolution : MonoBehaviour 
{ 
	private void Start()
	{
	} 

	private void Update()
	{
	}
}

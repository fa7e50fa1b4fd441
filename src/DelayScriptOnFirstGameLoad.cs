/*
 * On the first load Start runs StartDelay, which sets the static DoOnce flag at once and activates
 * obj after StartLoadDelay seconds; on later loads Start activates obj at once.
 */
using UnityEngine;
using System.Collections;

public class DelayScriptOnFirstGameLoad : MonoBehaviour {

	public GameObject obj;
	
	public float StartLoadDelay = 2.0f;
	public static bool DoOnce = false;
	
	public void Start () {
		if (!DoOnce) StartCoroutine(StartDelay());
		else obj.SetActive(true);
	}
	
	public IEnumerator StartDelay ()
	{
		DoOnce = true;
		if (StartLoadDelay != 0)
		{
			float t = 0.0f;
			while (t < 1.0f)
			{
				t += Time.deltaTime / StartLoadDelay;
				yield return 0;
			}
		}
		
		obj.SetActive(true);
	}
}

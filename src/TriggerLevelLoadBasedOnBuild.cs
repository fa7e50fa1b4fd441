/*
 * Picks the scene name from levelName by the integer value of Define.CurrentGame and loads it
 * asynchronously after an optional delay. It checks and sets TriggerLevelLoad.LoadingScene,
 * sharing that class's guard. It neither fades nor records the last scene index.
 */
using UnityEngine;
using System.Collections;

public class TriggerLevelLoadBasedOnBuild : MonoBehaviour {

	public string[] levelName = new string[4];

	public float delay;
	
	public static bool LoadingScene = false;
	
	public void StartLoadLevel ()
	{
		if(!TriggerLevelLoad.LoadingScene) StartCoroutine (LoadLevel());
	}
	
	public IEnumerator LoadLevel ()
	{
		string newLevel = levelName[(int)Define.CurrentGame];
		
		TriggerLevelLoad.LoadingScene = true;
		
		if(delay != 0)
		{
			float t = 0.0f;
			while (t <= 1.0f)
			{
				t += Time.deltaTime / (delay);
				yield return 0;
			}
		}
		
		AsyncOperation async = Application.LoadLevelAsync(newLevel);
		TriggerLevelLoad.LoadingScene = false;
		
		yield return async;
	}
}

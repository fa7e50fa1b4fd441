/*
 * Loads levelName either at once or asynchronously after a fade to black and an optional delay.
 * The static LoadingScene flag keeps a second async load from starting while one is pending.
 */
using UnityEngine;
using System.Collections;

public class TriggerLevelLoad : MonoBehaviour {
	
	public string levelName;
	public float delay;
	
	public bool async = true;
	
	public static bool LoadingScene = false;
	
	public void StartLoadLevel ()
	{
		if(async)
		{
			if(!LoadingScene) StartCoroutine (LoadLevel());
		}
		else
		{
			Application.LoadLevel(levelName);
		}
	}
	
	public IEnumerator LoadLevel ()
	{
		LoadingScene = true;
		FadeToBlackManager.TriggerFade();

		if(delay != 0)
		{
			float t = 0.0f;
			while (t <= 1.0f)
			{
				// With delay 2, t gains deltaTime / 2 per frame, so the wait lasts about two
				// seconds.
				t += Time.deltaTime / (delay);
				yield return 0;
			}
		}

		Define.lastSceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		LoadingScene = false;

		yield return async;
	}
}

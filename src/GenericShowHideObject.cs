/*
 * Switches menu screens in two steps: it fades out each UIPanel in Hide and deactivates those
 * objects, then activates the Show objects and fades their panels in. The coroutines always run on
 * the static instance, which Start takes from a component with UseThisAsInstance set. So any
 * button can trigger a switch, but such an instance must exist. AdvanceMenu may first replace the
 * Show list based on the previous scene, and then calls OnClick. OnClick sends a button named Play
 * to a continue shield when saved progress exists.
 */
using UnityEngine;
using System.Collections;

public class GenericShowHideObject : MonoBehaviour {

	//Objects to show
	public GameObject[] Show;
	//Objects to hide
	public GameObject[] Hide;

	public bool UseThisAsInstance = false;

	public static GenericShowHideObject instance;

	public GameObject extrasMenu;
	public GameObject titleImage;

	private bool clickForced;

	public void Start ()
	{
		if(UseThisAsInstance)
		{
			if(instance == null)
			{
				instance = this;
			}
		}
	}

	public void AdvanceMenu (int lastBuildIndex)
	{
		// A lastBuildIndex of -1 skips this check. Coming from any scene but the current game's
		// gameplay or game-over scene shows the extras menu. For DRAGONS_LAIR the whole list is
		// replaced, for the other games only element 0.
		if(extrasMenu != null && lastBuildIndex != -1)
		{
			string lastScene = System.IO.Path.GetFileNameWithoutExtension(UnityEngine.SceneManagement.SceneUtility.GetScenePathByBuildIndex(lastBuildIndex));

			if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
			{
				if(lastScene != "Scene_2_1_DragonsLair_GamePlay" && lastScene != "Scene_2_2_DragonsLair_GameOver")
				{
					Show = new GameObject[]{extrasMenu};
				}
			}
			else if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
			{
				if(lastScene != "Scene_3_1_DragonsLair2_GamePlay" && lastScene != "Scene_3_2_DragonsLair2_GameOver")
				{
					Show[0] = extrasMenu;
				}
			}
			else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
			{
				if(lastScene != "Scene_4_1_SpaceAce_GamePlay" && lastScene != "Scene_4_2_SpaceAce_GameOver")
				{
					Show[0] = extrasMenu;
				}
			}
		}
		else if(HighScoreManager.ShowHighScoreUIOnSceneLoad == true)
		{
			// The high-score flag shows the title image and is then cleared, so this happens only
			// for one call.
			Show = new GameObject[]{titleImage};
			HighScoreManager.ShowHighScoreUIOnSceneLoad = false;
		}
		OnClick();
	}

	//On Click...
	public void OnClick ()
	{
		if(name == "Play")
		{
			// Any saved scene value other than "1" or empty sends Play to the continue shield
			// instead of the Show list.
			if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && PlayerPrefs.GetString("SA_CurrentScene") != "1" && PlayerPrefs.GetString("SA_CurrentScene") != string.Empty)
			{
				MainMenuBackgroundController backref = GetComponentInParent<MainMenuBackgroundController>();
				backref.OpenContinueShield();
				Show = new GameObject[]{backref.ContinueShield};
			}
			else if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR && PlayerPrefs.GetString("CurrentScene") != "1" && PlayerPrefs.GetString("CurrentScene") != string.Empty)
			{
				int retryCount = 0;
				MainMenuBackgroundController backref = null;
				// Looks up the parent controller up to three times in the same frame. If none with
				// a ContinueShield turns up, Show stays unchanged.
				do
				{
					backref = GetComponentInParent<MainMenuBackgroundController>();
					if(backref != null && backref.ContinueShield != null)
					{
						break;
					}
					retryCount++;
				}
				while(retryCount < 3); // failsafe...
				if(backref != null && backref.ContinueShield != null)
				{
					Show = new GameObject[]{backref.ContinueShield};
				}
			}
		}
		instance.StartCoroutine(instance.FadeOut(Show,Hide));
	}
	
	public IEnumerator FadeOut (GameObject[] tempShow, GameObject[] tempHide)
	{
		float t = 0.0f;
		float dur = 1.0f;
		
		// The attract-video scene fades in 0.2 seconds instead of 1; at 60 fps, t then rises by
		// about 0.083 per frame.
		if(Application.loadedLevelName == "Scene_3_3_DragonsLair2_AttractVideo")
		{
			dur = 0.2f;
		}

		while (t < 1.0f)
		{
			t += Time.deltaTime / dur;
			for (int i = 0; i < tempHide.Length; i++)
			{
				// Hide entries are used without a null check, so each must be assigned. Objects
				// without a UIPanel are only deactivated at the end.
				if(tempHide[i].GetComponent<UIPanel>() != null && tempHide[i].GetComponent<UIPanel>().alpha > 0)
				{
					tempHide[i].GetComponent<UIPanel>().alpha = Mathf.SmoothStep(1, 0, t);
				}
			}
			
			yield return 0;
		}
		for (int i = 0; i < tempHide.Length; i++)
		{
			if(tempHide[i].GetComponent<UIPanel>() != null)
			{
				tempHide[i].GetComponent<UIPanel>().alpha = 0;
			}
			if(tempHide.Length > i)
			{
				tempHide[i].SetActive(false);
			}
		}
		
		// The fade-in starts only after every hidden object is deactivated, so the two screens
		// never fade at the same time.
		instance.StartCoroutine(instance.FadeIn(tempShow));
	}
	
	public IEnumerator FadeIn (GameObject[] tempShow)
	{
		float t = 0.0f;
		float dur = 1.0f;
		
		if(Application.loadedLevelName == "Scene_3_3_DragonsLair2_AttractVideo")
		{
			dur = 0.2f;
		}

		for (int i = 0; i < tempShow.Length; i++)
		{
			if(tempShow[i] != null)
			{
				if(tempShow[i].GetComponent<UIPanel>() != null)
				{
					// Alpha is zeroed before activation, so a shown panel starts transparent; null
					// Show entries are skipped.
					tempShow[i].GetComponent<UIPanel>().alpha = 0;
				}
				tempShow[i].SetActive(true);
			}
		}
		
		while (t < 1.0f)
		{
			t += Time.deltaTime / dur;
			
			for (int i = 0; i < tempShow.Length; i++)
			{
				if(tempShow[i] != null && tempShow[i].GetComponent<UIPanel>() != null && tempShow[i].GetComponent<UIPanel>().alpha < 1)
				{
					tempShow[i].GetComponent<UIPanel>().alpha = Mathf.SmoothStep(0, 1, t);
				}
			}
			
			yield return 0;
		}
		for (int i = 0; i < tempShow.Length; i++)
		{
			if(tempShow[i] != null)
			{
				if(tempShow[i].GetComponent<UIPanel>() != null)
				{
					tempShow[i].GetComponent<UIPanel>().alpha = 1;
				}
			}
		}
	}
}

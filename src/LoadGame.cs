/*
 * Chooses the next scene for a menu button and loads it after a fade. A PlayGame button sends the
 * base game to the tutorial once, while the other games go straight to play, and each game either
 * resets or reloads its saved achievement state, depending on Define.Continuing. A TutorialManager button leaves
 * the tutorial for play or for the menu. Static flags carry state between presses and across the
 * scene change.
 */
using UnityEngine;
using System.Collections;

public class LoadGame : MonoBehaviour {

	public string MenuScene = string.Empty;
	public string GamePlayScene = string.Empty;
	public string TutoiralScene = string.Empty;
	
	public enum LoadBtnType
	{
		PlayGame,
		TutorialManager,
	}
	
	public LoadBtnType type;
	public float delay;
	
	/// <summary>
	/// Shared by all instances; StartLoadLevel ignores presses while it is set.
	/// </summary>
	public static bool LoadingScene = false;
	
	/// <summary>
	/// Set when PlayGame routes to the tutorial, then read and cleared by a TutorialManager-type
	/// button, so the tutorial exits to play rather than to the menu.
	/// </summary>
	public static bool GoingToGame = false;

	public void StartLoadLevel ()
	{
		if(!LoadingScene)
			StartCoroutine(LoadLevel());
	}
	
	public IEnumerator LoadLevel ()
	{
		string newLevel = string.Empty;
		
		if(type == LoadBtnType.PlayGame)
		{
			if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
			{
				// The flag is written true just below, so only the first PlayGame press reaches
				// TutoiralScene.
				newLevel = PlayerPrefsX.GetBool(Define.CurrentGame.ToString()+"_HasCompletedTutorial")?GamePlayScene:TutoiralScene;
			
				if(newLevel == TutoiralScene)
					GoingToGame = true;
			
				PlayerPrefsX.SetBool(Define.CurrentGame.ToString()+"_HasCompletedTutorial",true);
			}
			else
			{
				newLevel = GamePlayScene;
				
				if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
				{
					if(!Define.Continuing)
					{
						Debug.Log("Clearing Old Values");
						
						//clear treasures
						foreach(GameManager.Pickups item in GameManager.InGamePickups)
						{
							item.PickedUp = false;
						}
				
						//clear screens shown
						GameManager.FlippedScenes.Clear();
						
						//clear scene name
						GameManager.CurrentSceneName = "1";
						
						//clear Achievements
						Define.butterflyIntact = true;
						Define.missedTreasuresCount = 0;
						
						GameManager.SaveGame();
					}
					else
					{
						Define.butterflyIntact = PlayerPrefsX.GetBool("butterflyAchievement");
						Define.missedTreasuresCount = PlayerPrefs.GetInt("missedTreasuresCount");
						
						GameManager.CurrentSceneName = PlayerPrefs.GetString("DL2_CurrentScene");
					}
				}
			}
				
				if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
				{
					if(!Define.Continuing)
					{
						//clear Achievements						
						Define.bumblingIntact = true;
						Define.flawlessIntact = true;
						
						GameManager.SaveGame();
					}
					else
					{
						Define.bumblingIntact = PlayerPrefsX.GetBool("bumblingAchievement");
						Define.flawlessIntact = PlayerPrefsX.GetBool("flawlessAchievement");
						
						GameManager.CurrentSceneName = PlayerPrefs.GetString("CurrentScene");
					}
				}
				
				if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
				{
					if(!Define.Continuing)
					{
						//clear Achievements
						Define.infantalizedIntact = true;
						Define.goGoAceIntact = true;
				
						GameManager.SaveGame();
					}
					else
					{
						Define.infantalizedIntact = PlayerPrefsX.GetBool("infantalizedAchievement");
						Define.goGoAceIntact = PlayerPrefsX.GetBool("goGoAceAchievement");
						
						GameManager.CurrentSceneName = PlayerPrefs.GetString("SA_CurrentScene");
					}
				}
				
		}
		else
		{	
			newLevel = GoingToGame?GamePlayScene:MenuScene;
			GoingToGame = false;
		}
		LoadingScene = true;
		FadeToBlackManager.TriggerFade();
		
		if (delay != 0)
		{
			float t = 0.0f;
			// With delay 2, t grows by deltaTime/2 per frame and passes 1 after about two seconds,
			// which gives the fade time to show before loading starts.
			while (t <= 1.0f)
			{
				t += Time.deltaTime / delay;
				yield return 0;
			}
		}
		
		
		AsyncOperation async = Application.LoadLevelAsync(newLevel);
		
		LoadingScene = false;
		yield return async;
	}

}

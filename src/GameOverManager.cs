/*
 * Runs the game-over screen. On start it plays the clip chosen by the last death, or else the
 * looping game-over video, then fades in the buttons; the fading flag blocks both button handlers
 * while any fade runs. Continue stores starting lives per game and loads the gameplay scene. Quit
 * may first show the high score prompt, then saves, resets state and loads the main menu, and each
 * path sets Define.redirectScene first.
 */
using UnityEngine;
using System.Collections;

public class GameOverManager : MonoBehaviour
{
	public GameObject GameOverPrefab;
	private GameObject clipObj;
	public Transform clipParent;

	public GameObject ButtonsUI;

	public EventDelegate _event;
	 
	public GameObject CabinetOverlay;

	public string mainMenuScene = string.Empty;
	public string gamePlayScene = string.Empty;

	public GameObject[] Btns;
	bool triggerEnterPrompt;

	public bool fading;

	public void Start()
	{

		// Computed once from the score at entry, so later changes to currentScore don't affect it;
		// DRAGONS_LAIR_2 never gets the prompt.
		triggerEnterPrompt = HighScoreManager.DidPlayerSetNewHighScore(GameManager.currentScore) && Define.CurrentGame != Define.CurrentGameType.DRAGONS_LAIR_2;


		if (Define.CurrentGame != Define.CurrentGameType.SPACE_ACE) {
			if (GameManager.ShowingArcadeCabient) {
				CabinetOverlay.SetActive (true);
			
			
			}
			
			
			
			
			if (GameManager.GameOverVideoClip != null) {
			
				// NO_CLIP goes straight to the game-over video; any other name is loaded as a clip
				// that pauses at its end and raises _event through onFinishedPlayingVideoClip.
				if (GameManager.GameOverVideoClip != "NO_CLIP") {
					clipObj = GameObject.Instantiate (GameOverPrefab) as GameObject;

					clipObj.transform.parent = clipParent;

					
					
					// Cabinet mode scales the clip to 0.75 and drops it 35 units to fit the
					// overlay; otherwise it sits at full scale, centred at depth 50.
					clipObj.transform.localPosition = GameManager.ShowingArcadeCabient ? Define.DragonsLairCabientOverlayPos : Define.DragonsLairDefaultPos;
					clipObj.transform.localScale = GameManager.ShowingArcadeCabient ? Define.DragonsLairCabientOverlayScale : Define.DragonsLairDefaultScale;


					clipObj.name = GameManager.GameOverVideoClip;
					clipObj.GetComponent<GeneralPlayVideoClip>().MP4_Path = GameManager.GameOverVideoClip;
					clipObj.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().GameOverClip = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().DoFadeOut = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().loop = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().onFinishedPlayingVideoClip.Add(_event);

					// Cleared so the same death clip isn't picked up on the next game over.
					GameManager.GameOverVideoClip = null;
				
				
				} else {
					TriggerGameOverVideo();
				}
			} else {
				GUI_Debugger.PrintScreenNoExtraData("No clip Gameover clip selected");
			}
		} else {
			TriggerGameOverVideo();
		}

	}

	public void TriggerGameOverVideo()
	{
		
		StartCoroutine(DoingTriggerGameOVerVideo());
	}
	public IEnumerator DoingTriggerGameOVerVideo()
	{
		fading = true;
		if (Define.CurrentGame != Define.CurrentGameType.SPACE_ACE) {



			if (clipObj != null) {

				// Fades out the death clip and waits until its FadeManager stops fading, then
				// destroys it before creating the game-over video.
				clipObj.GetComponent<GeneralPlayVideoClip> ().TriggerFadeOut ();

				while (clipObj.GetComponent<FadeManager>().fading) {
					yield return 0;
				}

				Destroy (clipObj);
					
					
			}
				
				
				


		clipObj = GameObject.Instantiate (GameOverPrefab) as GameObject;

		clipObj.transform.parent = clipParent;

		
					
		clipObj.transform.localPosition = GameManager.ShowingArcadeCabient ? Define.DragonsLairCabientOverlayPos : Define.DragonsLairDefaultPos;
		clipObj.transform.localScale = GameManager.ShowingArcadeCabient ? Define.DragonsLairCabientOverlayScale : Define.DragonsLairDefaultScale;


					clipObj.name = GameManager.GameOverVideoClip;
					clipObj.GetComponent<GeneralPlayVideoClip>().MP4_Path = "DragonsLair2/GameOver.mp4";
					clipObj.GetComponent<GeneralPlayVideoClip>().loop = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;
					clipObj.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
		
		
		
		
		
		
		// In cabinet mode the buttons are scaled down to match the overlay.
		if (GameManager.ShowingArcadeCabient) {
		
			for(int i = 0; i < Btns.Length; i++)
			{
					Btns[i].transform.localScale =Define.DragonsLairCabientOverlayScale;
			}
		
		}
	}
		
		
		
		
				
				
				float t = 0;
				float dur = 2;
		
		
				
		for(int i = 0; i < Btns.Length; i++) 
		
		{
				// Buttons start at zero alpha so activating them doesn't show them at full
				// strength.
				Btns [i].GetComponent<UIPanel> ().alpha = 0;
				Btns [i].SetActive (true);
		
		}
		// The yield sits inside the button loop, so each rise of t spans Btns.Length frames; with
		// two buttons the two-second fade lasts about four seconds.
		while (t < 1) {
			
			
			 t += Time.deltaTime / dur;


					for(int i = 0; i < Btns.Length; i++)
					{
						Btns [i].GetComponent<UIPanel> ().alpha = 
							Mathf.SmoothStep (0, 1, t);
						
						yield return 0;
					}
				
				
			
		}


		// Clearing fading here is what lets ContinuePlaying and QuitToMainMenu act.
		fading = false;
	}
	
	public void ContinuePlaying()
	{
		// Ignored while a fade runs, so repeated taps start only one transition.
		if (!fading) {
			
			StartCoroutine (ReturningToGame());
			
			
		}
	}

	public IEnumerator ReturningToGame()
	{


		fading = true;



		float t = 0;
		float dur = 2;
		while (t < 1) {
			
			t += Time.deltaTime / dur;
			
			
			for(int i = 0; i < Btns.Length; i++)
			{
				Btns [i].GetComponent<UIPanel> ().alpha = 
						Mathf.SmoothStep (1, 0, t);
						
				yield return 0;
			}
		
		
		}

		for(int i = 0; i < Btns.Length; i++)
		{
			Btns[i].SetActive(false);
		}

		// Sets Continuing, zeroes the score and saves the starting lives under each game's own
		// PlayerPrefs keys; SPACE_ACE and DRAGONS_LAIR also save the zero score, and SPACE_ACE
		// clears JustDied.
		Define.Continuing = true;
		GameManager.currentScore = 0;


		if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE) {


			PlayerPrefs.SetInt ("SA_CurrentScore", GameManager.currentScore);
			PlayerPrefs.SetInt ("SA_CurrentLives", GameManager.startingLives);
			
			
			
			Define.redirectScene = "Scene_4_1_SpaceAce_GamePlay";
			GameManager.JustDied = false;
		} else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2) {


			PlayerPrefs.SetInt ("DL2_CurrentLives", GameManager.startingLives);

			Define.redirectScene = "Scene_3_1_DragonsLair2_GamePlay";

		} else {



			PlayerPrefs.SetInt ("CurrentLives",GameManager.startingLives);
			PlayerPrefs.SetInt("CurrentScore", GameManager.currentScore);


			Define.redirectScene = "Scene_2_1_DragonsLair_GamePlay";

		}


		// gamePlayScene is the scene actually loaded; redirectScene only records the game-specific
		// target.
		Application.LoadLevel(gamePlayScene);

		Destroy (clipObj);
		fading = false;

	}
	
	public void QuitToMainMenu()
	{
		if (!fading) {
		
			StartCoroutine (QuittingToMainMenu());
		
		}
	}
	public IEnumerator QuittingToMainMenu()
	{
		fading = true;



		float t = 0;
		float dur = 2;
		while (t < 1) {
			
			t += Time.deltaTime / dur;

			for(int i = 0; i < Btns.Length; i++)
			{
				Btns [i].GetComponent<UIPanel> ().alpha = 
						Mathf.SmoothStep (1, 0, t);
						
				yield return 0;
			}
			
			
			
			
		}
		
		for(int i = 0; i < Btns.Length; i++)
		{
			Btns[i].SetActive(false);
		}






		// The prompt opens after the buttons have faded, and the coroutine waits until
		// HighScoreManager clears CurrentHighScorePrompt.
		if (triggerEnterPrompt) {
			HighScoreManager.TriggerSubmitNewHighScorePrompt();
			
			while (HighScoreManager.CurrentHighScorePrompt != null) {
				yield return 0;
				
			}
			
		}





		// The score is cleared only after the prompt closes; only DRAGONS_LAIR_2 and SPACE_ACE
		// save here.
		GameManager.currentScore = 0;

		if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 || 
		    Define.CurrentGame == Define.CurrentGameType.SPACE_ACE) {
			
			
			GameManager.SaveGame();
			
		}



		if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE) {
			
			
			
			Define.redirectScene = "Scene_4_0_SpaceAce_MainMenu";
			
			
		} else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2) {
			
			


			
			Define.redirectScene = "Scene_3_0_DragonsLair2_MainMenu";
			
		}else{
			
			
			
			Define.redirectScene = "Scene_2_0_DragonsLair_MainMenu";
			
		}

		Define.Continuing = false;


		// Resets GameManager values and lastSceneIndex before the menu loads.
		GameManager.ResetGameManagerValues();
		Define.lastSceneIndex = -1;
		Application.LoadLevel(mainMenuScene);

		Destroy (clipObj);
		
		fading = false;
	}


}

/*
 * Holds game-wide state in static fields and drives a play session. Start restores lives and score
 * from PlayerPrefs, sets up the score and lives display, and asks VideoImporter for the first
 * clip. For DRAGONS_LAIR, GetNextArcadeScene walks CurrentSceneList row by row and draws each
 * row's variants at random without repeats over three passes. After that it serves a redo list and
 * finally the boss scene. The exit screen pauses the active VideoController; in DRAGONS_LAIR_2 it
 * also shows collected pickups and can send the player back to a missed one. SaveGame writes a
 * separate key set per game, and the static UI fields work only after Start has copied them from
 * their inspector counterparts.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour {

	public enum Diffculty {Easy, Hard};
	public enum GameMode {Home, Arcade};

	/// <summary>
	/// Set in Start. IncreaseScore, SetScore and SetLives dereference it without a check, while the
	/// beep methods, ResetSceneChoices and GetNextArcadeScene skip their work when it is null.
	/// </summary>
	public static GameManager instance;
	public static int currentScore = 0;
	/// <summary>
	/// Start always replaces this value with the saved or starting lives before it is displayed.
	/// </summary>
	public static int currentLives = 5;
	public static int startingLives = 2;
	
	public static bool DoingMoveBeeps = true;
	public static bool ShowingMoveGuide = true;
	public static bool ShowingArcadeCabient = false;
	
	public static bool DoingSkipScene = false;
	
	public static bool JustDied = false;
	
	public static string OriginalSceneForAlt = null;
	public static bool Doing_AltScene = false;
	
	public static string SkipSceneVideoClip; // the scene name to get the id from to find the begining of the scene to skipp to. 
	public static string GameOverVideoClip; // the game over scene name to use the id for to find the scene. is null when its reset for arcade cabniet. awlays used to restart game. 
	public static string GameRespawnVideoClip; // name to use for the spot to respawn at. 
	public static string CheckPtScene; // scene id for checkpoint ( last save point )
	public static bool buttonPressed = false;
	
	public static bool DoingGameOver = false;
	
	public static Diffculty CurrentDiffculty = Diffculty.Easy;
	public static GameMode CurrentGameMode = GameMode.Arcade;
	public static bool IgnoringSwipeActions = true;
	public static GameObject CurrentVideoClip = null;
	public static string CurrentSceneName = "1";
	
	public static VideoController ActiveVideoController;
	
	/// <summary>
	/// Keyed by scene root as returned by VideoImporter.GetSceneRoot. CloseExitScreen reads it to
	/// decide flipping, and the DRAGONS_LAIR_2 save stores its keys and values as two parallel
	/// arrays.
	/// </summary>
	public static Dictionary<string, bool> FlippedScenes = new Dictionary<string, bool>();
	public static Dictionary<string, int> EnergizeActions = new Dictionary<string, int>() {
		{"1",4 },
		{"2",-1},
		{"3",-1},
		{"4",4},
		{"5",4},
		{"6",4},
		{"7",4},
		{"8",3},
		{"9",3},
		{"10",3},
		{"11",3},
		{"12",-1},
		{"13",-1},
		{"14",4},
		{"15",4},
		{"16",3},
		{"17",3},
		{"18",4},
		{"19",4},
		{"20",4},
		{"21",4},
		{"22",4},
		{"23",4},
		{"24",8},
	};

	/// <summary>
	/// Serializable record of one collectible: its type, whether it has been taken, and the scene
	/// CloseExitScreen replays when it is the first one still missing.
	/// </summary>
	[System.Serializable]
	public class Pickups {
		bool pickedUp;
		Define.PickupType type;
		string sceneToReplay;

		public Pickups(Define.PickupType newType, string scene) {
			this.type = newType;
			this.sceneToReplay = scene;
			this.pickedUp = false;
		}

		public bool PickedUp {
			get { return this.pickedUp; }
			set { this.pickedUp = value; }
		}
		public Define.PickupType Type {
			get { return this.type; }
		}

		public string SceneToReplay {
			get { return this.sceneToReplay; }
			set { this.sceneToReplay = value; }
		}

	}
	
	public GameManager() {}

	/// <summary>
	/// Copies inspector references into the static fields first, because OpenExitScreen,
	/// CloseExitScreen and the pickup icon methods are static and reach the UI only through those
	/// fields.
	/// </summary>
	public void Start() {
		ExitScreen = ExitScreen_Editor;
		PickupObjects = PickupObjects_Editor;
		PickupIcons = PickupIcons_Editor;
		PickupText = PickupText_Editor;
		OpenScreenBinding = OpenScreenBinding_Editor;
		CloseScreenBinding = CloseScreenBinding_Editor;

		instance = this;
		// The prefix matches SaveGame's per-game keys: DRAGONS_LAIR uses none, DRAGONS_LAIR_2 uses
		// DL2_, and any other game uses SA_. For example, DRAGONS_LAIR_2 reads DL2_CurrentLives.
		string saveKey = Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR ? "" : Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 ? "DL2_" : "SA_";
		// Saved lives are used only when continuing and above zero. PlayerPrefs.GetInt returns 0
		// for a missing key, so a save holding 0 or nothing restarts at startingLives (2).
		currentLives = Define.Continuing && PlayerPrefs.GetInt(saveKey + "CurrentLives") > 0 ? PlayerPrefs.GetInt(saveKey + "CurrentLives") : startingLives;
		currentScore = Define.Continuing ? PlayerPrefs.GetInt(saveKey + "CurrentScore") : 0;
		// Must run before SetScore and SetLives, which write into the sprite arrays this call
		// selects for cabinet or normal display.
		SetUpForSceneType();
		SetScore(currentScore);
		SetLives(currentLives);


		GUI_Debugger.PrintScreenNoExtraData("Started");
		// A null checkpoint means a fresh start, so respawn, skip and alt-scene state are cleared.
		// A set checkpoint keeps that static state, which survives scene loads, so play can resume
		// from it.
		if(CheckPtScene == null) {
			ResetGameManagerValues();
		}
		VideoImporter.instance.CreateFirstClip();
	}

	public void Update() {

		if(Input.GetKeyDown(KeyCode.F2)) {
			GameManager.DoingAutoPlay = !GameManager.DoingAutoPlay;
			GUI_Debugger.PrintScreenNoExtraData("Debug On: "+ GameManager.DoingAutoPlay);
		}

		// Escape toggles the exit screen. OpenExitScreen may refuse, in which case the screen
		// stays closed.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(ExitScreen.activeInHierarchy) {
				CloseExitScreen();
			} else {
				OpenExitScreen();
			}
		}
	}
	
	public static GameObject ExitScreen;
	public GameObject ExitScreen_Editor;

	public static UIKeyBinding OpenScreenBinding;
	public UIKeyBinding OpenScreenBinding_Editor;
	public static UIKeyBinding CloseScreenBinding;
	public UIKeyBinding CloseScreenBinding_Editor;

	public static GameObject PickupObjects;
	public GameObject PickupObjects_Editor;
	public static UISprite[] PickupIcons;
	public UISprite[] PickupIcons_Editor;
	public static GameObject PickupText;
	public GameObject PickupText_Editor;

	public string GameOverScene = "Scene_2_0_DragonsLair_MainMenu";
	public string ExitToLevel = string.Empty;

	public void OpenExitScreen_Editor() {
		OpenExitScreen();
	}

	/// <summary>
	/// Refuses to open with no active controller, during the first 0.1 of the clip's timePassed, on
	/// a respawn scene, or right after a death, so pausing is blocked at those points.
	/// </summary>
	public static void OpenExitScreen(bool showPickupText = false) {
		if(ActiveVideoController == null || ActiveVideoController.timePassed <= 0.1f || 
		   ActiveVideoController.clip.GetComponent<GeneralPlayVideoClip>().isRespawnScene || JustDied) return;

		// Swaps the key bindings so the close binding is the live one while the screen is up;
		// CloseExitScreen swaps them back.
		OpenScreenBinding.enabled = false;
		CloseScreenBinding.enabled = true;

		// Pauses the clip and hides the five direction and attack feedback objects;
		// CloseExitScreen restores them only when CurrentVideoClip is set.
		ActiveVideoController.clip.ForcePauseVideo();
		ActiveVideoController.UpFeedback.SetActive(false);
		ActiveVideoController.DownFeedback.SetActive(false);
		ActiveVideoController.RightFeedback.SetActive(false);
		ActiveVideoController.LeftFeedback.SetActive(false);
		ActiveVideoController.AttackFeedback.SetActive(false);

		ExitScreen.SetActive(true);

		// Only DRAGONS_LAIR_2 shows the pickup panel, and UpdatePickupIcons switches collected
		// items to their sprite names without _Base.
		if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2) {
			PickupObjects.SetActive(true);
			UpdatePickupIcons();
			if(showPickupText) {
				PickupText.SetActive(true);
				// A missed-treasure count above 1 switches the message to the repeat term and
				// awards the double-negative achievement. With a count of 1, the text keeps the
				// term it already has.
				if(Define.missedTreasuresCount > 1) {
					PickupText.GetComponent<I2.Loc.Localize>().SetTerm("DL2_MISSED_ITEMS_AGAIN");
					AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLair2Achievement.ACH03_DOUBLENEGATIVE);
				}
			}
		}
	}

	public void CloseExitScreen_Editor() {
		CloseExitScreen();
	}

	public static void CloseExitScreen() {
		// With the pickup message up and a clip current, closing is refused, so the player cannot
		// dismiss it. It closes only once CurrentVideoClip is null, and that path also starts the
		// replay below.
		if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 && PickupText.activeInHierarchy && CurrentVideoClip != null) return;
		OpenScreenBinding.enabled = true;
		CloseScreenBinding.enabled = false;
		
		if(CurrentVideoClip != null) {
			ActiveVideoController.clip.ForceUnPauseVideo();
			ActiveVideoController.UpFeedback.SetActive(true);
			ActiveVideoController.DownFeedback.SetActive(true);
			ActiveVideoController.RightFeedback.SetActive(true);
			ActiveVideoController.LeftFeedback.SetActive(true);
			ActiveVideoController.AttackFeedback.SetActive(true);
		}

		if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2) {
			if(PickupText.activeInHierarchy) {
				// Replays the scene of the first pickup not yet taken. First throws when every
				// pickup is taken, so this path relies on at least one still missing.
				string scene = GameManager.InGamePickups.Where(x => !x.PickedUp).First().SceneToReplay;
				string root = VideoImporter.GetSceneRoot(scene);
				bool flipVal = false;
				if(FlippedScenes.ContainsKey(root)) {
					flipVal = FlippedScenes[root];

					// A flipped root gets a leading "1" unless the name already starts with one:
					// scene "7" with its root flipped becomes "17". An unflipped or unknown root
					// keeps the name and passes false.
					if(!scene.StartsWith("1") && flipVal) {
						scene = "1" + scene;
					}
				}
				VideoImporter.CreateNextScene(scene, false, flipVal);
			}
			PickupObjects.SetActive(false);
			// Restores the _Base suffix on every icon so the next opening recomputes the collected
			// icons from InGamePickups.
			GameManager.ResetPickupIcons();
			PickupText.SetActive(false);
		}

		ExitScreen.SetActive(false);
	}

	/// <summary>
	/// DRAGONS_LAIR_2 and SPACE_ACE save before leaving. The save runs before ResetGameProgress, so
	/// it records progress as it stood; DRAGONS_LAIR saves only on quit or pause.
	/// </summary>
	public void ExitGame() {
		if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 || Define.CurrentGame == Define.CurrentGameType.SPACE_ACE ) {
			SaveGame();
		}
		ResetGameProgress();
		Define.lastSceneIndex = -1;
		Application.LoadLevel(ExitToLevel);
	}

	public void OnApplicationQuit() {
		SaveGame();
	}

	private void OnApplicationPause(bool bPause) {

		if (bPause) {
			SaveGame();
		}
		
	}
	
	/// <summary>
	/// Writes one key set per game, with prefixes matching those Start reads. Only DRAGONS_LAIR
	/// keeps round, pass and scene-choice state, storing each SceneChoices and CurrentSceneList row
	/// under an index suffix such as SceneChoices_0.
	/// </summary>
	public static void SaveGame() {
		if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR) {
			PlayerPrefs.SetString("CurrentScene", CurrentSceneName);
			PlayerPrefs.SetInt("CurrentLives", currentLives);
			PlayerPrefs.SetInt("CurrentMode", CurrentGameMode == GameMode.Home ? 0 : 1);
			PlayerPrefs.SetInt("CurrentScore", GameManager.currentScore);
			PlayerPrefs.SetString("CurrentDifficulty", GameManager.CurrentDiffculty.ToString());
			PlayerPrefsX.SetBool("bumblingAchievement",  Define.bumblingIntact);
			PlayerPrefsX.SetBool("flawlessAchievement",  Define.flawlessIntact);
			PlayerPrefsX.SetStringArray("redoList",  ReDoList.ToArray());
			PlayerPrefs.SetString("lastSceneUsed",  LastUsedScene);
			PlayerPrefs.SetInt("CurrentRound",  CurrentRound);
			PlayerPrefsX.SetBool("Completed_1st_Pass",  Completed_1st_Pass);
			PlayerPrefsX.SetBool("Completed_2nd_Pass",  Completed_2nd_Pass);
			PlayerPrefsX.SetBool("Completed_3rd_Pass",  Completed_3rd_Pass);
			PlayerPrefsX.SetBool("ReplaySceneWhenFailed",  ReplaySceneWhenFailed);
			
			for(int i = 0; i < SceneChoices.Count; i++) {
				PlayerPrefsX.SetIntArray("SceneChoices_"+i,  SceneChoices[i].ToArray());
			}
			
			for(int i = 0; i < CurrentSceneList.Length; i++) {
				PlayerPrefsX.SetStringArray("CurrentSceneList_"+i,  CurrentSceneList[i]);
			}
		} 
		else if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2) {
			PlayerPrefs.SetString("DL2_CurrentScene", CurrentSceneName);
			PlayerPrefs.SetInt("DL2_CurrentLives", currentLives);
			PlayerPrefs.SetInt("DL2_CurrentMode", CurrentGameMode == GameMode.Home ? 0 : 1);
			PlayerPrefsX.SetBool("butterflyAchievement", Define.butterflyIntact);
			PlayerPrefs.SetInt("missedTreasuresCount", Define.missedTreasuresCount);
			// Stores only the picked-up flags, in InGamePickups order; pickup types and replay
			// scenes are not written.
			PlayerPrefsX.SetBoolArray("DL2_Pickups_PickedUp", InGamePickups.Select(x => x.PickedUp).ToArray());

			// Keys and Values of one Dictionary enumerate in matching order, so index i of the two
			// arrays describes the same scene.
			PlayerPrefsX.SetStringArray("DL2_FlippedScenes_Scenes", FlippedScenes.Keys.ToArray());
			PlayerPrefsX.SetBoolArray("DL2_FlippedScenes_Flipped", FlippedScenes.Values.ToArray());
		}
		else {
			PlayerPrefs.SetString("SA_CurrentScene", CurrentSceneName);
			PlayerPrefs.SetInt("SA_CurrentLives", currentLives);
			PlayerPrefs.SetInt("SA_CurrentScore", GameManager.currentScore);
			PlayerPrefs.SetString("SA_CurrentDifficulty", GameManager.CurrentDiffculty.ToString());
			PlayerPrefs.SetInt("SA_PlayingReverse", VideoImporter.playingReverse ? 1 : 0);
			PlayerPrefsX.SetBool("infantalizedAchievement", Define.infantalizedIntact);
			PlayerPrefsX.SetBool("goGoAceAchievement", Define.goGoAceIntact);
		}
		
		
	}

	///////////////
	// Game Over //
	///////////////

	public static void ResetGameManagerValues() {
		// Clears checkpoint, respawn, skip and alt-scene state and the replay flags. Clearing
		// DoingRollUpAnimation lets a later roll-up start even if an earlier one never reached its
		// end.
		CheckPtScene = null;
		GameRespawnVideoClip = null;
		JustDied = false;
		DoingSkipScene = false;
		SkipSceneVideoClip = null;
		Doing_AltScene = false;
		OriginalSceneForAlt = null;
		PassedLastScene = true;
		LastUsedScene = string.Empty;
		DoingRollUpAnimation = false;
		ForceReplayOfLastScene = false;
	}

	/// <summary>
	/// Full arcade restart: fresh per-row choices plus zeroed rounds, passes, redo list and
	/// pickups. ResetGameProgress alone leaves SceneChoices as they are.
	/// </summary>
	public static void ResetArcadeVals() {
		ResetSceneChoices();
		ResetGameProgress();
	}
	
	////////////////
	// Game Logic //
	////////////////

	public static void ResetSceneChoices() {
		// Only DRAGONS_LAIR picks a table here; other games keep whatever CurrentSceneList already
		// holds. Each row gets the indices of its scenes, so a three-scene row gives [0,1,2] and
		// the two-scene last row gives [0,1].
		SceneChoices = new List<List<int>>();

		if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR) {
			if(CurrentGameMode == GameMode.Arcade) {
				CurrentSceneList = ArcadeScenes.DragonsLair_ArcadeSceneList;
			} else if(CurrentGameMode == GameMode.Home) {
				CurrentSceneList = ArcadeScenes.DragonsLair_HomeSceneList;
			}
		}
		
		for(int i = 0; i < CurrentSceneList.Length; i++) {
			List<int> temp = new List<int>();
			for(int j = 0; j < CurrentSceneList[i].Length; j++) {
				temp.Add(j);
			}
			SceneChoices.Add(temp);	
		}

		if(instance != null) {
			instance.UpdateDebugList();
		}
	}

	public List<IntList> DebugSceneChoices;

	/// <summary>
	/// Mirrors SceneChoices for the inspector. Each IntList holds the same List object as its row,
	/// not a copy.
	/// </summary>
	public void UpdateDebugList() {
		DebugSceneChoices = new List<IntList>();
		for(int i = 0; i < SceneChoices.Count; i++) {
			IntList temp = new IntList();
			temp.vals = SceneChoices[i];
			DebugSceneChoices.Add(temp);
		}
	}

	/// <summary>
	/// Wraps one row so the nested lists can appear as a serializable list of elements.
	/// </summary>
	[System.Serializable]
	public struct IntList {
		public List<int> vals;
	}

	/// <summary>
	/// Resets round counters, pass flags and the redo list, and marks every pickup as not picked
	/// up. SceneChoices is left untouched.
	/// </summary>
	public static void ResetGameProgress() {
		CurrentRound = 0;
		RoundsCompleted = 0;
		Completed_1st_Pass = false;
		Completed_2nd_Pass = false;
		Completed_3rd_Pass = false;
		Completed_RedoList = false;
		DoingReDoList = false;
		ReDoList = new List<string>();
		PassedLastScene = true;
		LastUsedScene = string.Empty;
		GUI_Debugger.PrintScreenNoExtraData("Reset ");

		foreach(Pickups p in GameManager.InGamePickups) {
			p.PickedUp = false;
		}
	}
	
	// Redolist starts filling up when one pass is complete. It is randomized but when 24 are completed it want be a repeat on round 25, but that will be accounted for later. 
	// this is just for the 3 pass die you lose chance is one.
	
	public const int MaxAmountOfRounds = 36;
	public const string Elevator_Floor_1 = "TestRoom_4";
	public const string Elevator_Floor_2 = "TestRoom_4";
	public const string DragonsLair = "Yellow_Room";
	public static int CurrentRound = 0;
	public static int RoundsCompleted = 0;
	public static bool Completed_1st_Pass = false;
	public static bool Completed_2nd_Pass = false;
	public static bool Completed_3rd_Pass = false;
	public static bool Completed_RedoList = false;
	public static bool DoingReDoList = false;
	public static List<string> ReDoList = new List<string>();
	public static List<List<int>> SceneChoices = new List<List<int>>();
	
	public static string LastUsedScene = string.Empty;
	public static bool PassedLastScene = true;
	
	/// <summary>
	/// Thirteen null rows until ResetSceneChoices assigns a table.
	/// </summary>
	public static string[][] CurrentSceneList = new string[13][];
	public static bool ReplaySceneWhenFailed = false;

	/// <summary>
	/// When set, GetNextArcadeScene returns LastUsedScene again without drawing or advancing the
	/// round.
	/// </summary>
	public static bool ForceReplayOfLastScene = false;
	
	public static string GetNextArcadeScene() {
		// On the third pass, reaching index Length-1 (12 for the thirteen-row tables) ends the
		// pass and moves to the redo stage, which keeps it off the last row whose two entries are
		// already used. Otherwise, running past the last row wraps CurrentRound to 0 and marks the
		// first or second pass done.
		if(CurrentRound >= CurrentSceneList.Length-1 && Completed_2nd_Pass) {
			UpdateCompleted_3rd_Round();
		} else if(CurrentRound >= CurrentSceneList.Length) {
			CurrentRound = 0;
			if(!Completed_3rd_Pass && !Completed_2nd_Pass && Completed_1st_Pass) {
				UpdateCompleted_2nd_Round();
			} else if(!Completed_3rd_Pass && !Completed_2nd_Pass && !Completed_1st_Pass) {
				UpdateCompleted_1st_Round();
			}
		}
		
		// Normal play before the redo stage: either repeat the last scene or draw a new one.
		if(!DoingReDoList && !Completed_RedoList) {
			if((ReplaySceneWhenFailed && !PassedLastScene) || ForceReplayOfLastScene) {
				return LastUsedScene;
			} else {
				// Draws a random remaining index and removes it, so each variant of a row plays
				// once across the passes. For example, arcade row 0 at [0,1,2] draws 1, returns
				// "S31 - Ropes Reverse" and leaves [0,2].
				int randomChosen = Random.Range(0, SceneChoices[CurrentRound].Count); 					// which of the 3 is it sti
				int roundPass = SceneChoices[CurrentRound][randomChosen];								// I - 0, II - 1, III - 2
				string sceneReturn = CurrentSceneList[CurrentRound][roundPass];
				
				SceneChoices[CurrentRound].RemoveAt(randomChosen);
				
				if(instance != null) {
					instance.UpdateDebugList();
				}
				GUI_Debugger.PrintScreen("~~~~ Current round: "+ CurrentRound +", " + sceneReturn + " ~~~~");
				
				// The round advances only after a fresh draw; the replays above leave CurrentRound
				// as it is. In Home mode the drawn scene also becomes the checkpoint.
				CurrentRound++;
				LastUsedScene = sceneReturn;
				if(CurrentGameMode == GameMode.Home) {
					CheckPtScene = sceneReturn;
				}
				return sceneReturn;
			}
		}
		else if(DoingReDoList && ReDoList.Count > 0) {
			// Returns the head of ReDoList without removing it, so the same scene comes back until
			// the list itself changes.
			GUI_Debugger.PrintScreen("~~~~~~~~~~~~~ Doing redoList remaining clips to be redone: "+ ReDoList.Count + ", " + ReDoList[0]);
			return ReDoList[0];
		}
		else {
			// Reached once the redo stage is done or its list is empty. A Home-mode DRAGONS_LAIR
			// run that has not passed its last scene repeats it before the boss scene is offered.
			if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR && GameMode.Home == CurrentGameMode && !PassedLastScene) {
				return LastUsedScene;
			}
			GUI_Debugger.PrintScreen("~~~~~~~~~~~~~ Finished all clips do Boss Battle (S30 - Dragon's Lair)");
			return "S30 - Dragon's Lair";
		}
	}
	
	public static void UpdateCompleted_1st_Round() {
		Completed_1st_Pass = true;
		GUI_Debugger.PrintScreenNoExtraData("Completed_1st_Pass");
	}
	
	public static void UpdateCompleted_2nd_Round() {
		Completed_2nd_Pass = true;
		GUI_Debugger.PrintScreenNoExtraData("Completed_2nd_Pass");
	}
	
	/// <summary>
	/// Runs on every call that meets the third-pass condition, so the redo check repeats each time
	/// while the flag and log change only once. When ReDoList empties, DoingReDoList stays true,
	/// but GetNextArcadeScene falls through to the boss scene.
	/// </summary>
	public static void UpdateCompleted_3rd_Round() {
		if(!Completed_3rd_Pass) {
			Completed_3rd_Pass = true;
			GUI_Debugger.PrintScreenNoExtraData("Completed_3rd_Pass");
		}
		
		if(ReDoList.Count > 0) {
			DoingReDoList = true;
		}
		else {
			Completed_RedoList = true;
		}
	}
	
	// Score
	
	public static void IncreaseScore(int val) {
		
		// Updates currentScore at once and animates the display up from the old value; needs
		// instance set.
		int valToStartFrom = currentScore;
		
		currentScore += val;
		
		instance.StartCoroutine(instance.RollUpAnimaiton(valToStartFrom, currentScore));
	}
	
	public static void SetScore(int val) {
		// "#,##0" adds group separators, so 12345 shows as "12,345" under a culture that uses
		// commas.
		instance.score.text = val.ToString("#,##0");
		
		string valChars = val.ToString();
		string spriteSheetName = ShowingArcadeCabient ? "Score_Cabinet_" : "Score_";
		
		// Sprite i shows the i-th digit from the right, and extra sprites show 0. With 305 and six
		// sprites, sprites 0 to 2 read 5, 0, 3 and sprites 3 to 5 read 0. Digits beyond the sprite
		// count are dropped.
		for(int i = 0; i < instance.CurrentScoreSprites.Length; i++) {
			if(i < valChars.Length) {
				instance.CurrentScoreSprites[i].spriteName = spriteSheetName + valChars[valChars.Length-1-i];
			} else {
				instance.CurrentScoreSprites[i].spriteName = spriteSheetName + "0";
			}
		}
	}
	
	public static bool DoingRollUpAnimation = false;
	
	public IEnumerator RollUpAnimaiton(int OldScore, int NewScore) {
		
		// Waits for any running roll-up, so overlapping score gains play one after another.
		while(DoingRollUpAnimation) {
			yield return 0;
		}
		
		DoingRollUpAnimation = true;
		
		float t = 0;
		float dur = 0.5f;
		
		while(t < 1) {
			// Advances t by frame time over 0.5 s and clamps it at 1, so the count finishes after
			// about half a second. The int cast truncates: 100 to 200 at t 0.505 shows 150.
			t += Time.deltaTime / dur;
			
			t = Mathf.Min(t, 1);
			
			SetScore((int)Mathf.Lerp(OldScore, NewScore, t));
			
			yield return 0;
		}

		// Shows the exact target value once the loop ends.
		SetScore(NewScore);

		DoingRollUpAnimation = false;
		
	}
	
	public UILabel score;
	public UILabel lives;

	/// <summary>
	/// Filled by SetUpForSceneType from either the cabinet or the normal arrays.
	/// </summary>
	[HideInInspector]
	public UISprite[] CurrentScoreSprites;
	[HideInInspector]
	public UISprite[] CurrentLiveSprites;
	
	public UISprite[] scoreSprites;
	public UISprite[] liveSprites;
	
	public UISprite[] CabinetScoreSprites;
	public UISprite[] CabinetLiveSprites;
	
	// Lives
	
	public static bool isGameOver() {
		// GameOver
		currentLives--;
		// A life is spent first, so the game ends only when lives drop below zero: starting from 2
		// lives, the third failure returns true. The display is not updated on that final call.
		if(currentLives < 0) {
			return true;
		} else {
			SetLives(currentLives);
			return false;
		}
	}
	
	/// <summary>
	/// Uses the same right-to-left digit mapping and sprite sheet as SetScore, applied to the lives
	/// sprites.
	/// </summary>
	public static void SetLives(int val) {
		instance.lives.text = val.ToString("#,##0");
		
		string valChars = val.ToString();
		string spriteSheetName = ShowingArcadeCabient ? "Score_Cabinet_" : "Score_";
		
		for(int i = 0; i < instance.CurrentLiveSprites.Length; i++) {
			if(i < valChars.Length) {
				instance.CurrentLiveSprites[i].spriteName = spriteSheetName + valChars[valChars.Length-1-i];
			} else {
				instance.CurrentLiveSprites[i].spriteName = spriteSheetName + "0";
			}
		}
	}

	[HideInInspector]
	public static List<Pickups> InGamePickups = new List<Pickups>();
	// Pickups
	public static void PickUpItem(Define.PickupType type) {
		// FirstOrDefault yields null when no pickup has that type, so the assignment needs a
		// matching entry in InGamePickups. The butterfly achievement also requires
		// Define.butterflyIntact.
		GameManager.InGamePickups.Where(x => x.Type == type).FirstOrDefault().PickedUp = true;
		if(Define.butterflyIntact && type == Define.PickupType.BUTTERFLY){
			AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLair2Achievement.ACH06_BUTTERFLIED);
		}
		// scene == "1" is the last scene in a flip room. 
		if(!GameManager.InGamePickups.Where(x => x.SceneToReplay == "1" && !x.PickedUp).Any()) {
			// Awarded on each pickup once no entry replaying scene "1" is left untaken, which
			// includes the case where the list has no such entry at all.
			AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLair2Achievement.ACH02_NOVICEHUNTER);
		}
	}

	public static void UpdatePickupIcons() {
		foreach(Pickups p in GameManager.InGamePickups) {
			if(p.PickedUp) {
				// The icon index is the type's enum value minus 1, so a type with value 1 updates
				// icon 0. Removing _Base turns a name such as "X_Base" into "X".
				PickupIcons[(int)p.Type-1].spriteName = PickupIcons[(int)p.Type-1].spriteName.Replace("_Base", string.Empty);
			}
		}
	}

	public static void ResetPickupIcons() {
		foreach(UISprite sprite in PickupIcons) {
			// The Contains check keeps the suffix from being added twice, so repeated resets leave
			// "X_Base" unchanged.
			if(!sprite.spriteName.Contains("_Base")) {
				sprite.spriteName += "_Base";
			}
		}
	}

	// Cabinet
	
	public GameObject CabinetOverlay;
	public GameObject NormalOverlay;
	
	/// <summary>
	/// Shows exactly one overlay and points the current score and lives sprite arrays at the
	/// matching set.
	/// </summary>
	public void SetUpForSceneType() {
		if(ShowingArcadeCabient) {
			CabinetOverlay.SetActive(true);
			NormalOverlay.SetActive(false);
		} else {
			CabinetOverlay.SetActive(false);
			NormalOverlay.SetActive(true);
		}
		
		CurrentScoreSprites = (ShowingArcadeCabient ? CabinetScoreSprites : scoreSprites);
		CurrentLiveSprites = (ShowingArcadeCabient ? CabinetLiveSprites : liveSprites);
	}

	/// <summary>
	/// Forwards input to the active VideoController; presses are dropped when none is set.
	/// </summary>
	public void OnUp() {
		if(ActiveVideoController != null) {
			ActiveVideoController.OnUp();
		}
	}
	
	public void OnDown() {
		if(ActiveVideoController != null) {
			ActiveVideoController.OnDown();
		}
	}
	
	public void OnLeft() {
		if(ActiveVideoController != null) {
			ActiveVideoController.OnLeft();
		}
	}
	
	public void OnRight() {
		if(ActiveVideoController != null) {
			ActiveVideoController.OnRight();
		}
	}
	
	public void OnAttack() {
		if(ActiveVideoController != null) {
			ActiveVideoController.OnAttack();
		}
	}
	
	
	// audio
	public AudioSource GoodMoveBeep;
	public AudioSource BadMoveBeep;
	
	/// <summary>
	/// True while either beep plays; the triggers use it so a new beep never overlaps one already
	/// playing.
	/// </summary>
	public static bool PlayingBeep() {
		if(instance == null) return false;
		
		return (instance.GoodMoveBeep.isPlaying || instance.BadMoveBeep.isPlaying);
	}

	/// <summary>
	/// Does nothing when beeps are off, no instance exists, or any beep is playing.
	/// </summary>
	public static void TriggerGoodMoveBeep() {
		if(!DoingMoveBeeps || instance == null) return;
		if(!PlayingBeep()) {
			instance.GoodMoveBeep.Play();
		}
	}
	
	public static void TriggerBadMoveBeep() {
		if(!DoingMoveBeeps || instance == null) return;
		if(!PlayingBeep()) {
			instance.BadMoveBeep.Play();
		}
	}
	
	public static bool DoingAutoPlay = false;
}

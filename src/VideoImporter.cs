/*
 * Builds the in-memory scene table for the running game from an XML asset and turns scene names
 * into video-player objects in the Unity scene. Start loads the XML into SceneData/ActionData
 * records, stored in the shared static s_data, and restores saved progress from PlayerPrefs when
 * continuing. CreateFirstClip picks the opening scene. CreateNextScene and MakeNewClip then
 * instantiate the prefab for each scene the player reaches. Death, pickup, respawn and skip
 * cutscenes go through SetupEmptyClip, and the static GameManager flags JustDied, DoingSkipScene
 * and Doing_AltScene decide which clip plays next. A coroutine pair can also download and unzip a
 * video archive.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class VideoImporter : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; the static clip-creation methods read VideoScenePrefab, VideoClipParent
	/// and GameCompleteScene through it, so they only work once Start has run.
	/// </summary>
	public static VideoImporter instance;
	/// <summary>
	/// Global scene table read by every static lookup. LoadXML points it at t_data, so both names
	/// refer to the same list object afterwards.
	/// </summary>
	public static List<SceneData> s_data = new List<SceneData>();
	public static bool DoingXMLSceneList = false;
	/// <summary>
	/// Set when a Space Ace session is continued with reverse play, and cleared by PlayDeathScene
	/// after it has used it to remap the scene number.
	/// </summary>
	public static bool playingReverse = false;
	/// <summary>
	/// Shared between DownloadZip, which raises and lowers it, and ImportAllDLVideos, which polls
	/// it to know when the archive is on disk.
	/// </summary>
	public bool downloading = false;

	public TextAsset test;
	public UILabel ProgressLabel;
	/// <summary>
	/// The list LoadXML appends each parsed scene to; it stays in declaration order as read from
	/// the XML.
	/// </summary>
	public List<SceneData> t_data = new List<SceneData>();

	/// <summary>
	/// Unity scene loaded on game completion when no new high score prompt is shown.
	/// </summary>
	public string GameCompleteScene = "Scene_2_0_DragonsLair_MainMenu";

	/// <summary>
	/// Resources-relative path, without extension, that Start passes to LoadXML.
	/// </summary>
	public string FileToBeLoaded = "xml/DragonsLair";

	/// <summary>
	/// One playable scene as read from a scene element of the XML. Its actions are sorted by start
	/// time when LoadXML builds it.
	/// </summary>
	[System.Serializable]
	public class SceneData
	{
		public string name;	//reference name of the scene, e.g. "1"
		public string mainVideo; // e.g. the full main clip for Scene 1. The scene clip will stop and wait for the player input which triggers game over or enter another scene
		public string mainDeath; // Possibly not needed
		public string mainGameOverVideo; // the clip when the player dies with no lives left
		public string RespawnVideoClip; // The disrupted clip for respawning, this should be played to give the player some respite before trying again
		/// <summary>
		/// Parsed with the invariant culture, so "12.5" reads as 12.5 on every device locale;
		/// unparsable text leaves 0.
		/// </summary>
		public float clipDuration;
		public List<ActionData> actions;	//the list of actions for this scene that needs to be completed
		public bool flipped;		// Determines whether the scene itself will be flipped

		public SceneData() { }

		public void Print()
		{
			Debug.Log(this.ToString());
		}
		/// <summary>
		/// Multi-line debug dump. It walks actions, so actions must be non-null; every loader in
		/// this class sets it to a list, possibly empty.
		/// </summary>
		override public string ToString()
		{
			string output_string = "\n============================\n" + "Scene: " + this.name + "\n"
				+ "Main Video Path: " + mainVideo + "\n"
				+ "Death Animation Path: " + mainDeath + "\n"
				+ "main GameOver Video: " + mainGameOverVideo + "\n"
				+ "clip Duration: " + clipDuration.ToString() + "\n"
				+ "-------\n";

			for (int i = 0; i < this.actions.Count; i++)
				output_string += actions[i].ToString() + "\n-------\n";

			return output_string;
		}
	}

	/// <summary>
	/// One timed input window inside a scene: when it opens and closes, which keys succeed, kill or
	/// pick up, and which scene each outcome leads to.
	/// </summary>
	[System.Serializable]
	public class ActionData
	{
		public string flags;				//string of the flags, ushort, for scene x/y video and Death
		public float startFrame;			// when the video clip should play the important action - start index i.e. player has 5 seconds to react to the scene
		public float endFrame;				// end index i.e. the player has 10 seconds to react
		public int score;					// players score for this action i.e how much was the hero worth
		public int actionIndex;				// index of the action in the list
		public List<Define.ActionKeyType> displayMoves;	//what should pop up on controller
		public List<Define.ActionKeyType> correctKeys;	// What should be clicked to move on corectly
		public string GoToSceneOnComplete; // when the action is correct what scene should trigger next
		public string GoToSceneOnDeath;    // when the action was incorrect, then what should trigger
		public string GoToSceneOnPickup; 	// If an item has been picked up then the video player needs to go to a different scene
		public string GoToSceneOnMiss;		// If on a Space Ace Level where you need to dodge, miss then go to this scene - Only for space ace
		public string checkpt;				// If the player dies, where should the restart be
		public Define.ActionDifficulty difficulty; // what level of difficulty should this scene complete type be
		public string deathClip;			// What scene should trigger if the player failed the scene
		public List<Define.ActionKeyType> deathKeys;	//the list of keys that cause death for a stage
		public string GameOverClip;			// Background video for showing the score
		public List<string> deathKeyVideos;	// the list of death videos coresponding to the keys to be pressed to cause death
		public string PickupClip;			// What clip will be shown after a relic or other item is picked up, this should be the background video e.g. M2.mp4
		public Define.PickupType pickupType; // The type of item that will be picked up
		public List<Define.ActionKeyType> pickupKeys;	// Keystrokes that trigger the plaup of the clip previously shown
		public List<Define.ActionKeyType> altSceneKeys;	// The alternative button sequence if on reverse for Space Ace
		public string ContainsItem; 		// If this scene has an item in it then trigger the sequence of 1s so that the game needs to open the compass menu as well
		public float jumpPointTime;			// When should the player be taken to a new location if he picks something up?
		public bool ignoreOnReverse;		// This action should not be played on reverse Space Ace only.

		public ActionData() { }

		public void Print()
		{
			Debug.Log(this.ToString());
		}

		/// <summary>
		/// Debug dump of every field. displayMoves, correctKeys and deathKeys are read without null
		/// checks because each loader always creates them. The per-game lists below are guarded
		/// because a loader only fills them for some games.
		/// </summary>
		override public string ToString()
		{
			string output_string = "   startFrame: " + this.startFrame.ToString() + "\n"
				+ "   endFrame: " + this.endFrame.ToString() + "\n"
				+ "   flags: " + this.flags.ToString() + "\n"
				+ "   score: " + this.score.ToString() + "\n"
				+ "   actionIndex: " + this.actionIndex.ToString() + "\n"
				+ "   GoToSceneOnComplete: " + this.GoToSceneOnComplete + "\n"
				+ "   GoToSceneOnDeath: " + this.GoToSceneOnDeath + "\n"
				+ "   GoToSceneOnPickup: " + this.GoToSceneOnPickup + "\n"
				+ "   GoToSceneOnMiss: " + this.GoToSceneOnMiss + "\n"
				+ "   check pt: " + this.checkpt + "\n"
				+ "   Death Clip: " + this.deathClip + "\n"
				+ "   Pickup Clip: " + this.PickupClip + "\n"
				+ "   Pickup Type: " + this.pickupType + "\n"
				+ "   difficulty: " + this.difficulty + "\n";

			output_string += "   Display the following moves: ";
			for (int i = 0; i < displayMoves.Count; i++)
				output_string += "\n      " + displayMoves[i].ToString();

			output_string += "\n   Correct Keys: ";
			for (int i = 0; i < correctKeys.Count; i++)
				output_string += "\n      " + correctKeys[i].ToString();

			output_string += "\n   Pickup Keys: ";
			// pickupKeys is created only on the Dragon's Lair 2 or timing-list path and
			// altSceneKeys only on the Space Ace path, so either may be null here.
			if (this.pickupKeys != null)
				for (int i = 0; i < pickupKeys.Count; i++)
					output_string += "\n      " + pickupKeys[i].ToString();

			output_string += "\n   AltScene Keys: ";
			if (this.altSceneKeys != null)
				for (int i = 0; i < altSceneKeys.Count; i++)
					output_string += "\n      " + altSceneKeys[i].ToString();

			output_string += "\n   Death Keys: ";
			for (int i = 0; i < deathKeys.Count; i++)
				output_string += "\n      " + deathKeys[i].ToString();

			output_string += "\n   Death Key Videos: ";
			if (this.deathKeyVideos != null)
				for (int i = 0; i < deathKeyVideos.Count; i++)	// debug tool
					output_string += "\n      " + deathKeyVideos[i];

			return output_string;
		}

		/// <summary>
		/// Overwrites the success target at run time and echoes the new value to the on-screen
		/// debugger.
		/// </summary>
		public void SetCompleteClip(string val) 
		{
			this.GoToSceneOnComplete = val; 
			GUI_Debugger.PrintScreenNoExtraData(GoToSceneOnComplete);
		}
	}


	// ##################### Now start instance methods

	public GameObject VideoScenePrefab;		// When instantiated create video clip player based on a preset
	public Transform VideoClipParent;		// The parent of the video clip player. Utilized to store all of the video clips being played

	public bool CreateVideoWhenDone = false; // Once XML file has been imported and arranged create the video clip
	/// <summary>
	/// Loads the scene table first and only then restores saved state. The Dragon's Lair 2 pickup
	/// restore indexes GameManager.InGamePickups, which LoadXML may already have extended with the
	/// pickups it registers.
	/// </summary>
	void Start()
	{
		instance = this;
		LoadXML (FileToBeLoaded);

		// Restoring saved state happens only for a continued game. Each game type reads its own
		// PlayerPrefs keys, and a fresh game leaves GameManager as it is.
		if (Define.Continuing) {
			if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR) {
				// Stored mode 0 means Home and any other integer means Arcade. Difficulty is Easy
				// only for the exact string "Easy"; anything else, including a missing key, gives
				// Hard.
				GameManager.CurrentGameMode = PlayerPrefs.GetInt ("CurrentMode") == 0 ? GameManager.GameMode.Home : GameManager.GameMode.Arcade;
				GameManager.CurrentDiffculty = PlayerPrefs.GetString ("CurrentDifficulty") == "Easy" ? GameManager.Diffculty.Easy : GameManager.Diffculty.Hard;

				// Thirteen saved round lists, keys CurrentSceneList_0 to CurrentSceneList_12.
				// CurrentSceneList must already have at least 13 slots because entries are
				// assigned by index.
				for (int i = 0; i < 13; i++) {
					GameManager.CurrentSceneList [i] = PlayerPrefsX.GetStringArray ("CurrentSceneList_" + i);
				}

				// SceneChoices may be shorter than 13. Existing slots are replaced, and missing
				// ones are appended in order, so after the loop it holds at least 13 lists.
				for (int i = 0; i < 13; i++) {
					if (GameManager.SceneChoices.Count > i)
						GameManager.SceneChoices [i] = new List<int> (PlayerPrefsX.GetIntArray ("SceneChoices_" + i));
					else
						GameManager.SceneChoices.Add(new List<int> (PlayerPrefsX.GetIntArray ("SceneChoices_" + i)));
				}

				GameManager.Completed_1st_Pass = PlayerPrefsX.GetBool ("Completed_1st_Pass");
				GameManager.Completed_2nd_Pass = PlayerPrefsX.GetBool ("Completed_2nd_Pass");
				GameManager.Completed_3rd_Pass = PlayerPrefsX.GetBool ("Completed_3rd_Pass");

				GameManager.ReplaySceneWhenFailed = PlayerPrefsX.GetBool ("ReplaySceneWhenFailed");

				GameManager.ReDoList = new List<string> (PlayerPrefsX.GetStringArray ("redoList"));

				GameManager.LastUsedScene = PlayerPrefs.GetString ("lastSceneUsed");
				GameManager.CurrentRound = PlayerPrefs.GetInt ("CurrentRound");

			} else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2) {
				// The saved flags are applied to InGamePickups by position: the first bool goes to
				// entry 0, the second to entry 1, and so on. The saved array therefore must not be
				// longer than the list.
				bool[] vals = PlayerPrefsX.GetBoolArray("DL2_Pickups_PickedUp");

				int i = 0;
				foreach (bool val in vals) {
					GameManager.InGamePickups[i++].PickedUp = val;
				}

				// Get the values that have been saved for flipped scenes
				bool[] flipped = PlayerPrefsX.GetBoolArray("DL2_FlippedScenes_Flipped");
				// Scene names and flip flags were saved as two parallel arrays and are paired by
				// index. A name with no matching flag gets false. A name already in FlippedScenes
				// keeps its existing value, so for duplicate names the first one wins.
				string[] strFlipped = PlayerPrefsX.GetStringArray("DL2_FlippedScenes_Scenes");

				for (int j = 0; j < strFlipped.Length; j++) 
					if(!GameManager.FlippedScenes.ContainsKey(strFlipped[j]))
						GameManager.FlippedScenes.Add(strFlipped[j], j < flipped.Length ? flipped [j] : false);


				GameManager.CurrentGameMode = PlayerPrefs.GetInt ("DL2_CurrentMode") == 0 ? GameManager.GameMode.Home : GameManager.GameMode.Arcade;
			}
			else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE){
				// The saved text must exactly name a Diffculty member, or Enum.Parse throws and
				// the rest of Start does not run.
				GameManager.CurrentDiffculty = (GameManager.Diffculty)System.Enum.Parse(typeof(GameManager.Diffculty),PlayerPrefs.GetString("SA_CurrentDifficulty"));
			}
		}
	}

	/// <summary>
	/// Chooses and creates the opening scene. Nothing happens unless CreateVideoWhenDone is set and
	/// the XML produced at least one scene. A new game picks its start per game and mode and saves.
	/// A continued game resumes the stored current-scene name.
	/// </summary>
	public void CreateFirstClip()
	{		
		if (CreateVideoWhenDone && s_data.Count > 0) 
		{
			if (!Define.Continuing)
			{
				if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR) 
				{
					if (GameManager.CurrentGameMode == GameManager.GameMode.Home) 
					{
						// Home mode sets ReplaySceneWhenFailed to true. The Arcade branch below
						// sets it to false.
						GameManager.ReplaySceneWhenFailed = true;

						// A non-empty checkpoint resumes there with respawnScene true; otherwise
						// Home starts from the second XML entry, s_data[1], so the table needs at
						// least two scenes on that path.
						if (GameManager.CheckPtScene != null && GameManager.CheckPtScene != string.Empty) 
						{
							CreateNextScene (GameManager.CheckPtScene, true, false);
							GameManager.SaveGame ();
						} 
						else 
						{
							GameManager.ResetArcadeVals ();
							CreateNextScene (s_data [1].name, false, false);
							GameManager.SaveGame ();
						}
					}
					else if (GameManager.CurrentGameMode == GameManager.GameMode.Arcade) 
					{
						
						GameManager.ReplaySceneWhenFailed = false;

						// Only null counts as no checkpoint here, so an empty-string checkpoint
						// still takes the first branch. Without a redo pass in progress or
						// finished, the next scene comes from GameManager.GetNextArcadeScene
						// rather than the checkpoint.
						if (GameManager.CheckPtScene != null) 
						{
							if(GameManager.DoingReDoList || GameManager.Completed_RedoList){
								CreateNextScene (GameManager.CheckPtScene, false, false);
								GameManager.SaveGame();
							}
							else{
								CreateNextScene (GameManager.GetNextArcadeScene(), false, false);
								GameManager.SaveGame ();
							}
						}
						else 
						{
							GameManager.ResetArcadeVals ();
							// A fresh Arcade run starts at the first XML entry, unlike Home, which
							// starts at the second.
							CreateNextScene (s_data [0].name, false, false);
							GameManager.SaveGame ();
						}
					}
				}
				else if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
				{
					CreateNextScene (s_data [0].name, false, false);
					GameManager.SaveGame ();
				}
				else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
				{
					playingReverse = false;
					CreateNextScene (s_data [0].name, false, false);
					GameManager.SaveGame ();
				}
			} 
			else 
			{
				// Unlike a new game, the continue paths for Dragon's Lair 2 and Space Ace do not
				// call SaveGame.
				if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR){
					CreateNextScene (PlayerPrefs.GetString ("CurrentScene"), false, false);
					GameManager.SaveGame ();
				}					
				else if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2){
					string sceneName = PlayerPrefs.GetString ("DL2_CurrentScene");
					// Flip state is stored per root name, so "12P" looks up "2" (see
					// GetSceneRoot); an unknown root plays unflipped.
					string sceneRoot = GetSceneRoot(sceneName);
					CreateNextScene (sceneName, false, GameManager.FlippedScenes.ContainsKey(sceneRoot) ? GameManager.FlippedScenes[sceneRoot] : false);
				}
				else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE){
					// Reverse play is restored before the scene is created so that PlayDeathScene
					// sees it on the first death.
					playingReverse = PlayerPrefs.GetInt("SA_PlayingReverse") == 1;
					CreateNextScene (PlayerPrefs.GetString ("SA_CurrentScene"), false, false);
				}
				
			}
		}
	}

	/// <summary>
	/// Parses the scene XML into t_data and publishes it as s_data. FromResources loads a TextAsset
	/// by Resources path; otherwise path is a file path given to XmlDocument.Load. The shape
	/// required of each scene and action element is fixed by the SelectSingleNode calls below.
	/// </summary>
	public void LoadXML(string path, bool FromResources = true)
	{
		XmlDocument xml = new XmlDocument();
		// With no resolver, external entities and DTDs referenced by the XML are not fetched.
		xml.XmlResolver = null;

		if (FromResources) {
			GUI_Debugger.PrintScreen ("Load xml from resources: ~~~~~~~~");
			// Resources.Load gives null for a missing asset, so a wrong path fails at xmldoc.text.
			TextAsset xmldoc = (TextAsset)Resources.Load (path, typeof(TextAsset));
			xml.LoadXml (xmldoc.text);
		} else {
			GUI_Debugger.PrintScreen("streaming");
			xml.Load (path);
		}

		// Every child of the root element is treated as a scene, including comment nodes, in
		// document order.
		XmlNodeList doc = xml.DocumentElement.ChildNodes;

		foreach (XmlNode scene in doc) 
		{
			// Restarts at 0 for each scene so that actionIndex records the action's position
			// within its own scene.
			int i = 0;
			SceneData temp_scene_data = new SceneData();
			temp_scene_data.name = scene.SelectSingleNode ("sceneName").InnerText;
			temp_scene_data.mainVideo = scene.SelectSingleNode ("mainVideo").InnerText;
			temp_scene_data.mainDeath = scene.SelectSingleNode ("mainDeath").InnerText;
			temp_scene_data.mainGameOverVideo = scene.SelectSingleNode ("mainGameOverVideo").InnerText;
			temp_scene_data.RespawnVideoClip = scene.SelectSingleNode ("RespawnVideoClip").InnerText;
			// Flipped is optional and defaults to false. When present, bool.Parse accepts
			// "true"/"false" in any letter case and throws on anything else. The other scene
			// children are required, since a missing one gives a null node and InnerText throws.
			temp_scene_data.flipped = scene.SelectSingleNode("Flipped") != null ? bool.Parse(scene.SelectSingleNode ("Flipped").InnerText) : false;
			float.TryParse (scene.SelectSingleNode ("clipDuration").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_scene_data.clipDuration);
			temp_scene_data.actions = new List<ActionData> ();

			foreach (XmlNode action in scene.SelectNodes("action") )
			{
				ActionData temp_action = new ActionData();
				// Invariant culture again, so times written with a dot parse the same everywhere;
				// unparsable text leaves the field at 0.
				float.TryParse (action.SelectSingleNode ("startTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_action.startFrame);
				float.TryParse (action.SelectSingleNode ("endTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_action.endFrame);
				temp_action.flags = action.SelectSingleNode ("flags").InnerText;
				// int.TryParse here uses the current culture; text that fails to parse leaves
				// score at 0.
				int.TryParse (action.SelectSingleNode ("score").InnerText, out temp_action.score);
				temp_action.actionIndex = i;
				temp_action.GoToSceneOnComplete = action.SelectSingleNode ("GoToSceneOnComplete").InnerText;
				temp_action.GoToSceneOnDeath = action.SelectSingleNode ("GoToSceneOnDeath").InnerText;
				temp_action.checkpt = action.SelectSingleNode ("CheckPTScene").InnerText;
				temp_action.deathClip = action.SelectSingleNode ("deathClip").InnerText;
				temp_action.GameOverClip = action.SelectSingleNode ("GameOverClip").InnerText;
				// Enum.Parse is case-sensitive and throws on a name that is not an
				// ActionDifficulty member, which aborts the whole load.
				temp_action.difficulty = (Define.ActionDifficulty)System.Enum.Parse(typeof(Define.ActionDifficulty), action.SelectSingleNode ("difficulty").InnerText);

				if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE){
					// Only the exact text "True" sets the flag; "true" or "1" give false. Other
					// games never read this node, so it may be absent for them.
					temp_action.ignoreOnReverse = action.SelectSingleNode("ignoreOnReverse").InnerText == "True";
				}

				temp_action.displayMoves = new List<Define.ActionKeyType> ();
				// All children of every displayMoves element are appended in document order. Two
				// displayMoves elements each holding two keys give a four-entry list. With no such
				// element the list stays empty rather than null.
				foreach (XmlNode node in action.SelectNodes("displayMoves"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.displayMoves.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}

				temp_action.correctKeys = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("correctkeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.correctKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}

				// Get death keys, should they exist
				temp_action.deathKeys = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("deathOnKeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.deathKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}

				temp_action.deathKeyVideos = new List<string> ();
				foreach (XmlNode node in action.SelectNodes("deathVideoOnKeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.deathKeyVideos.Add(node.ChildNodes[nodeCount].InnerText);
				}

				// Pickup fields are read for Dragon's Lair 2 and also whenever the timing-list
				// Unity scene is loaded. GoToSceneOnPickup and PickupClip are then required nodes,
				// while PickupType is optional and defaults to NONE.
				if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 
					|| Application.loadedLevelName == "Build_TimingListScene") 
				{
					temp_action.GoToSceneOnPickup = action.SelectSingleNode ("GoToSceneOnPickup").InnerText;
					temp_action.PickupClip = action.SelectSingleNode ("PickupClip").InnerText;
					temp_action.pickupType = action.SelectSingleNode("PickupType") != null ? (Define.PickupType)System.Enum.Parse(typeof(Define.PickupType), action.SelectSingleNode ("PickupType").InnerText) : Define.PickupType.NONE;

					temp_action.pickupKeys = new List<Define.ActionKeyType> ();
					foreach (XmlNode node in action.SelectNodes("pickupkeys"))
					{
						for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
							temp_action.pickupKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
					}

					// Registers each pickup type once, from the first scene in document order that
					// carries it. Scenes whose name contains "P" are skipped. Example: "5" with
					// type X registers (X, "5"); a later "5P" or "9" with type X adds nothing.
					if (temp_action.pickupType != Define.PickupType.NONE && !temp_scene_data.name.Contains ("P")) 
					{
						if (!GameManager.InGamePickups.Where (x => x.Type == temp_action.pickupType).Any ())
							GameManager.InGamePickups.Add (new GameManager.Pickups (temp_action.pickupType, temp_scene_data.name));
					}
				} 
				else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE 
					|| Application.loadedLevelName == "Build_TimingListScene") 
				{
					temp_action.GoToSceneOnMiss = action.SelectSingleNode ("GoToSceneOnMiss").InnerText;

					temp_action.altSceneKeys = new List<Define.ActionKeyType> ();
					foreach (XmlNode node in action.SelectNodes("altscenekeys"))
					{
						for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
							temp_action.altSceneKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));	
					}
				}

				temp_scene_data.actions.Add (temp_action);
				i++;
			}

			// List.Sort is not stable, so ties on start time fall back to the XML position.
			// Example: A(start 5, index 0), B(2, 1), C(5, 2) sort to B, A, C.
			temp_scene_data.actions.Sort((x,y) => x.startFrame != y.startFrame ? x.startFrame.CompareTo(y.startFrame) : x.actionIndex.CompareTo(y.actionIndex));
			t_data.Add(temp_scene_data);
		}

		// Reference assignment, not a copy: s_data and t_data now name the same list.
		s_data = t_data;
	}

	/**
	 * Return the list of action data for a particular scene
	 * 
	 * @param XmlNode scene The scene XML doc block being parsed
	 * @param Define.ActionDifficulty type The type of skill difficulty being used
	 */
	public List<ActionData> GetActionData(XmlNode scene, Define.ActionDifficulty type)
	{
		// Parses the action elements of one scene node like the inner loop of LoadXML, but it does
		// not set difficulty or ignoreOnReverse, register pickups or sort. The list keeps XML
		// order, with actionIndex 0, 1, 2 and so on. The type argument is not consulted in this
		// body.
		int i = 0;
		List<ActionData> actions = new List<ActionData>();

		foreach (XmlNode action in scene.SelectNodes("action") )
		{
			ActionData temp_action = new ActionData();
			float.TryParse (action.SelectSingleNode ("startTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_action.startFrame);
			float.TryParse (action.SelectSingleNode ("endTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_action.endFrame);
			temp_action.flags = action.SelectSingleNode ("flags").InnerText;
			int.TryParse (action.SelectSingleNode ("score").InnerText, out temp_action.score);
			temp_action.actionIndex = i;
			temp_action.GoToSceneOnComplete = action.SelectSingleNode ("GoToSceneOnComplete").InnerText;
			temp_action.GoToSceneOnDeath = action.SelectSingleNode ("GoToSceneOnDeath").InnerText;
			temp_action.checkpt = action.SelectSingleNode ("CheckPTScene").InnerText;
			temp_action.deathClip = action.SelectSingleNode ("deathClip").InnerText;
			temp_action.GameOverClip = action.SelectSingleNode ("GameOverClip").InnerText;

			temp_action.displayMoves = new List<Define.ActionKeyType> ();
			foreach (XmlNode node in action.SelectNodes("displayMoves"))
			{
				for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
					temp_action.displayMoves.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
			}

			temp_action.correctKeys = new List<Define.ActionKeyType> ();
			foreach (XmlNode node in action.SelectNodes("correctkeys"))
			{
				for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
					temp_action.correctKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
			}

			// Get death keys, should they exist
			temp_action.deathKeys = new List<Define.ActionKeyType> ();
			foreach (XmlNode node in action.SelectNodes("deathOnKeys"))
			{
				for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
					temp_action.deathKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
			}

			temp_action.deathKeyVideos = new List<string> ();
			foreach (XmlNode node in action.SelectNodes("deathVideoOnKeys"))
			{
				for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
					temp_action.deathKeyVideos.Add(node.ChildNodes[nodeCount].InnerText);
			}

			// Same per-game branching as LoadXML: pickup fields for Dragon's Lair 2 or the
			// timing-list scene, otherwise miss and alternate keys for Space Ace.
			if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 
				|| Application.loadedLevelName == "Build_TimingListScene") 
			{
				temp_action.GoToSceneOnPickup = action.SelectSingleNode ("GoToSceneOnPickup").InnerText;
				temp_action.PickupClip = action.SelectSingleNode ("PickupClip").InnerText;
				temp_action.pickupType = action.SelectSingleNode("PickupType") != null ? (Define.PickupType)System.Enum.Parse(typeof(Define.PickupType), action.SelectSingleNode ("PickupType").InnerText) : Define.PickupType.NONE;

				temp_action.pickupKeys = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("pickupkeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.pickupKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}
			} 
			else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE
				|| Application.loadedLevelName == "Build_TimingListScene") 
			{
				temp_action.GoToSceneOnMiss = action.SelectSingleNode ("GoToSceneOnMiss").InnerText;

				temp_action.altSceneKeys = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("altscenekeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.altSceneKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));	
				}
			}

			actions.Add(temp_action);
			i++;
		}

		return actions;
	}

	/// <summary>
	/// Coroutine that prepares one folder per game under Define.androidDataPath, downloads the
	/// Dragon's Lair archive, waits for it, and then extracts it into androidDataPath.
	/// </summary>
	public IEnumerator ImportAllDLVideos()
	{		
		CreateFolder(Define.androidDataPath + "/BelbeVex");
		CreateFolder(Define.androidDataPath + "/DragonsLair");
		CreateFolder(Define.androidDataPath + "/DragonsLair2");
		CreateFolder(Define.androidDataPath + "/SpaceAce");

		StartZipDownload ("https://docs.google.com/uc?authuser=0&id=YOUR_FILE_ID&export=download", "DragonsLair");

		// StartCoroutine runs DownloadZip up to its first yield at once, so downloading is already
		// true when this loop first checks it. The loop then yields one frame at a time until the
		// file has been written.
		while (downloading) 
		{
			yield return 0;
		}

		// Reads the file DownloadZip wrote: androidDataPath + "/DragonsLair.zip", from the
		// fileName argument "DragonsLair".
		UnZipFile (Define.androidDataPath + "/DragonsLair.zip", Define.androidDataPath);

		yield return 0;
	}

	public static void DoubleCheckFileExists(string path)
	{
		if (File.Exists (path)) 
		{
			GUI_Debugger.PrintScreen ("the file exists");
		} 
		else 
		{
			GUI_Debugger.PrintScreen ("the file does not exists");
		}
	}


	/// <summary>
	/// Creates the directory only if it is missing and reports which case happened on the debug
	/// screen.
	/// </summary>
	public static void CreateFolder(string path)
	{
		if (Directory.Exists (path)) 
		{
			GUI_Debugger.PrintScreen ("the folder already exists");
		} 
		else 
		{
			GUI_Debugger.PrintScreen ("Created new folder");
			Directory.CreateDirectory (path);
		}
	}

	/// <summary>
	/// Runs DownloadZip on this component, so the download stops if the GameObject is disabled or
	/// destroyed.
	/// </summary>
	public void StartZipDownload(string downloadLink, string fileName)
	{
		StartCoroutine (DownloadZip (downloadLink, fileName));
	}

	/// <summary>
	/// Polls the WWW request once per frame and shows its progress, then writes the response bytes
	/// to androidDataPath/&lt;fileName&gt;.zip and clears the downloading flag.
	/// </summary>
	IEnumerator DownloadZip(string downloadLink, string fileName)
	{
		GUI_Debugger.PrintScreenNoExtraData ("start download");
		downloading = true;
		WWW www = new WWW (downloadLink);

		while (!www.isDone) 
		{
			// progress runs from 0 to 1 and is truncated, so 0.437 shows as 43%.
			GUI_Debugger.PrintScreenNoExtraData ("Downloading " + fileName + ": " + ((int)(www.progress * 100f)).ToString () + "%...");
			yield return null;
		}

		string fullPath = Define.androidDataPath + "/" + fileName + ".zip";
		File.WriteAllBytes (fullPath, www.bytes);
		GUI_Debugger.PrintScreenNoExtraData ("download complete");
		GUI_Debugger.PrintLog ();
		downloading = false;
	}

	/// <summary>
	/// Extraction is done synchronously by ZipManager.Unzip between the two debug messages.
	/// </summary>
	public void UnZipFile(string filePath, string folderPath)
	{
		GUI_Debugger.PrintScreenNoExtraData ("start unzipping");
		ZipManager.Unzip (filePath, folderPath);
		GUI_Debugger.PrintScreenNoExtraData ("finished unzipping");
	}

	/* ########################### Use this method to setup a new scene ###########################
	 *	What it does:
	 * 	1. Creates the clip based on the prefab and parents it to the current clip container
	 * 	2. Uses the scene manager to find the XML data for that particular clip
	 * 	3. Passes the XML data to the prefab
	 * 	
	 * Clip Type? This relates to whether this specific scene is for story/arcade, Easy/Hard
	 */

	public static void CreateNextScene(string sceneName, bool respawnScene = false, bool flipScene = false)
	{
		// Adds 49 to the score on an ordinary forward move in Dragon's Lair. It is skipped for
		// alternate scenes, respawns after a death, skips, and when entering the first XML scene.
		// s_data must be non-empty because s_data[0] is read.
		if (!GameManager.Doing_AltScene && !GameManager.JustDied && !GameManager.DoingSkipScene && sceneName != s_data [0].name && Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
			GameManager.IncreaseScore (49);

		// Alternate scenes do not overwrite the last used scene, so the value keeps pointing at
		// the main path.
		if (!GameManager.Doing_AltScene)
			GameManager.LastUsedScene = sceneName; // Update the last used scene

		GUI_Debugger.PrintScreen ("Lasted use scene name: " + sceneName);

		// The reserved name GAME_COMPLETE ends the run: achievements are awarded, then either a
		// high-score prompt is shown or the reset-and-load path runs. No clip is created on this
		// path.
		if (sceneName == "GAME_COMPLETE") 
		{
			GUI_Debugger.PrintScreenNoExtraData ("Player Beat the Game");

			if (GameManager.CurrentGameMode == GameManager.GameMode.Home) 
			{
				// Unlock the 'Choose Your M(diffculty) Path' Achievement
				AchievementsMananger.CompletedAchievement(3);

				// Unlock the Master Story Achievement if the player did not need any help
				if(!GameManager.ShowingMoveGuide)
					AchievementsMananger.CompletedAchievement(7);
			}

			if (GameManager.CurrentGameMode == GameManager.GameMode.Arcade) 
			{
				// Unlock the 'Choose Your Mode Achievement
				AchievementsMananger.CompletedAchievement(4);


				if(!GameManager.ShowingMoveGuide)
					AchievementsMananger.CompletedAchievement(6);
			}

			// Flawless, infantilized and go-go-ace: their flags survived the whole game
			if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR && Define.flawlessIntact)
				AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLairAchievement.ACH06_FLAWLESS);
			if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && Define.infantalizedIntact)
				AchievementsMananger.CompletedAchievement((int)AchievementsMananger.SpaceAceAchievement.ACH06_INFANTILIZED);
			if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && Define.goGoAceIntact)
				AchievementsMananger.CompletedAchievement((int)AchievementsMananger.SpaceAceAchievement.ACH07_GOGOACE);
				

			// Dragon's Lair 2 never takes the high-score prompt. For the other games, a new high
			// score sets PlayerCompletedGame and raises the prompt instead of loading the
			// completion scene here.
			if (Define.CurrentGame != Define.CurrentGameType.DRAGONS_LAIR_2 && HighScoreManager.DidPlayerSetNewHighScore (GameManager.currentScore)) 
			{
				HighScoreManager.PlayerCompletedGame = true;
				HighScoreManager.TriggerSubmitNewHighScorePrompt ();
			}
			else 
			{
				// Resets GameManager, sets lastSceneIndex to -1, then loads GameCompleteScene
				// through the instance set in Start.
				GameManager.ResetGameManagerValues();
				Define.lastSceneIndex = -1;
				Application.LoadLevel (instance.GameCompleteScene);
			}

			// Whichever branch ran, the save is marked as not continuing and the current scene
			// name is set to "1" before saving, so the next session starts a new game.
			Define.Continuing = false;
			GameManager.CurrentSceneName = "1";

			GameManager.SaveGame ();

			return;
		}

		// Any other name goes to MakeNewClip with the same flags.
		MakeNewClip (sceneName, respawnScene, flipScene);
	}

	/// <summary>
	/// Creates the player object for a scene. A pending death or skip takes priority, and its
	/// cutscene plays first, with sceneName queued to follow. Otherwise the name is looked up in
	/// s_data and the prefab is instantiated and configured from that SceneData.
	/// </summary>
	public static void MakeNewClip(string sceneName, bool respawnScene = false, bool flipScene = false)
	{
		// JustDied is checked before DoingSkipScene and cleared after use, so a death respawn clip
		// wins when both are set and plays only once.
		if (GameManager.JustDied) 
		{
			PlayVideoThenContinueGame (sceneName, GetRespawnClipPath (sceneName), respawnScene);
			GameManager.JustDied = false;
			return;
		}

		// The skip clip path is read and cleared by GetSkipSceneVideoClipPath before this flag is
		// lowered.
		if (GameManager.DoingSkipScene) 
		{
			PlayVideoThenContinueGame (sceneName, GetSkipSceneVideoClipPath(sceneName), respawnScene);
			GameManager.DoingSkipScene = false;
			return;
		}

		// Linear search; the first scene with an equal name is used, so duplicate names in the XML
		// shadow later ones.
		for (int i = 0; i < s_data.Count; i++) 
		{
			if (s_data [i].name == sceneName) 
			{
				// In Dragon's Lair, main-path scenes with actions set the checkpoint from
				// actions[0], the earliest action after LoadXML's sort. Every other case,
				// including an alternate scene, clears Doing_AltScene and leaves the checkpoint
				// unchanged.
				if (!GameManager.Doing_AltScene && Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR && s_data [i].actions.Count > 0) 
				{
					string checkpt = s_data [i].actions [0].checkpt;
					GameManager.CheckPtScene = checkpt;
				}
				else
				{
					GameManager.Doing_AltScene = false;
				}

				// Each scene entry updates the game-over clip, so a later game over uses the video
				// of the scene being played.
				GameManager.GameOverVideoClip = s_data[i].mainGameOverVideo;

				GameObject temp = (GameObject)Instantiate(instance.VideoScenePrefab);
				// Parented under VideoClipParent with unit local scale so the new player matches
				// the container's transform.
				temp.transform.parent = instance.VideoClipParent;
				temp.transform.localScale = new Vector3(1,1,1);
				temp.name = s_data[i].name;

				GameManager.ActiveVideoController = temp.GetComponent<VideoController>();

				// The controller gets the scene record and the clip component gets its video path,
				// with preload, play-on-start and pause-at-end set.
				temp.GetComponent<VideoController>().clipData = s_data[i];
				temp.GetComponent<VideoController>().MobileFeedback();
				temp.GetComponent<GeneralPlayVideoClip>().MP4_Path = s_data[i].mainVideo;
				temp.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
				temp.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
				temp.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
				temp.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;
				temp.GetComponent<GeneralPlayVideoClip>().isRespawnScene = respawnScene;

				// Scene "14" never plays flipped, whatever flipScene says.
				if (flipScene && s_data[i].name != "14") 
					temp.GetComponent<GeneralPlayVideoClip> ().flip = true;

				GUI_Debugger.PrintScreenNoExtraData("CREATED THE SCENE: " + sceneName);

				return;
			}
		}

		// An unknown name only logs to both outputs; no object is created and GameManager flags
		// stay as set above.
		GUI_Debugger.PrintScreen ("!!!!!!!!! ERROR: DID NOT FIND THE SCENE: " + sceneName + ", please ensure that the xml has been setup with no mistakes !!!!!!!!!");
		Debug.LogError ("!!!!!!!!! ERROR: DID NOT FIND THE SCENE: " + sceneName + ", please ensure that the xml has been setup with no mistakes !!!!!!!!!");
	}

	/// <summary>
	/// Waits about delay seconds, then calls MakeNewClip directly, bypassing CreateNextScene's
	/// score, last-scene and game-complete handling.
	/// </summary>
	public IEnumerator TestLoad(string sceneName, bool respawnScene = false, bool flipScene = false)
	{
		GUI_Debugger.PrintScreenNoExtraData ("WAITTTTTTTTTTTTTTTTTTTTTTTTTTING");

		float t = 0.0f;
		float delay = 1f;
		// t advances by deltaTime/delay per frame, so with delay 1 and 60 fps it reaches 1 after
		// about 60 frames.
		while (t < 1.0f) 
		{
			t += Time.deltaTime / delay;
			yield return 0;
		}

		MakeNewClip(sceneName, respawnScene, flipScene);
	}

	/// <summary>
	/// Instantiates the same prefab for a cutscene that has no SceneData. The object name gets the
	/// prefix CurrentVideoClip_, and the controller is marked isDyingVideo.
	/// </summary>
	public static GameObject SetupEmptyClip(string clipName)
	{
		GameObject temp = (GameObject)Instantiate(instance.VideoScenePrefab);
		temp.transform.parent = instance.VideoClipParent;
		temp.name = "CurrentVideoClip_" + clipName;
		temp.transform.localScale = new Vector3(1,1,1);
		// The controller gets no clipData here, unlike in MakeNewClip.
		temp.GetComponent<VideoController> ().isDyingVideo = true;

		temp.GetComponent<VideoController>().MobileFeedback();
		temp.GetComponent<GeneralPlayVideoClip>().MP4_Path = clipName;
		temp.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
		temp.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
		temp.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
		temp.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;

		return temp;
	}

	/**
	 * Returns the root scene name, without pickup suffix or leading "1"
	 */

	public static string GetSceneRoot(string sceneName)
	{
		// Examples traced: "3E" gives "1"; "12P3" cuts to "12", then drops the leading 1 to give
		// "2"; "15" gives "5"; "1" stays "1"; "5P" gives "5".
		string root = sceneName;

		// Any name containing E maps to root "1" before any other rule applies.
		if (sceneName.Contains ("E"))
			return "1";

		// Everything from the first P onward is dropped.
		if (sceneName.Contains ("P"))
			root = sceneName.Substring (0, sceneName.IndexOf ("P"));

		// A single leading 1 is removed only when something follows it, so "1" itself survives.
		if (root.StartsWith ("1") && root.Length > 1)
			root = root.Substring (1, root.Length - 1);

		return root;
	}
		


	/// <summary>
	/// Plays a death clip and queues sceneName to follow it. Nothing happens while
	/// VideoQuestXMLMaker.DoingXMLTestScene is set. JustDied is raised so that MakeNewClip plays
	/// the respawn clip first when that scene is created.
	/// </summary>
	public static void PlayDeathScene(string clipName, string sceneName)
	{
		if (!VideoQuestXMLMaker.DoingXMLTestScene) 
		{
			GameObject temp;
			if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
			{
				// Space Ace death clips sit in a Deaths subfolder: "SpaceAce/S24D7.mp4" becomes
				// "SpaceAce/Deaths/S24D7.mp4". Replace rewrites every occurrence of "SpaceAce" in
				// the path.
				temp = SetupEmptyClip(clipName.Replace("SpaceAce", "SpaceAce/Deaths"));

				if (clipName.Contains("S24D12") || clipName.Contains("S24D7"))
					AchievementsMananger.CompletedAchievement((int)AchievementsMananger.SpaceAceAchievement.ACH12_SPACEBABY);
			}
			else
			{
				temp = SetupEmptyClip(clipName);
			}

			// Remove the chance of getting a flawless run
			if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
				Define.flawlessIntact = false;

			if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE 
				&& playingReverse)
			{
				// In reverse Space Ace play the target number's lowest bit is toggled: "24"
				// becomes "25" and "25" becomes "24". The name must be a plain integer, or
				// int.Parse throws. The flag is cleared after one use.
				sceneName = (int.Parse(sceneName) ^ 1).ToString();
				playingReverse = false;
			}

			// The scene name is passed after any reverse remap, and isDeathClip follows
			// GameManager.isGameOver at this moment.
			temp.GetComponent<GeneralPlayVideoClip> ().SetupNextScene(sceneName);
			temp.GetComponent<GeneralPlayVideoClip> ().isDeathClip = GameManager.isGameOver();

			string sceneRoot = VideoImporter.GetSceneRoot (sceneName);
			// Flip state is looked up by root name (see GetSceneRoot); root "4" is never flipped.
			if (GameManager.FlippedScenes.ContainsKey (sceneRoot) && GameManager.FlippedScenes [sceneRoot] && sceneRoot != "4") 
				temp.GetComponent<GeneralPlayVideoClip> ().flip = true;	

			GameManager.JustDied = true;

			GUI_Debugger.PrintScreen ("~~~~~ Player Just Died ~~~~~~");
		}
	}

	/// <summary>
	/// Like PlayDeathScene, but it neither raises JustDied nor remaps reverse scenes, so the queued
	/// scene plays without a respawn cutscene.
	/// </summary>
	public static void PlayPickupScene(string clipName, string sceneName)
	{
		if (!VideoQuestXMLMaker.DoingXMLTestScene) 
		{
			// Flip the scene if need be
			GameObject temp = SetupEmptyClip(clipName);
			temp.GetComponent<GeneralPlayVideoClip>().SetupNextScene(sceneName);

			string sceneRoot = VideoImporter.GetSceneRoot (sceneName);
			if (GameManager.FlippedScenes.ContainsKey (sceneRoot) && GameManager.FlippedScenes [sceneRoot] && sceneRoot != "4") 
				temp.GetComponent<GeneralPlayVideoClip> ().flip = true;	
			
		}		
	}

	/// <summary>
	/// Finds the scene's respawn clip by exact name. An unknown name falls back to a fixed Dragon's
	/// Lair 2 path.
	/// </summary>
	public static string GetRespawnClipPath(string sceneName)
	{
		for (int i = 0; i < s_data.Count; i++) 
		{
			if (s_data [i].name == sceneName) 
			{
				return s_data [i].RespawnVideoClip;
			}
		}

		return "DragonsLair2/R.mp4";
	}

	/**
	 *  Returns the cutscene clip to play when the next scene is skipped to, and clears it
	 * 
	 */
	public static string GetSkipSceneVideoClipPath(string sceneName)
	{
		GUI_Debugger.PrintScreen ("!!!!!!!!!!! DOING SCENE SKIP VIDEO !!!!!!!!!!!!!!");

		// Read then cleared, so each stored skip clip is handed out once and a second call returns
		// null.
		string text = GameManager.SkipSceneVideoClip;
		GameManager.SkipSceneVideoClip = null;
		return text;
	}

	// Uses the settings on the clip - This is only for respawned or ending the game scenes and rarely Death Scenes

	public static void PlayVideoThenContinueGame(string sceneName, string CutSceneClip, bool respawnScene = false)
	{
		GUI_Debugger.PrintScreen ("+++++ Play Cutscene Clip +++++ ");

		// The cutscene object is marked as a respawn and given sceneName to continue to after it
		// plays.
		GameObject temp = SetupEmptyClip(CutSceneClip);
		temp.GetComponent<GeneralPlayVideoClip>().SetupNextScene(sceneName);
		temp.GetComponent<GeneralPlayVideoClip>().isRespawnScene = true;
	}

	/**
	 * Same as LoadXML but will not import, instead it get the scene data and returns it
	 * 
	 * Will allow it for easier import of data
	 * 
	 * Allows the user to access the scene data whilst in unity instead of having to create a separate method 
	 */
	public static List<SceneData> GetSceneDataFromPath(string path, bool FromResources = true)
	{

		// Same parsing as LoadXML, but it returns a new list and leaves s_data, t_data and
		// GameManager.InGamePickups untouched.
		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;
		// Local result list; each call starts empty, so repeated calls never share entries.
		List<SceneData> temp_data = new List<SceneData>();

		if (FromResources) 
		{
			GUI_Debugger.PrintScreen ("Load xml from resources: ~~~~~~~~");
			TextAsset xmldoc = (TextAsset)Resources.Load (path, typeof(TextAsset));
			xml.LoadXml (xmldoc.text);
		} 
		else 
		{
			GUI_Debugger.PrintScreen("streaming");
			xml.Load (path);
		}

		XmlNodeList doc = xml.DocumentElement.ChildNodes;

		foreach (XmlNode scene in doc) 
		{
			int i = 0;
			SceneData temp_scene_data = new SceneData();
			temp_scene_data.name = scene.SelectSingleNode ("sceneName").InnerText;
			temp_scene_data.mainVideo = scene.SelectSingleNode ("mainVideo").InnerText;
			temp_scene_data.mainDeath = scene.SelectSingleNode ("mainDeath").InnerText;
			temp_scene_data.mainGameOverVideo = scene.SelectSingleNode ("mainGameOverVideo").InnerText;
			temp_scene_data.RespawnVideoClip = scene.SelectSingleNode ("RespawnVideoClip").InnerText;
			temp_scene_data.flipped = scene.SelectSingleNode("Flipped") != null ? bool.Parse(scene.SelectSingleNode ("Flipped").InnerText) : false;
			float.TryParse (scene.SelectSingleNode ("clipDuration").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_scene_data.clipDuration);
			temp_scene_data.actions = new List<ActionData> ();

			foreach (XmlNode action in scene.SelectNodes("action") )
			{
				ActionData temp_action = new ActionData();
				float.TryParse (action.SelectSingleNode ("startTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_action.startFrame);
				float.TryParse (action.SelectSingleNode ("endTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_action.endFrame);
				temp_action.flags = action.SelectSingleNode ("flags").InnerText;
				int.TryParse (action.SelectSingleNode ("score").InnerText, out temp_action.score);
				temp_action.actionIndex = i;
				temp_action.GoToSceneOnComplete = action.SelectSingleNode ("GoToSceneOnComplete").InnerText;
				temp_action.GoToSceneOnDeath = action.SelectSingleNode ("GoToSceneOnDeath").InnerText;
				temp_action.checkpt = action.SelectSingleNode ("CheckPTScene").InnerText;
				temp_action.deathClip = action.SelectSingleNode ("deathClip").InnerText;
				temp_action.GameOverClip = action.SelectSingleNode ("GameOverClip").InnerText;
				temp_action.difficulty = (Define.ActionDifficulty)System.Enum.Parse(typeof(Define.ActionDifficulty), action.SelectSingleNode ("difficulty").InnerText);

				if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE){
					temp_action.ignoreOnReverse = action.SelectSingleNode("ignoreOnReverse").InnerText == "True";
				}

				temp_action.displayMoves = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("displayMoves"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.displayMoves.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}

				temp_action.correctKeys = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("correctkeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.correctKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}

				// Get death keys, should they exist
				temp_action.deathKeys = new List<Define.ActionKeyType> ();
				foreach (XmlNode node in action.SelectNodes("deathOnKeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.deathKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
				}

				temp_action.deathKeyVideos = new List<string> ();
				foreach (XmlNode node in action.SelectNodes("deathVideoOnKeys"))
				{
					for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
						temp_action.deathKeyVideos.Add(node.ChildNodes[nodeCount].InnerText);
				}

				if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2
					|| Application.loadedLevelName == "Build_TimingListScene") 
				{

					temp_action.PickupClip = action.SelectSingleNode ("PickupClip").InnerText;
					temp_action.GoToSceneOnPickup = action.SelectSingleNode ("GoToSceneOnPickup").InnerText;
					temp_action.pickupType = action.SelectSingleNode("PickupType") != null ? (Define.PickupType)System.Enum.Parse(typeof(Define.PickupType), action.SelectSingleNode ("PickupType").InnerText) : Define.PickupType.NONE;

					temp_action.pickupKeys = new List<Define.ActionKeyType> ();
					foreach (XmlNode node in action.SelectNodes("pickupkeys"))
					{
						for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
							temp_action.pickupKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));
					}

				} 
				else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE
					|| Application.loadedLevelName == "Build_TimingListScene") 
				{
					temp_action.GoToSceneOnMiss = action.SelectSingleNode ("GoToSceneOnMiss").InnerText;

					temp_action.altSceneKeys = new List<Define.ActionKeyType> ();
					foreach (XmlNode node in action.SelectNodes("altscenekeys"))
					{
						for (int nodeCount = 0; nodeCount < node.ChildNodes.Count; nodeCount++)
							temp_action.altSceneKeys.Add((Define.ActionKeyType)System.Enum.Parse (typeof(Define.ActionKeyType), node.ChildNodes[nodeCount].InnerText));	
					}
				}

				temp_scene_data.actions.Add (temp_action);
				i++;
			}

			// Actions are not sorted here, so they stay in XML order, unlike LoadXML's start-time
			// order.
			temp_data.Add(temp_scene_data);
		}

		return temp_data;
	}

	// Returns the path for the video clip that the scene name relates to

	public static string GetMP4PathFromScene(List<SceneData> temp_data, string sceneName)
	{
		// Returns the main video of the first scene with an equal name.
		for (int i = 0; i < temp_data.Count; i ++) 
		{
			if (temp_data [i].name == sceneName) 
			{
				return temp_data [i].mainVideo;
			}
		}

		GUI_Debugger.PrintError ("!!!!!!! COULD NOT THE SCENE: " + sceneName);

		// On a miss an error is printed and the empty string is returned, so callers must check
		// for it.
		return string.Empty;
	}

	// Returns the scene data that build the particular scene by the scene 'reference' name

	public static SceneData GetSceneDataFromScene(List<SceneData> temp_data, string sceneName)
	{
		// Fallback for a miss: a new SceneData whose fields hold their defaults, with name, paths
		// and actions all null and clipDuration 0.
		SceneData temp = new SceneData ();

		for (int i = 0; i < temp_data.Count; i ++) 
		{
			if (temp_data [i].name == sceneName) 
			{
				return temp_data [i];
			}
		}

		GUI_Debugger.PrintError ("!!!!!!! COULD NOT THE SCENE: " + sceneName);

		// A miss never returns null, only this default record.
		return temp;
	}
}

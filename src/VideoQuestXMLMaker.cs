/*
 * Edits a list of video scenes and their timed actions through NGUI fields, previews a scene's
 * videos, and reads and writes the list as an XML timing file. SceneList holds every scene.
 * clipData and SceneIndex point at the scene on screen, whose actions appear as one child view per
 * action under ActionDataList, each with a matching colour in actionColors. UpdateClipData copies
 * the screen back into clipData and SceneList, and SetClipData does the reverse, so the methods
 * that change scene, save or preview call UpdateClipData first to keep unsaved edits.
 * CurrentSaveMode picks the resource file and the mode-only elements that LoadXML reads and
 * PrintXML writes.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Globalization;

public class VideoQuestXMLMaker : MonoBehaviour
{
    /// <summary>
    /// Static and public. Start sets it true and OnDestroy sets it false, so it is true only while
    /// this component exists.
    /// </summary>
    public static bool DoingXMLTestScene = false;

    //-----------------------Scene Info-----------------------------
    public UILabel sceneName; //The name of this Scene
    public UILabel mainVideo; // The name of the main video
    public UILabel mainDeath; // The name of the main death video
    public UILabel MainGameGameVideo; // The name of the game over video
    public UILabel RespawnVideoClip; // The name of the respawn video
    public UILabel ClipDuration; // The amount of time is spent playing the main video
    //--------------------------------------------------------------

    //----------------------Creation Variables-----------------------
    public int MaxActionFrames = 1;
    public int CurrentActionFrame = 0; // The index of the action frame currently worked on, only to be used for making
    //---------------------------------------------------------------

    //---------------Database-----------------------
    public VideoImporter.SceneData clipData; // the data we are currently working on
    public List<VideoImporter.SceneData> SceneList = new List<VideoImporter.SceneData>(); //THe data we aer currently creating

    public int SceneIndex = 0; //Which scene we are currently working on
    public UILabel SceneIndexLabel; // the display for the index of the scene we are currently working on

    /// <summary>
    /// Read into flipped by UpdateClipData and set by SetClipData. PrintXML writes it only in
    /// DRAGONS_LAIR_2 mode, and LoadXML reads a missing Flipped element as false.
    /// </summary>
    public UIToggle FlippedScene;
    //----------------------------------------------

    #region SmallVariables

    public GameObject VideoScenePrefab;

    /// <summary>
    /// Non-null while a main-video preview object exists. LoadAndPlayCurrentSceneData will not
    /// start another preview until this object is destroyed, for example by StopCurrentClip.
    /// </summary>
    [HideInInspector]
    public GameObject CurrentVideoClip;

    public GameObject DeathVideoScenePrefab;

    /// <summary>
    /// Set by PlayDeathVideo. Like the main clip, a live death clip blocks new previews until its
    /// object is destroyed.
    /// </summary>
    [HideInInspector]
    public GameObject CurrentDeathVideoClip;

    public Transform VideoClipParent;

    /// <summary>
    /// Parent of one view per action of the scene on screen. Child order is action order, and
    /// UpdateClipData numbers actionIndex by it. The navigation methods keep only the child at
    /// CurrentActionFrame active.
    /// </summary>
    public Transform ActionDataList;

    /// <summary>
    /// Instantiated for every action view. The code fetches a VideoQuestActionData component from
    /// each copy, so the prefab must have one.
    /// </summary>
    public GameObject ActionDataPrefab;

    /// <summary>
    /// Shows CurrentActionFrame as text. It is updated each time the shown action changes.
    /// </summary>
    public UILabel CurrenActionFrameDisplay;
    public UISprite ActionTitleSprite;

    /// <summary>
    /// One colour per action view, index for index with the children of ActionDataList. Every
    /// method that adds or removes a view adds or removes a colour at the same position, and
    /// SetClipData clears and rebuilds the list.
    /// </summary>
    public List<Color> actionColors = new List<Color>();

    /// <summary>
    /// Its text is parsed by AdjustTimes as the amount passed to each chosen view's AdjustTime.
    /// </summary>
    public UILabel adjustTimeValue;

    #endregion

    #region debugger

    /// <summary>
    /// Update writes the preview controller's timePassed here every frame while a controller
    /// exists.
    /// </summary>
    public UILabel TimeDisplayer;
    /// <summary>
    /// Static copy of AutoPlayToggle, refreshed by UpdateAutoPlay.
    /// </summary>
    public static bool DoingAutoPlay = false;
    public UIToggle AutoPlayToggle;

    #endregion

    #region Prompts

    /// <summary>
    /// Prompt panels. Each is only shown and hidden by its own Show/Hide method pair below.
    /// </summary>
    public GameObject ExitPromptUI;
    public GameObject DeleteActionPromptUI;

    public GameObject LoadXMLPromptUI;
    public GameObject OverWriteXMLPromptUI;
    public GameObject AdjustTimesPromptUI;

    /// <summary>
    /// Path that LoadXML reads. LoadXMLResourceXML and SetMode fill it with the resource file of
    /// the current mode.
    /// </summary>
    public UILabel LoadXMLPath;

    /// <summary>
    /// True until SetMode first runs. Only that first call also loads the XML.
    /// </summary>
    private bool loadXMLOnStart = true;

    #endregion

    #region   Testing with the Videos
    /// <summary>
    /// Components of the current main-video preview, set by LoadAndPlayCurrentSceneData. The pause
    /// and step controls do nothing while both are null, and GetClipDuration does nothing while the
    /// player is null.
    /// </summary>
    VideoController debugControllerClip;
      GeneralPlayVideoClip debugVideoClip;

      public GameObject PausedIcon;
      public GameObject PlayIcon;

    /// <summary>
    /// Pause state of the preview. Update resets it to false on every frame in which no controller
    /// exists.
    /// </summary>
    bool PausedVideo = false;
    #endregion
    #region DeleteInsert SceneDataPrompt
    /// <summary>
    /// Shown and hidden by ShowDeleteScenePromptUI and HideDeleteScenePromptUI.
    /// </summary>
    public GameObject DeleteScenePrompt;
    #endregion

    #region Feedback
    /// <summary>
    /// Text and colour are driven by ShowFeedback.
    /// </summary>
    public UILabel feedbackLabel;
    #endregion

    /// <summary>
    /// The game this file belongs to. It picks the resource file name, the backup folder and which
    /// mode-only XML elements are read and written. SetMode sets it from ModeList.
    /// </summary>
    public Define.CurrentGameType CurrentSaveMode;
    public UIPopupList ModeList;
    public UILabel ModeLabel;

    //--------------------------To reduce load times---------------
     public void Start()
     {
         // White becomes actionColors[0]. The navigation methods and CreateNewAction read colours
         // by action index, so index 0 needs a colour before any scene is loaded.
         DoingXMLTestScene = true;
         actionColors.Add(new Color(1, 1, 1, 1));
     }

     public void OnDestroy()
     {
         DoingXMLTestScene = false;
     }

     public void OnApplicationQuit()
     {
         // On quit, the mode's resource file is copied to a timestamped backup and then
         // overwritten with the current scenes (both flags set; see PrintXML).
         PrintXML(true, true);
     }

     public void Update()
     {
         //Debugger
         if (debugControllerClip != null)
         {
             // timePassed is written as a plain number each frame so the preview's time can be
             // read while setting action times.
             TimeDisplayer.text = debugControllerClip.timePassed.ToString();
         }
         else
         {
             // With no controller, the preview is gone, so the pause flag and icons go back to the
             // same state UnPauseGame sets.
             PausedVideo = false;

             if (!PausedIcon.activeInHierarchy)
                 PausedIcon.SetActive(true);

             if (PlayIcon.activeInHierarchy)
                 PlayIcon.SetActive(false);
         }
     }

     public void TogglePause()
     {
         // Nothing to pause when no preview exists.
         if (debugControllerClip == null && debugVideoClip == null)
             return;

         PausedVideo = !PausedVideo;

         if (PausedVideo)
         {
             PauseGame();
         }
         else
         {
             UnPauseGame();
         }
     }

     public void PauseGame()
     {
         // Disabling the controller stops Unity calling its Update. The video player is paused
         // separately through its own call.
         if (debugControllerClip != null)
             debugControllerClip.enabled = false;

         if (debugVideoClip != null)
             debugVideoClip.ForcePauseVideo();

         // Paused shows PlayIcon and hides PausedIcon, which is the reverse of UnPauseGame.
         PausedVideo = true;
         PausedIcon.SetActive(!PausedVideo);
         PlayIcon.SetActive(PausedVideo);
     }

     public void UnPauseGame()
     {
         // Re-enables the controller's Update and resumes the player, reversing PauseGame step by
         // step.
         if (debugControllerClip != null)
             debugControllerClip.enabled = true;

         if (debugVideoClip != null)
             debugVideoClip.ForceUnPauseVideo();

         PausedVideo = false;
         PausedIcon.SetActive(!PausedVideo);
         PlayIcon.SetActive(PausedVideo);
     }

     public void TriggerMoveOverBy1Frame()
     {
         // Stepping needs a preview, just as pausing does.
         if (debugControllerClip == null && debugVideoClip == null)
             return;

         StartCoroutine(WaitAFrame());
     }

     /// <summary>
     /// Steps the preview by running it for one frame: unpause, yield until the next frame, then
     /// pause again. After the step, the video texture's object is switched off and on.
     /// </summary>
     public IEnumerator WaitAFrame()
     {
         UnPauseGame();
         yield return 0;
         PauseGame();
         debugVideoClip._texture.gameObject.SetActive(false);
         debugVideoClip._texture.gameObject.SetActive(true);
     }

     #region Play And Reset Data
     public void LoadAndPlayCurrentSceneData()
     {
         // Only one preview runs at a time. A main or death clip object that is still alive blocks
         // a new one, and the user is told why through the feedback label.
         if (CurrentVideoClip != null)
         {
             StartCoroutine(ShowFeedback("Please wait until the current clip has finished playing"));
             return;
         }
         else if (CurrentDeathVideoClip != null)
         {
             StartCoroutine(ShowFeedback("Please wait until the current death clip has finished playing"));
             return;
         }

         // Saves the on-screen edits first, so the preview plays the data exactly as typed.
         UpdateClipData();
         CurrentVideoClip = GameObject.Instantiate(VideoScenePrefab) as GameObject;
         // Parented under VideoClipParent with scale reset to 1 and position reset to 0, so the
         // copy takes its placement from the parent rather than from the prefab.
         CurrentVideoClip.transform.parent = VideoClipParent;
         CurrentVideoClip.transform.localScale = new Vector3(1, 1, 1);
         CurrentVideoClip.transform.localPosition = new Vector3(0, 0, 0);
         CurrentVideoClip.name = clipData.name;
         // The controller gets the clipData object itself. SceneData is a class here, since its
         // members are assigned through the SceneList indexer elsewhere, so later edits to
         // clipData reach the controller too.
         CurrentVideoClip.GetComponent<VideoController>().clipData = clipData;

         // Sets the static GameManager game-over clip from this scene before the preview starts.
         GameManager.GameOverVideoClip = clipData.mainGameOverVideo;
         CurrentVideoClip.GetComponent<GeneralPlayVideoClip>().MP4_Path = clipData.mainVideo;
         CurrentVideoClip.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
         CurrentVideoClip.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
         CurrentVideoClip.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
         // Kept for Update, pausing, stepping and GetClipDuration.
         debugControllerClip = CurrentVideoClip.GetComponent<VideoController>();
         debugVideoClip = CurrentVideoClip.GetComponent<GeneralPlayVideoClip>();
     }

     /// <summary>
     /// Plays the video at path in a separate object under the same parent. It does not check for a
     /// running preview and sets no controller, so the pause and step controls still act on the
     /// main clip only.
     /// </summary>
     public void PlayDeathVideo(string path)
     {
         CurrentDeathVideoClip = GameObject.Instantiate(DeathVideoScenePrefab) as GameObject;
         CurrentDeathVideoClip.transform.parent = VideoClipParent;
         CurrentDeathVideoClip.transform.localScale = new Vector3(1, 1, 1);
         CurrentDeathVideoClip.transform.localPosition = new Vector3(0, 0, 0);
         CurrentDeathVideoClip.name = "CurrentScene_DeathClip";
         CurrentDeathVideoClip.GetComponent<GeneralPlayVideoClip>().MP4_Path = path;
         CurrentDeathVideoClip.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
         CurrentDeathVideoClip.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
         CurrentDeathVideoClip.GetComponent<GeneralPlayVideoClip>().KillWhenDonePlaying = true;

     }

     /// <summary>
     /// Destroys both preview objects. From the next frame, Update sees no controller and resets
     /// the pause icons, and new previews are allowed.
     /// </summary>
     public void StopCurrentClip()
     {
         Destroy(CurrentVideoClip);
         Destroy(CurrentDeathVideoClip);
     }
     #endregion

     #region ClipData
     /// <summary>
     /// Reads the screen into clipData, rebuilding its action list from the views, and then stores
     /// clipData at SceneIndex. clipData is normally the same object as SceneList[SceneIndex], so
     /// the store matters mostly when a scene is being appended.
     /// </summary>
     public void UpdateClipData()
     {
         //-----------------------------------------------------------------
         clipData.name = sceneName.text;
         clipData.mainVideo = mainVideo.text;
         clipData.mainDeath = mainDeath.text;
         clipData.mainGameOverVideo = MainGameGameVideo.text;
         clipData.RespawnVideoClip = RespawnVideoClip.text;
         // TryParse sets the out value to 0 when the text is not a number. A blank or bad duration
         // is therefore stored as 0, which SetClipData later leaves off the screen.
         float.TryParse(ClipDuration.text, out clipData.clipDuration);

         clipData.flipped = FlippedScene.value;

         //-----------------------------------------------------------------
         clipData.actions = new List<VideoImporter.ActionData>();

         //action
         for (int tempActions = 0; tempActions < ActionDataList.childCount; tempActions++)
         {
             // Each action is built fresh from its view. actionIndex is the view's child position,
             // so reordering children renumbers the actions.
             VideoImporter.ActionData tempAction = new VideoImporter.ActionData();
             VideoQuestActionData actionView = ActionDataList.GetChild(tempActions).GetComponent<VideoQuestActionData>();

             tempAction.flags = actionView.flags.value;
             // Bad start, end or score text becomes 0, the same as for the duration.
             float.TryParse(actionView.startTime.text, out tempAction.startFrame);
             float.TryParse(actionView.endTime.text, out tempAction.endFrame);
             int.TryParse(actionView.score.text, out tempAction.score);
             tempAction.actionIndex = tempActions;

             tempAction.GoToSceneOnComplete = actionView.goToSceneOnComplete.text;
             tempAction.GoToSceneOnDeath = actionView.GoToSceneOnDeath.text;

             tempAction.GoToSceneOnPickup = actionView.GoToSceneOnPickup.text;
             tempAction.GoToSceneOnMiss = actionView.GoToSceneOnMiss.text;
             tempAction.checkpt = actionView.CheckPointScene.text;
             tempAction.deathClip = actionView.DeathClip.text;
             tempAction.GameOverClip = actionView.GameOverClip.text;

             tempAction.PickupClip = actionView.PickupClip.text;
             tempAction.ignoreOnReverse = actionView.ignoreOnReverse;
             // Enum.Parse throws on text that is not a PickupType name, which aborts the whole
             // update partway through.
             tempAction.pickupType = (Define.PickupType)Enum.Parse(typeof(Define.PickupType), actionView.pickupType.value);

             // Any difficulty text other than exactly ALL or EASY, including an empty string, maps
             // to HARD.
             tempAction.difficulty = actionView.difficulty.value == "ALL" ? Define.ActionDifficulty.ALL : actionView.difficulty.value == "EASY" ? Define.ActionDifficulty.EASY : Define.ActionDifficulty.HARD;
             tempAction.displayMoves = new List<Define.ActionKeyType>();
             // Toggle i stands for ActionKeyType value i, so each toggle array must be in enum
             // order. For example, with only toggles 0 and 4 on, the list holds the enum values 0
             // and 4.
             for (int tempDisplay = 0; tempDisplay < actionView.displayMoves.Length; tempDisplay++)
             {
                 if (actionView.displayMoves[tempDisplay].value)
                 {
                     tempAction.displayMoves.Add((Define.ActionKeyType)tempDisplay);
                 }
             }

             // An empty selection is stored as a single NONE. Each of the key lists below follows
             // the same rule, so none of them reaches the file empty.
             if (tempAction.displayMoves.Count == 0)
             {
                 tempAction.displayMoves.Add(Define.ActionKeyType.NONE);
             }
             tempAction.correctKeys = new List<Define.ActionKeyType>();
             for (int tempCorrMoves = 0; tempCorrMoves < actionView.CorrectMoves.Length; tempCorrMoves++)
             {
                 if (actionView.CorrectMoves[tempCorrMoves].value)
                 {
                     tempAction.correctKeys.Add((Define.ActionKeyType)tempCorrMoves);
                 }
             }
             if (tempAction.correctKeys.Count == 0)
             {
                 tempAction.correctKeys.Add(Define.ActionKeyType.NONE);
             }

             tempAction.pickupKeys = new List<Define.ActionKeyType>();
             for (int tempPickupMove = 0; tempPickupMove < actionView.pickupMoves.Length; tempPickupMove++)
             {
                 if (actionView.pickupMoves[tempPickupMove].value)
                 {
                     tempAction.pickupKeys.Add((Define.ActionKeyType)tempPickupMove);
                 }
             }

             if (tempAction.pickupKeys.Count == 0)
             {
                 tempAction.pickupKeys.Add(Define.ActionKeyType.NONE);
             }

             tempAction.altSceneKeys = new List<Define.ActionKeyType>();
             for (int tempPickupMove = 0; tempPickupMove < actionView.altSceneMoves.Length; tempPickupMove++)
             {
                 if (actionView.altSceneMoves[tempPickupMove].value)
                 {
                     tempAction.altSceneKeys.Add((Define.ActionKeyType)tempPickupMove);
                 }
             }

             if (tempAction.altSceneKeys.Count == 0)
             {
                 tempAction.altSceneKeys.Add(Define.ActionKeyType.NONE);
             }


             tempAction.deathKeys = new List<Define.ActionKeyType>();
             for (int tempDeathMove = 0; tempDeathMove < actionView.deathOnKeys.Length; tempDeathMove++)
             {
                 if (actionView.deathOnKeys[tempDeathMove].value)
                 {
                     tempAction.deathKeys.Add((Define.ActionKeyType)tempDeathMove);
                 }
             }

             if (tempAction.deathKeys.Count == 0)
             {
                 tempAction.deathKeys.Add(Define.ActionKeyType.NONE);

             }

             tempAction.deathKeyVideos = new List<string>();

             // Death videos are copied one per text field, with no NONE rule. PrintXML reads
             // entries 0 to 4, so the view needs at least five fields.
             for (int tempDeathMove = 0; tempDeathMove < actionView.deathKeyVideos.Length; tempDeathMove++)
             {
                 tempAction.deathKeyVideos.Add(actionView.deathKeyVideos[tempDeathMove].text);

             }


             clipData.actions.Add(tempAction);
         }

         // When SceneIndex is one past the end, such as an empty list with index 0, the scene is
         // appended first so that the store below lands on it.
         if (SceneIndex >= SceneList.Count)
         {
             SceneList.Add(clipData);
         }

         SceneList[SceneIndex] = clipData;
     }

     /// <summary>
     /// Reads the screen the same way UpdateClipData does, but into a new SceneData that is
     /// returned without touching clipData or SceneList. A change to either copy of this reading
     /// logic needs the same change in the other.
     /// </summary>
     public VideoImporter.SceneData GetCurrentClipData()
     {
         VideoImporter.SceneData tempData = new VideoImporter.SceneData();

         tempData.name = sceneName.text;
         tempData.mainVideo = mainVideo.text;
         tempData.mainDeath = mainDeath.text;
         tempData.mainGameOverVideo = MainGameGameVideo.text;
         tempData.RespawnVideoClip = RespawnVideoClip.text;
         float.TryParse(ClipDuration.text, out tempData.clipDuration);

         tempData.flipped = FlippedScene.value;

         //-----------------------------------------------------------------
         tempData.actions = new List<VideoImporter.ActionData>();

         //action
         for (int tempActions = 0; tempActions < ActionDataList.childCount; tempActions++)
         {
             VideoImporter.ActionData tempAction = new VideoImporter.ActionData();
             VideoQuestActionData actionView = ActionDataList.GetChild(tempActions).GetComponent<VideoQuestActionData>();

             tempAction.flags = actionView.flags.value;
             float.TryParse(actionView.startTime.text, out tempAction.startFrame);
             float.TryParse(actionView.endTime.text, out tempAction.endFrame);
             int.TryParse(actionView.score.text, out tempAction.score);
             tempAction.actionIndex = tempActions;

             tempAction.GoToSceneOnComplete = actionView.goToSceneOnComplete.text;
             tempAction.GoToSceneOnDeath = actionView.GoToSceneOnDeath.text;

             tempAction.GoToSceneOnPickup = actionView.GoToSceneOnPickup.text;
             tempAction.GoToSceneOnMiss = actionView.GoToSceneOnMiss.text;
             tempAction.checkpt = actionView.CheckPointScene.text;
             tempAction.deathClip = actionView.DeathClip.text;
             tempAction.GameOverClip = actionView.GameOverClip.text;

             tempAction.PickupClip = actionView.PickupClip.text;
             tempAction.ignoreOnReverse = actionView.ignoreOnReverse;
             tempAction.pickupType = (Define.PickupType)Enum.Parse(typeof(Define.PickupType), actionView.pickupType.value);

             tempAction.difficulty = actionView.difficulty.value == "ALL" ? Define.ActionDifficulty.ALL : actionView.difficulty.value == "EASY" ? Define.ActionDifficulty.EASY : Define.ActionDifficulty.HARD;
             tempAction.displayMoves = new List<Define.ActionKeyType>();
             for (int tempDisplay = 0; tempDisplay < actionView.displayMoves.Length; tempDisplay++)
             {
                 if (actionView.displayMoves[tempDisplay].value)
                 {
                     tempAction.displayMoves.Add((Define.ActionKeyType)tempDisplay);
                 }
             }

             if (tempAction.displayMoves.Count == 0)
             {
                 tempAction.displayMoves.Add(Define.ActionKeyType.NONE);
             }
             tempAction.correctKeys = new List<Define.ActionKeyType>();
             for (int tempCorrMoves = 0; tempCorrMoves < actionView.CorrectMoves.Length; tempCorrMoves++)
             {
                 if (actionView.CorrectMoves[tempCorrMoves].value)
                 {
                     tempAction.correctKeys.Add((Define.ActionKeyType)tempCorrMoves);
                 }
             }
             if (tempAction.correctKeys.Count == 0)
             {
                 tempAction.correctKeys.Add(Define.ActionKeyType.NONE);
             }

             tempAction.pickupKeys = new List<Define.ActionKeyType>();
             for (int tempPickupMove = 0; tempPickupMove < actionView.pickupMoves.Length; tempPickupMove++)
             {
                 if (actionView.pickupMoves[tempPickupMove].value)
                 {
                     tempAction.pickupKeys.Add((Define.ActionKeyType)tempPickupMove);
                 }
             }

             if (tempAction.pickupKeys.Count == 0)
             {
                 tempAction.pickupKeys.Add(Define.ActionKeyType.NONE);
             }

             tempAction.altSceneKeys = new List<Define.ActionKeyType>();
             for (int tempPickupMove = 0; tempPickupMove < actionView.altSceneMoves.Length; tempPickupMove++)
             {
                 if (actionView.altSceneMoves[tempPickupMove].value)
                 {
                     tempAction.altSceneKeys.Add((Define.ActionKeyType)tempPickupMove);
                 }
             }

             if (tempAction.altSceneKeys.Count == 0)
             {
                 tempAction.altSceneKeys.Add(Define.ActionKeyType.NONE);
             }


             tempAction.deathKeys = new List<Define.ActionKeyType>();
             for (int tempDeathMove = 0; tempDeathMove < actionView.deathOnKeys.Length; tempDeathMove++)
             {
                 if (actionView.deathOnKeys[tempDeathMove].value)
                 {
                     tempAction.deathKeys.Add((Define.ActionKeyType)tempDeathMove);
                 }
             }

             if (tempAction.deathKeys.Count == 0)
             {
                 tempAction.deathKeys.Add(Define.ActionKeyType.NONE);

             }

             tempAction.deathKeyVideos = new List<string>();

             for (int tempDeathMove = 0; tempDeathMove < actionView.deathKeyVideos.Length; tempDeathMove++)
             {
                 tempAction.deathKeyVideos.Add(actionView.deathKeyVideos[tempDeathMove].text);

             }


             tempData.actions.Add(tempAction);
         }

         return tempData;
     }
     #endregion

     #region Action
     public void CreateNewAction()
     {
         // The new view is appended as the last child of ActionDataList.
         GameObject newAction = GameObject.Instantiate(ActionDataPrefab) as GameObject;
         newAction.transform.parent = ActionDataList;
         newAction.transform.localScale = new Vector3(1, 1, 1);
         newAction.transform.localPosition = new Vector3(0, 0, 0);
         newAction.name = "ActionData_" + ActionDataList.childCount.ToString();

         // The view being left is read before CurrentActionFrame moves, so the new action can
         // start where that one ends.
         VideoQuestActionData actionData = ActionDataList.GetChild(CurrentActionFrame).GetComponent<VideoQuestActionData>();

         ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(false);
         // The new view is the last child, so it becomes current. For example, with three views
         // before the call, the new one is index 3.
         CurrentActionFrame = ActionDataList.childCount - 1;

         VideoQuestActionData actionData2 = ActionDataList.GetChild(CurrentActionFrame).GetComponent<VideoQuestActionData>();
         // Start and end both take the previous action's end. For example, a previous end of 12.5
         // gives a new action running from 12.5 to 12.5 until it is edited. All other fields keep
         // the prefab's values.
         actionData2.startTime.text = actionData.endTime.text;
         actionData2.endTime.text = actionData.endTime.text;

         CurrenActionFrameDisplay.text = CurrentActionFrame.ToString();

         // Each channel is 0 or 1 at random, giving one of eight colours, black and white
         // included. The colour is appended, so it lands at the new view's index.
         float r = UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0;
         float g = UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0;
         float b = UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0;
         actionColors.Add(new Color(r, g, b, 1));
         ActionTitleSprite.color = actionColors[CurrentActionFrame];
     }

     public void GotoNextActionData()
     {
         ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(false);
         CurrentActionFrame++;
         // Past the last view, the index steps back and the same view is shown again. The label
         // and colour are left as they are, since they still match it.
         if (CurrentActionFrame >= ActionDataList.childCount)
         {
             CurrentActionFrame--;
             ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(true);
         }
         else
         {
             ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(true);

             CurrenActionFrameDisplay.text = CurrentActionFrame.ToString();
             ActionTitleSprite.color = actionColors[CurrentActionFrame];
         }
     }

     public void GotoPreviousActionData()
     {
         ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(false);
         CurrentActionFrame--;

         // Below the first view, the index is clamped to 0 and the first view is shown again,
         // mirroring GotoNextActionData.
         if (CurrentActionFrame < 0)
         {
             CurrentActionFrame = 0;
             ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(true);
         }
         else
         {
             ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(true);

             CurrenActionFrameDisplay.text = CurrentActionFrame.ToString();
             ActionTitleSprite.color = actionColors[CurrentActionFrame];
         }
     }

     /// <summary>
     /// Placeholder action for a new scene: frames 0 to 10, example scene names, and NO_CLIP for
     /// every video. The key lists start empty. UpdateClipData turns empty lists into NONE, and
     /// PrintXML writes NONE for them.
     /// </summary>
     public VideoImporter.ActionData GetBlankAction()
     {
         VideoImporter.ActionData newData = new VideoImporter.ActionData();
         newData.startFrame = 0;
         newData.endFrame = 10;
         newData.flags = "none";
         newData.score = 0;
         newData.actionIndex = 0;

         newData.GoToSceneOnComplete = "Example_Scene_1";
         newData.GoToSceneOnDeath = "Example_DeathScene_0";

         newData.GoToSceneOnPickup = "Example_PickupScene_0";
         newData.GoToSceneOnMiss = "Example_MissScene_0";
         newData.checkpt = "Example_Scene_1";
         newData.deathClip = "NO_CLIP";
         newData.GameOverClip = "NO_CLIP";

         newData.PickupClip = "NO_CLIP";
         newData.pickupType = Define.PickupType.NONE;

         newData.difficulty = Define.ActionDifficulty.ALL;
         newData.displayMoves = new List<Define.ActionKeyType>();
         newData.correctKeys = new List<Define.ActionKeyType>();
         newData.pickupKeys = new List<Define.ActionKeyType>();
         newData.altSceneKeys = new List<Define.ActionKeyType>();
         newData.deathKeys = new List<Define.ActionKeyType>();
         newData.deathKeyVideos = new List<string>();
         // Five entries, one per death video element that PrintXML writes, keyUp through keyAttack
         // by index.
         for (int tempKeyV = 0; tempKeyV < 5; tempKeyV++)
         {
             newData.deathKeyVideos.Add("NO_CLIP");
         }


         return newData;
     }

     public void DeleteCurrentActionData()
     {
         // A scene keeps at least one action. Trying to delete the last one only shows a message.
         if (ActionDataList.childCount > 1)
         {
             // The colour is removed at the same index, so colours stay aligned with views.
             actionColors.RemoveAt(CurrentActionFrame);
             Transform view = ActionDataList.GetChild(CurrentActionFrame);
             // The view is unparented first because Destroy only takes effect at the end of the
             // frame. This way the view leaves ActionDataList at once, and GetChild below already
             // sees the shorter list.
             view.parent = null;
             Destroy(view.gameObject);
             // The previous action is shown, or the new first one when the first was removed. For
             // example, deleting index 0 of 3 shows the former index 1, which is now 0.
             CurrentActionFrame--;

             if (CurrentActionFrame < 0)
                 CurrentActionFrame = 0;
             ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(true);

             CurrenActionFrameDisplay.text = CurrentActionFrame.ToString();
             ActionTitleSprite.color = actionColors[CurrentActionFrame];
         }
         else
         {
             StartCoroutine(ShowFeedback("You must have at least 1 action "));
         }
     }

     #endregion

     #region Scene Index

     public void GotoNextSceneData()
     {
         if (SceneList.Count < 0)
             return;

         // Stores the edits of the scene being left before another scene replaces the screen.
         UpdateClipData();

         SceneIndex++;

         if (SceneIndex >= SceneList.Count)
         {
             //There are no more scenes, dont go anywhere
             SceneIndex = SceneList.Count - 1;
         }
         else
         {
             // SetClipData also sets SceneIndex and its label, then rebuilds the action views for
             // that scene.
             SetClipData(SceneIndex);
         }

         SceneIndexLabel.text = SceneIndex.ToString();
     }

     public void GotoPreviousSceneData()
     {
         if (SceneList.Count < 0)
             return;

         // Saves the current scene before moving, as GotoNextSceneData does.
         UpdateClipData();

         SceneIndex--;

         if (SceneIndex < 0)
         {
             //There are no more scenes, dont go anywhere
             SceneIndex = 0;
         }
         else
         {
             SetClipData(SceneIndex);

         }

         SceneIndexLabel.text = SceneIndex.ToString();
     }


     /// <summary>
     /// Saves the current scene, then copies its video fields from the screen into a new scene
     /// named Example_Scene_N, where N is the count before adding. For example, with 4 scenes the
     /// new one is Example_Scene_4 at index 4.
     /// </summary>
     public void AddScene()
     {
         UpdateClipData();
         VideoImporter.SceneData tempClipData = GetCurrentClipData();

         tempClipData.name = "Example_Scene_" + SceneList.Count.ToString();
         // The copied actions are replaced with a single blank one.
         tempClipData.actions.Clear();
         tempClipData.actions.Add(GetBlankAction());
         SceneList.Add(tempClipData);
         // Shows the new scene, building its one view from the blank action.
         SetClipData(SceneList.Count - 1);

         // Reads the new view back, so the stored action takes the form UpdateClipData gives it.
         // For example, empty key lists become NONE, and pickup type and difficulty come from the
         // view.
         UpdateClipData();
     }

     public void DeleteCurrentScene()
     {
         // At least one scene is always kept.
         if (SceneList.Count <= 1)
             return;

         // The current edits are not saved, since this scene is being dropped.
         SceneList.RemoveAt(SceneIndex);
         // The scene that slid into this index is shown. When the last scene was removed, the new
         // last one is shown instead; for example, deleting index 2 of 3 shows index 1.
         if (SceneIndex < SceneList.Count)
         {
             SetClipData(SceneIndex);
         }
         else
         {
             SetClipData(SceneList.Count - 1);
         }
     }

     public void DuplicateCurrentScene()
     {
         // Saves the screen first so the copy includes unsaved edits.
         UpdateClipData();
         // The copy is inserted right after the current scene and gets the same actions list
         // object. The next UpdateClipData on either scene gives that scene a new list.
         SceneList.Insert(SceneIndex + 1, new VideoImporter.SceneData
         {
             name = SceneList[SceneIndex].name,
             mainVideo = SceneList[SceneIndex].mainVideo,
             mainDeath = SceneList[SceneIndex].mainDeath,
             mainGameOverVideo = SceneList[SceneIndex].mainGameOverVideo,
             clipDuration = SceneList[SceneIndex].clipDuration,
             RespawnVideoClip = SceneList[SceneIndex].RespawnVideoClip,
             actions = SceneList[SceneIndex].actions,
             flipped = SceneList[SceneIndex].flipped
         });

         // the (Duplicate) naming scheme
         if (!SceneList[SceneIndex + 1].name.Contains("Duplicate"))
         {
             // A first copy gets the suffix. For example, Intro becomes Intro (Duplicate).
             SceneList[SceneIndex + 1].name += " (Duplicate)";
         }
         else
         {
             // Ten is the length of "(Duplicate", so the substring starts right after it. From
             // Intro (Duplicate), the rest is ")", which trims to empty. From Intro (Duplicate 1),
             // it becomes "1".
             int index = SceneList[SceneIndex + 1].name.IndexOf("(Duplicate") + 10;
             string temp = SceneList[SceneIndex + 1].name.Substring(index).Trim().Replace(")", string.Empty);
             int val = 0;
             if (!int.TryParse(temp, out val))
             {
                 // No number yet: Intro (Duplicate) becomes Intro (Duplicate 1).
                 SceneList[SceneIndex + 1].name = SceneList[SceneIndex + 1].name.Replace("(Duplicate)", "(Duplicate 1)");
             }
             else
             {
                 // An existing number is raised by one: Intro (Duplicate 1) becomes Intro
                 // (Duplicate 2).
                 SceneList[SceneIndex + 1].name = SceneList[SceneIndex + 1].name.Replace("(Duplicate " + val + ")", "(Duplicate " + (val + 1) + ")");
             }
         }



         // Shows the copy, which also makes it the current scene.
         SetClipData(SceneIndex + 1);
     }


     public void GetClipDuration()
     {
         if (debugVideoClip == null)
             return;

         // Takes the length from the current preview's player. Both the label and its UIInput get
         // the value, so the field and the input agree.
         string duration = debugVideoClip.GetClipDuration().ToString();
         ClipDuration.text = duration;
         ClipDuration.GetComponent<UIInput>().value = duration;
     }
     #endregion

     #region Delete Update Check

     public void ShowDeleteScenePromptUI()
     {
         DeleteScenePrompt.SetActive(true);
     }

     public void HideDeleteScenePromptUI()
     {
         DeleteScenePrompt.SetActive(false);
     }

     /// <summary>
     /// Fades the feedback text in over 0.5 s, holds it for 5 s, then fades it out over 0.5 s. Each
     /// phase adds deltaTime divided by its length to a counter running from 0 to 1 every frame.
     /// For example, at 60 fps a 0.5 s fade takes about 30 frames.
     /// </summary>
     public IEnumerator ShowFeedback(string val)
     {

         float temp_t = 0;
         float dur1 = .5f;
         float dur2 = 5;
         float dur3 = .5f;


         feedbackLabel.text = "Feedback: " + val;
         temp_t = 0;
         while (temp_t < 1)
         {
             temp_t += Time.deltaTime / dur1;

             // Color.Lerp clamps t to 1, so the last step, which may overshoot 1, still gives the
             // end colour.
             feedbackLabel.color = Color.Lerp(Define.FadedOut, Define.FadedIn, temp_t);

             yield return 0;
         }

         temp_t = 0;
         while (temp_t < 1)
         {
             // The hold phase only waits. The label keeps the fully faded-in colour for about five
             // seconds.
             temp_t += Time.deltaTime / dur2;

             yield return 0;
         }

         temp_t = 0;
         while (temp_t < 1)
         {
             temp_t += Time.deltaTime / dur3;

             feedbackLabel.color = Color.Lerp(Define.FadedIn, Define.FadedOut, temp_t);

             yield return 0;
         }



         yield return 0;
     }

     #endregion

     #region Prompt

     public void ShowLoadXMLPromptUI()
     {
         LoadXMLPromptUI.SetActive(true);
     }

     public void HideLoadXMLPromptUI()
     {
         LoadXMLPromptUI.SetActive(false);
     }

     public void LoadXMLResourceXML()
     {
         // Replaces the last folder of the streaming assets path with Resources and adds a
         // trailing slash. For example, Project/Assets/StreamingAssets becomes
         // Project/Assets/Resources/.
         string[] tempSplitPath = Application.streamingAssetsPath.Split('/');
         tempSplitPath[tempSplitPath.Length - 1] = "Resources";

         string tempPath = string.Empty;
         for (int tPS = 0; tPS < tempSplitPath.Length; tPS++)
         {
             tempPath += tempSplitPath[tPS] + "/";
         }
         // Picks the file for the current mode. For any other mode, the path field keeps its old
         // text.
         if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR)
             LoadXMLPath.text = tempPath + "xml/DragonsLair.xml";
         else if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
             LoadXMLPath.text = tempPath + "xml/DragonsLair2.xml";
         else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
             LoadXMLPath.text = tempPath + "xml/SpaceAce.xml";

         LoadXML();
     }

     public void LoadXML()
     {
         XmlDocument doc = new XmlDocument();

         // Backslashes become forward slashes, so paths typed in Windows form still work.
         string tempPath = LoadXMLPath.text.Replace("\\", "/");
         // A missing file leaves the current scenes untouched.
         if (!File.Exists(tempPath))
         {
             StartCoroutine(ShowFeedback("File does not exist"));
             return;
         }
         SceneList = new List<VideoImporter.SceneData>();
         doc.Load(tempPath);
         // Each child of the root element is read as one scene.
         foreach (XmlNode dataNode in doc.DocumentElement.ChildNodes)
         {
             int tempActionCount = 0;

             VideoImporter.SceneData tempClipData = new VideoImporter.SceneData();

             //-----------------------------------------------------------------
             tempClipData.name = dataNode.SelectSingleNode("sceneName").InnerText;
             // These elements are required. SelectSingleNode returns null for a missing one, and
             // reading its InnerText then throws.
             tempClipData.mainVideo = dataNode.SelectSingleNode("mainVideo").InnerText;
             tempClipData.mainDeath = dataNode.SelectSingleNode("mainDeath").InnerText;
             tempClipData.mainGameOverVideo = dataNode.SelectSingleNode("mainGameOverVideo").InnerText;
             tempClipData.RespawnVideoClip = dataNode.SelectSingleNode("RespawnVideoClip").InnerText;
             // Flipped is optional and means false when absent. PrintXML writes it only in
             // DRAGONS_LAIR_2 mode.
             tempClipData.flipped = dataNode.SelectSingleNode("Flipped") != null ? bool.Parse(dataNode.SelectSingleNode("Flipped").InnerText) : false;

             // Invariant culture matches PrintXML's output, so a decimal point reads the same
             // whatever the machine's locale.
             float.TryParse(dataNode.SelectSingleNode("clipDuration").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out tempClipData.clipDuration);

             //-----------------------------------------------------------------
             tempClipData.actions = new List<VideoImporter.ActionData>();

             //action
             foreach (XmlNode actionNode in dataNode.SelectNodes("action"))
             {
                 VideoImporter.ActionData tempAction = new VideoImporter.ActionData();

                 float.TryParse(actionNode.SelectSingleNode("startTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out tempAction.startFrame);
                 float.TryParse(actionNode.SelectSingleNode("endTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out tempAction.endFrame);
                 tempAction.flags = actionNode.SelectSingleNode("flags").InnerText;
                 // Score uses the current culture, matching PrintXML's plain ToString.
                 int.TryParse(actionNode.SelectSingleNode("score").InnerText, out tempAction.score);
                 tempAction.actionIndex = tempActionCount;

                 tempAction.GoToSceneOnComplete = actionNode.SelectSingleNode("GoToSceneOnComplete").InnerText;
                 tempAction.GoToSceneOnDeath = actionNode.SelectSingleNode("GoToSceneOnDeath").InnerText;
                 tempAction.checkpt = actionNode.SelectSingleNode("CheckPTScene").InnerText;
                 tempAction.deathClip = actionNode.SelectSingleNode("deathClip").InnerText;
                 tempAction.GameOverClip = actionNode.SelectSingleNode("GameOverClip").InnerText;

                 // Difficulty must be an exact ActionDifficulty name. PrintXML writes it with
                 // ToString, so saved files read back.
                 tempAction.difficulty = (Define.ActionDifficulty)Enum.Parse(typeof(Define.ActionDifficulty), actionNode.SelectSingleNode("difficulty").InnerText);

                 // ContainsItem is optional and defaults to NO_ITEM.
                 tempAction.ContainsItem = actionNode.SelectSingleNode("ContainsItem") == null ? "NO_ITEM" :
                  actionNode.SelectSingleNode("ContainsItem").InnerText;

                 //Display
                 tempAction.displayMoves = new List<Define.ActionKeyType>();
                 // Every child element's text is parsed as a key, whatever its tag, so both move
                 // and key children are read.
                 foreach (XmlNode displayNode in actionNode.SelectNodes("displayMoves"))
                 {
                     for (int tempDisplayCorrectcount = 0; tempDisplayCorrectcount < displayNode.ChildNodes.Count; tempDisplayCorrectcount++)
                     {
                         tempAction.displayMoves.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), displayNode.ChildNodes[tempDisplayCorrectcount].InnerText));
                     }
                 }

                 //action keys
                 tempAction.correctKeys = new List<Define.ActionKeyType>();
                 foreach (XmlNode keysNode in actionNode.SelectNodes("correctkeys"))
                 {
                     for (int tempCorrectcount = 0; tempCorrectcount < keysNode.ChildNodes.Count; tempCorrectcount++)
                     {
                         tempAction.correctKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), keysNode.ChildNodes[tempCorrectcount].InnerText));
                     }
                 }

                 //death keys
                 tempAction.deathKeys = new List<Define.ActionKeyType>();
                 foreach (XmlNode deathkeysNode in actionNode.SelectNodes("deathOnKeys"))
                 {
                     for (int tempdeathcount = 0; tempdeathcount < deathkeysNode.ChildNodes.Count; tempdeathcount++)
                     {
                         tempAction.deathKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), deathkeysNode.ChildNodes[tempdeathcount].InnerText));
                     }
                 }

                 tempAction.deathKeyVideos = new List<string>();
                 // Death videos are taken in document order. PrintXML's keyUp, keyDown, keyLeft,
                 // keyRight, keyAttack order makes them entries 0 to 4.
                 foreach (XmlNode deathkeysNode in actionNode.SelectNodes("deathVideoOnKeys"))
                 {
                     for (int tempdeathcount = 0; tempdeathcount < deathkeysNode.ChildNodes.Count; tempdeathcount++)
                     {
                         tempAction.deathKeyVideos.Add(deathkeysNode.ChildNodes[tempdeathcount].InnerText);
                     }
                 }

                 // Mode-only elements are read only in their own mode. In other modes those fields
                 // keep their defaults, and pickupKeys or altSceneKeys are not assigned.
                 if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
                 {
                     tempAction.PickupClip = actionNode.SelectSingleNode("PickupClip").InnerText;
                     tempAction.GoToSceneOnPickup = actionNode.SelectSingleNode("GoToSceneOnPickup").InnerText;
                     // PickupType is optional and defaults to NONE. PickupClip and
                     // GoToSceneOnPickup are required in this mode.
                     tempAction.pickupType = actionNode.SelectSingleNode("PickupType") != null ? (Define.PickupType)Enum.Parse(typeof(Define.PickupType), actionNode.SelectSingleNode("PickupType").InnerText) : Define.PickupType.NONE;

                     tempAction.pickupKeys = new List<Define.ActionKeyType>();
                     foreach (XmlNode pickupNode in actionNode.SelectNodes("pickupkeys"))
                     {
                         for (int temppickupcount = 0; temppickupcount < pickupNode.ChildNodes.Count; temppickupcount++)
                         {
                             tempAction.pickupKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), pickupNode.ChildNodes[temppickupcount].InnerText));
                         }
                     }
                 }

                 else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
                 {
                     tempAction.GoToSceneOnMiss = actionNode.SelectSingleNode("GoToSceneOnMiss").InnerText;
                     // Compared against True, which is the text bool.ToString gives. Any other
                     // text reads as false.
                     tempAction.ignoreOnReverse = actionNode.SelectSingleNode("ignoreOnReverse").InnerText == "True";
                     tempAction.altSceneKeys = new List<Define.ActionKeyType>();
                     foreach (XmlNode pickupNode in actionNode.SelectNodes("altscenekeys"))
                     {
                         for (int temppickupcount = 0; temppickupcount < pickupNode.ChildNodes.Count; temppickupcount++)
                         {
                             tempAction.altSceneKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), pickupNode.ChildNodes[temppickupcount].InnerText));
                         }
                     }
                 }

                 tempClipData.actions.Add(tempAction);
                 tempActionCount++;
             }

             // clipData follows the last scene read. The SetClipData(0) call after the loop moves
             // it to the first scene.
             clipData = tempClipData;
             SceneList.Add(clipData);
         }
         SetClipData(0);
     }

     /// <summary>
     /// Makes scene index the current one and fills the screen from it. Each field gets both its
     /// label text and its UIInput value, so the two agree.
     /// </summary>
     public void SetClipData(int index)
     {
         SceneIndex = index;
         SceneIndexLabel.text = SceneIndex.ToString();
         clipData = SceneList[index];

         string temp;
         UIInput tempInput;
         //-----------------------------------------------------------------
         tempInput = sceneName.GetComponent<UIInput>();
         temp = SceneList[index].name;
         sceneName.text = temp;
         tempInput.value = temp;

         //-----------------------------------------------------------------
         tempInput = mainVideo.GetComponent<UIInput>();
         temp = SceneList[index].mainVideo;
         mainVideo.text = temp;
         tempInput.value = temp;

         tempInput = mainDeath.GetComponent<UIInput>();
         temp = SceneList[index].mainDeath;
         mainDeath.text = temp;
         tempInput.value = temp;

         tempInput = MainGameGameVideo.GetComponent<UIInput>();
         temp = SceneList[index].mainGameOverVideo;
         MainGameGameVideo.text = temp;
         tempInput.value = temp;

         tempInput = RespawnVideoClip.GetComponent<UIInput>();
         temp = SceneList[index].RespawnVideoClip;
         RespawnVideoClip.text = temp;
         tempInput.value = temp;

         // A duration of 0, for example from unparsable text, leaves the field as it was instead
         // of showing 0.
         if (SceneList[index].clipDuration != 0)
         {
             tempInput = ClipDuration.GetComponent<UIInput>();
             temp = SceneList[index].clipDuration.ToString();
             ClipDuration.text = temp;
             tempInput.value = temp;
         }

         FlippedScene.value = SceneList[index].flipped;

         //-----------------------------------------------------------------
         actionColors.Clear();
         // Set to zero before building the views, so CreateNewActionForLoading leaves only the
         // first one active.
         CurrentActionFrame = 0;

         // Taken off the list as they are destroyed, so the new views are its only children at once
         NGUITools.DestroyChildren(ActionDataList);

         //action
         for (int tempActions = 0; tempActions < SceneList[index].actions.Count; tempActions++)
         {
             // Views are created in action order, so child i and actionColors[i] both belong to
             // action i.
             CreateNewActionForLoading(SceneList[index].actions[tempActions], tempActions);
         }

         // Reset again, and the first view, its label and its colour are shown when the scene has
         // any action.
         CurrentActionFrame = 0;
         if (actionColors.Count > 0)
         {
             ActionDataList.GetChild(CurrentActionFrame).gameObject.SetActive(true);

             CurrenActionFrameDisplay.text = CurrentActionFrame.ToString();
             ActionTitleSprite.color = actionColors[CurrentActionFrame];
         }
     }

     /// <summary>
     /// Appends one view filled from temp_action, plus a random colour at the same index. The label
     /// and title colour follow each view as it is made, and SetClipData sets them back to index 0
     /// after its loop.
     /// </summary>
     public void CreateNewActionForLoading(VideoImporter.ActionData temp_action, int index)
     {
         GameObject newAction = GameObject.Instantiate(ActionDataPrefab) as GameObject;
         newAction.transform.parent = ActionDataList;
         newAction.transform.localScale = new Vector3(1, 1, 1);
         newAction.transform.localPosition = new Vector3(0, 0, 0);
         newAction.name = "ActionData_" + index.ToString();
         newAction.GetComponent<VideoQuestActionData>().SetData(temp_action);

         CurrenActionFrameDisplay.text = index.ToString();

         float r = UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0;
         float g = UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0;
         float b = UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0;
         actionColors.Add(new Color(r, g, b, 1));
         ActionTitleSprite.color = actionColors[index];


         // Only the view at CurrentActionFrame stays active. Every other one is hidden as it is
         // created.
         if (index != CurrentActionFrame)
             newAction.SetActive(false);
     }

     //Exit
     public void ShowExitPromptUI()
     {
         ExitPromptUI.SetActive(true);
     }

     public void HideExitPromptUI()
     {
         ExitPromptUI.SetActive(false);
     }

     public void ShowAdjustTimesPromptUI()
     {
         AdjustTimesPromptUI.SetActive(true);
     }

     public void HideAdjustTimesPromptUI()
     {
         AdjustTimesPromptUI.SetActive(false);
     }

     public void ShowOverWriteXMLPromptUI()
     {
         OverWriteXMLPromptUI.SetActive(true);
     }

     public void HideOverWriteXMLPromptUI()
     {
         OverWriteXMLPromptUI.SetActive(false);
     }

     public void SetMode()
     {
         // Only these three popup texts change the mode. Any other text keeps the previous mode.
         if (ModeList.value == "Dragons Lair")
             CurrentSaveMode = Define.CurrentGameType.DRAGONS_LAIR;
         else if (ModeList.value == "Dragons Lair 2")
             CurrentSaveMode = Define.CurrentGameType.DRAGONS_LAIR_2;
         else if (ModeList.value == "SpaceAce")
             CurrentSaveMode = Define.CurrentGameType.SPACE_ACE;

         // Also sets the static Define.CurrentGame to the same game.
         Define.CurrentGame = CurrentSaveMode;

         ModeLabel.text = ModeList.value;

         // Builds the same Resources path as LoadXMLResourceXML.
         string[] tempSplitPath = Application.streamingAssetsPath.Split('/');
         tempSplitPath[tempSplitPath.Length - 1] = "Resources";

         string tempPath = string.Empty;
         for (int tPS = 0; tPS < tempSplitPath.Length; tPS++)
         {
             tempPath += tempSplitPath[tPS] + "/";
         }
         if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR)
             LoadXMLPath.text = tempPath + "xml/DragonsLair.xml";
         else if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
             LoadXMLPath.text = tempPath + "xml/DragonsLair2.xml";
         else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
             LoadXMLPath.text = tempPath + "xml/SpaceAce.xml";


         // The input is given the path too, so it shows the same text as the label.
         LoadXMLPath.GetComponent<UIInput>().value = LoadXMLPath.text;

         // Only the first call loads the file. Later mode changes just set the path, and LoadXML
         // or LoadXMLResourceXML must run to read it.
         if (loadXMLOnStart) { LoadXML(); loadXMLOnStart = false; }
     }

     /// <summary>
     /// Overwrites the mode's resource file without making a backup.
     /// </summary>
     public void PrintXMLAndOverWriteResourceFile()
     {
         PrintXML(false, true);
     }

     /// <summary>
     /// Builds the whole file as one string from SceneList and writes it to one of four places
     /// chosen by the two flags. The element set depends on CurrentSaveMode and matches what
     /// LoadXML reads in that mode.
     /// </summary>
     public void PrintXML(bool backup = false, bool overwrite = false)
     {
         // Stores the edits of the scene on screen so they are written too.
         UpdateClipData();


         string data = string.Empty;

         data += "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";
         data += "<TimingList>\n";

         for (int tempScene = 0; tempScene < SceneList.Count; tempScene++)
         {
             // A local, so that the field stays on the scene being edited
             VideoImporter.SceneData clipData = SceneList[tempScene];

             // The banner after the opening tag is text inside the scene element. LoadXML looks up
             // named children only, so it never reads the banner.
             data += "	<scene>" + " ===================================  " + clipData.name + " ===============================\n";
             data += "		<sceneName>" + clipData.name + "</sceneName>\n";
             data += "		<mainVideo>" + clipData.mainVideo + "</mainVideo>\n";
             data += "		<mainDeath>" + clipData.mainDeath + "</mainDeath>\n";
             data += "		<mainGameOverVideo>" + clipData.mainGameOverVideo + "</mainGameOverVideo>\n";
             data += "		<RespawnVideoClip>" + clipData.RespawnVideoClip + "</RespawnVideoClip>\n";
             // Invariant culture means decimals are always written with a point, as LoadXML
             // expects.
             data += "		<clipDuration>" + clipData.clipDuration.ToString(CultureInfo.InvariantCulture) + "</clipDuration>\n";

             // Flipped is written only in DRAGONS_LAIR_2 mode. Loading a file without it reads
             // false.
             if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
                 data += "		<Flipped>" + clipData.flipped.ToString() + "</Flipped>\n";

             for (int tempActions = 0; tempActions < clipData.actions.Count; tempActions++)
             {
                 data += "\n";
                 data += "		<action>\n";
                 data += "			<flags>" + clipData.actions[tempActions].flags + "</flags>\n";
                 data += "			<startTime>" + clipData.actions[tempActions].startFrame.ToString(CultureInfo.InvariantCulture) + "</startTime>\n";
                 data += "			<endTime>" + clipData.actions[tempActions].endFrame.ToString(CultureInfo.InvariantCulture) + "</endTime>\n";
                 data += "			<score>" + clipData.actions[tempActions].score.ToString() + "</score>\n";

                 data += "			<GoToSceneOnComplete>" + clipData.actions[tempActions].GoToSceneOnComplete + "</GoToSceneOnComplete>\n";
                 data += "			<GoToSceneOnDeath>" + clipData.actions[tempActions].GoToSceneOnDeath + "</GoToSceneOnDeath>\n";
                 // At most one of these two targets is written, chosen by mode. DRAGONS_LAIR
                 // writes neither.
                 if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
                     data += "			<GoToSceneOnPickup>" + clipData.actions[tempActions].GoToSceneOnPickup + "</GoToSceneOnPickup>\n";
                 else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
                     data += "			<GoToSceneOnMiss>" + clipData.actions[tempActions].GoToSceneOnMiss + "</GoToSceneOnMiss>\n";
                 if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
                     data += "			<ignoreOnReverse>" + clipData.actions[tempActions].ignoreOnReverse.ToString() + "</ignoreOnReverse>\n";
                 data += "			<CheckPTScene>" + clipData.actions[tempActions].checkpt + "</CheckPTScene>\n";
                 data += "			<deathClip>" + clipData.actions[tempActions].deathClip + "</deathClip>\n";
                 data += "			<GameOverClip>" + clipData.actions[tempActions].GameOverClip + "</GameOverClip>\n";

                 if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
                 {
                     data += "			<PickupClip>" + clipData.actions[tempActions].PickupClip + "</PickupClip>\n";
                     data += "			<PickupType>" + clipData.actions[tempActions].pickupType.ToString() + "</PickupType>\n";
                 }


                 data += "			<difficulty>" + clipData.actions[tempActions].difficulty.ToString() + "</difficulty>\n";

                  // ContainsItem is written only in DRAGONS_LAIR_2 mode. LoadXML reads it in every
                  // mode and falls back to NO_ITEM when it is absent.
                  if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
                 data += "			<ContainsItem>" + clipData.actions[tempActions].ContainsItem + "</ContainsItem>\n";

                 data += "\n";
                 data += "			<displayMoves>\n";
                 // An empty list is written as one NONE element. The same holds for each key list
                 // below.
                 if (clipData.actions[tempActions].displayMoves.Count > 0)
                 {
                     for (int tempDisplayMove = 0; tempDisplayMove < clipData.actions[tempActions].displayMoves.Count; tempDisplayMove++)
                     {

                         data += "				<move>" + clipData.actions[tempActions].displayMoves[tempDisplayMove].ToString() + "</move>\n";

                     }
                 }
                 else
                 {
                     data += "				<move>NONE</move>\n";
                 }
                 data += "			</displayMoves>\n";

                 data += "\n";
                 data += "			<correctkeys>\n";
                 if (clipData.actions[tempActions].correctKeys.Count > 0)
                 {
                     for (int tempCorrectKeys = 0; tempCorrectKeys < clipData.actions[tempActions].correctKeys.Count; tempCorrectKeys++)
                     {
                         data += "				<key>" + clipData.actions[tempActions].correctKeys[tempCorrectKeys].ToString() + "</key>\n";

                     }
                 }
                 else
                 {
                     data += "				<key>NONE</key>\n";
                 }
                 data += "			</correctkeys>\n";

                 // Pickup keys belong to DRAGONS_LAIR_2 and alternate-scene keys to SPACE_ACE,
                 // matching the lists LoadXML fills in each mode.
                 if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
                 {
                     data += "\n";
                     data += "			<pickupkeys>\n";
                     if (clipData.actions[tempActions].pickupKeys.Count > 0)
                     {
                         for (int tempPickupKeys = 0; tempPickupKeys < clipData.actions[tempActions].pickupKeys.Count; tempPickupKeys++)
                         {
                             data += "				<key>" + clipData.actions[tempActions].pickupKeys[tempPickupKeys].ToString() + "</key>\n";
                         }
                     }
                     else
                     {
                         data += "				<key>NONE</key>\n";
                     }
                     data += "			</pickupkeys>\n";
                 }
                 else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
                 {
                     data += "\n";
                     data += "			<altscenekeys>\n";
                     if (clipData.actions[tempActions].altSceneKeys.Count > 0)
                     {
                         for (int tempPickupKeys = 0; tempPickupKeys < clipData.actions[tempActions].altSceneKeys.Count; tempPickupKeys++)
                         {
                             data += "				<key>" + clipData.actions[tempActions].altSceneKeys[tempPickupKeys].ToString() + "</key>\n";
                         }
                     }
                     else
                     {
                         data += "				<key>NONE</key>\n";
                     }
                     data += "			</altscenekeys>\n";
                 }

                 data += "\n";
                 data += "			<deathOnKeys>\n";
                 if (clipData.actions[tempActions].deathKeys.Count > 0)
                 {
                     for (int tempDeathKeys = 0; tempDeathKeys < clipData.actions[tempActions].deathKeys.Count; tempDeathKeys++)
                     {
                         data += "				<key>" + clipData.actions[tempActions].deathKeys[tempDeathKeys].ToString() + "</key>\n";
                     }
                 }
                 else
                 {
                     data += "				<key>NONE</key>\n";
                 }
                 data += "			</deathOnKeys>\n";

                 data += "\n";
                 data += "			<deathVideoOnKeys>\n";
                 // Entries 0 to 4 are written in a fixed order, so every action needs at least
                 // five death videos.
                 data += "				<keyUp>" + clipData.actions[tempActions].deathKeyVideos[0] + "</keyUp>\n";
                 data += "				<keyDown>" + clipData.actions[tempActions].deathKeyVideos[1] + "</keyDown>\n";
                 data += "				<keyLeft>" + clipData.actions[tempActions].deathKeyVideos[2] + "</keyLeft>\n";
                 data += "				<keyRight>" + clipData.actions[tempActions].deathKeyVideos[3] + "</keyRight>\n";
                 data += "				<keyAttack>" + clipData.actions[tempActions].deathKeyVideos[4] + "</keyAttack>\n";
                 data += "			</deathVideoOnKeys>\n";

                 data += "		</action>\n";
             }

             data += "	</scene>\n";
         }

         data += "</TimingList>\n";

         // Both flags set: the mode's resource file is copied to a timestamped backup under the
         // user's Documents folder in xmlBackups/<game>, then overwritten. OnApplicationQuit uses
         // this branch.
         if (overwrite && backup)
         {
             string[] tempSplitPath = Application.streamingAssetsPath.Split('/');
             tempSplitPath[tempSplitPath.Length - 1] = "Resources";

             string tempPath = string.Empty;
             for (int tPS = 0; tPS < tempSplitPath.Length; tPS++)
             {
                 tempPath += tempSplitPath[tPS] + "/";
             }
             string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

             string tempNewPath = string.Empty;

             // Creates the xmlBackups folder and, below, the per-game folder when they are
             // missing, so File.Copy has a target folder.
             if (!System.IO.Directory.Exists(path + "/xmlBackups"))
             {
                 System.IO.Directory.CreateDirectory(path + "/xmlBackups");
             }


             if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR)
             {
                 tempPath += "xml/DragonsLair.xml";
                 // The file name uses only the time of day. For example, 14:05:09 PM becomes
                 // 14_05_09PM.xml.
                 tempNewPath = path + "/xmlBackups/DragonsLair/" + DateTime.Now.ToString("HH:mm:ss tt").Replace(" ", string.Empty).Replace(":", "_") + ".xml";
                 if (!System.IO.Directory.Exists(path + "/xmlBackups/DragonsLair"))
                 {
                     System.IO.Directory.CreateDirectory(path + "/xmlBackups/DragonsLair");
                 }
             }

             else if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
             {
                 tempPath += "xml/DragonsLair2.xml";
                 tempNewPath = path + "/xmlBackups/DragonsLair2/" + DateTime.Now.ToString("HH:mm:ss tt").Replace(" ", string.Empty).Replace(":", "_") + ".xml";

                 if (!System.IO.Directory.Exists(path + "/xmlBackups/DragonsLair2"))
                 {
                     System.IO.Directory.CreateDirectory(path + "/xmlBackups/DragonsLair2");
                 }
             }
             else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
             {
                 tempPath += "xml/SpaceAce.xml";
                 tempNewPath = path + "/xmlBackups/SpaceAce/" + DateTime.Now.ToString("HH:mm:ss tt").Replace(" ", string.Empty).Replace(":", "_") + ".xml";

                 if (!Directory.Exists(path + "/xmlBackups/SpaceAce"))
                 {
                     System.IO.Directory.CreateDirectory(path + "/xmlBackups/SpaceAce");
                 }
             }

             // The old file is copied before the StreamWriter replaces its content. File.Copy
             // without an overwrite flag throws if a backup with the same name already exists, and
             // that stops the write.
             File.Copy(tempPath, tempNewPath);
             using (StreamWriter sw = new StreamWriter(tempPath))
             {
                 sw.Write(data);
             }
             StartCoroutine(ShowFeedback("Created at: " + tempPath));

         }
         else if (overwrite)
         {
             // Overwrite only: the same resource path, with no backup.
             string[] tempSplitPath = Application.streamingAssetsPath.Split('/');
             tempSplitPath[tempSplitPath.Length - 1] = "Resources";

             string tempPath = string.Empty;
             for (int tPS = 0; tPS < tempSplitPath.Length; tPS++)
             {
                 tempPath += tempSplitPath[tPS] + "/";
             }
             if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR)
             {
                 tempPath += "xml/DragonsLair.xml";
             }

             else if (CurrentSaveMode == Define.CurrentGameType.DRAGONS_LAIR_2)
             {
                 tempPath += "xml/DragonsLair2.xml";
             }
             else if (CurrentSaveMode == Define.CurrentGameType.SPACE_ACE)
             {
                 tempPath += "xml/SpaceAce.xml";
             }

             using (StreamWriter sw = new StreamWriter(tempPath))
             {
                 sw.Write(data);
             }
             StartCoroutine(ShowFeedback("Created at: " + tempPath));

         }
         else if (backup)
         {
             // Backup only: a new file in Documents, named after the scene on screen through the
             // clipData field. For example, DragonsLair_Intro_14_05_09PM.xml.
             string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
             string fullPath = path + "/DragonsLair_" + clipData.name + "_" + DateTime.Now.ToString("HH:mm:ss tt").Replace(" ", string.Empty).Replace(":", "_") + ".xml";

             using (StreamWriter sw = new StreamWriter(fullPath))
             {
                 sw.Write(data);
             }
             StartCoroutine(ShowFeedback("Created at: " + fullPath));
         }
         else
         {
             // Neither flag set: the same name pattern, written to the Desktop.
             string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
             string fullPath = path + "/DragonsLair_" + clipData.name + "_" + DateTime.Now.ToString("HH:mm:ss tt").Replace(" ", string.Empty).Replace(":", "_") + ".xml";

             using (StreamWriter sw = new StreamWriter(fullPath))
             {
                 sw.Write(data);
             }
             StartCoroutine(ShowFeedback("Created at: " + fullPath));
         }

     }

     public void UpdateAutoPlay()
     {
         // Copies the toggle into the static flag.
         DoingAutoPlay = AutoPlayToggle.value;
     }
     #endregion

     public void ShowDeleteActionPromptUI()
     {
         DeleteActionPromptUI.SetActive(true);
     }

     public void HideDeleteActionPromptUI()
     {
         DeleteActionPromptUI.SetActive(false);
     }


     /// <summary>
     /// Builds SceneList from a comma-separated timing sheet in Documents/Word Docs and shows its
     /// first scene. Nothing is written to XML here.
     /// </summary>
     public void ConvertToXML()
     {
         string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

         StreamReader reader = new StreamReader(File.OpenRead(path + "/Word Docs/build_timing_sheet_Test.csv"));

         List<VideoImporter.SceneData> tempScenes = new List<VideoImporter.SceneData>();
         VideoImporter.SceneData tempScene = new VideoImporter.SceneData();
         VideoImporter.ActionData tempData = new VideoImporter.ActionData();
         bool first = true;
         bool firstData = true;
         int actionCount = 0;
         int lineCount = 0;
         while (!reader.EndOfStream)
         {
             lineCount++;
             var line = reader.ReadLine();
             // The first line is a header and is skipped. It is still counted, so lineCount
             // matches the file's line number.
             if (first)
             {
                 first = false;
                 continue;
             }

             var values = line.Split(',');

             // A failing row is reported with its line number and skipped, and reading goes on. A
             // row fails, for example, when its key name is not an ActionKeyType or it has too few
             // columns.
             try
             {


                 // An empty first column marks an action row of the current scene, unless the
                 // second column is empty too, which marks a blank row.
                 if (values[0] == string.Empty)
                 {
                     if (values[0] == string.Empty && values[1] == string.Empty)
                         continue;

                     tempData = new VideoImporter.ActionData();
                     // Columns 3, 4 and 5 are start, end and score. Column 6 names the one key
                     // that fills the display, correct, pickup and alternate-scene lists.
                     float.TryParse(values[3], out tempData.startFrame);
                     float.TryParse(values[4], out tempData.endFrame);
                     int.TryParse(values[5], out tempData.score);
                     tempData.actionIndex = actionCount;
                     actionCount++;
                     tempData.difficulty = Define.ActionDifficulty.ALL;
                     tempData.checkpt = string.Empty;
                     tempData.flags = "none";
                     tempData.GameOverClip = string.Empty;
                     tempData.PickupClip = string.Empty;
                     tempData.GoToSceneOnComplete = string.Empty;
                     tempData.GoToSceneOnDeath = string.Empty;
                     tempData.GoToSceneOnPickup = string.Empty;
                     tempData.GoToSceneOnMiss = string.Empty;
                     tempData.pickupType = Define.PickupType.NONE;


                     tempData.displayMoves = new List<Define.ActionKeyType>();
                     tempData.correctKeys = new List<Define.ActionKeyType>();
                     tempData.pickupKeys = new List<Define.ActionKeyType>();
                     tempData.altSceneKeys = new List<Define.ActionKeyType>();

                     tempData.deathKeys = new List<Define.ActionKeyType>();
                     tempData.deathKeyVideos = new List<string>();
                     tempData.displayMoves.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.correctKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.pickupKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.altSceneKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));

                     tempData.deathClip = string.Empty;
                     // Columns 7 to 11 are death videos for UP, DOWN, LEFT, RIGHT and ATTACK. An
                     // empty cell gives NO_CLIP and no death key. A filled cell gives a
                     // DragonsLair/<cell>.mp4 path and adds that key.
                     tempData.deathKeyVideos.Add(values[7] == string.Empty ? "NO_CLIP" : "DragonsLair/" + values[7] + ".mp4");
                     tempData.deathKeyVideos.Add(values[8] == string.Empty ? "NO_CLIP" : "DragonsLair/" + values[8] + ".mp4");
                     tempData.deathKeyVideos.Add(values[9] == string.Empty ? "NO_CLIP" : "DragonsLair/" + values[9] + ".mp4");
                     tempData.deathKeyVideos.Add(values[10] == string.Empty ? "NO_CLIP" : "DragonsLair/" + values[10] + ".mp4");
                     tempData.deathKeyVideos.Add(values[11] == string.Empty ? "NO_CLIP" : "DragonsLair/" + values[11] + ".mp4");

                     if (values[7] != string.Empty) tempData.deathKeys.Add(Define.ActionKeyType.UP);
                     if (values[8] != string.Empty) tempData.deathKeys.Add(Define.ActionKeyType.DOWN);
                     if (values[9] != string.Empty) tempData.deathKeys.Add(Define.ActionKeyType.LEFT);
                     if (values[10] != string.Empty) tempData.deathKeys.Add(Define.ActionKeyType.RIGHT);
                     if (values[11] != string.Empty) tempData.deathKeys.Add(Define.ActionKeyType.ATTACK);

                     if (tempData.deathKeys.Count == 0)
                         tempData.deathKeys.Add(Define.ActionKeyType.NONE);

                     // Both death and checkpoint send the player back to the scene the action
                     // belongs to.
                     tempData.GoToSceneOnDeath = tempScene.name;
                     tempData.checkpt = tempScene.name;
                     tempScene.actions.Add(tempData);
                 }
                 else if (values[0] == "Alternate Move")
                 {
                     // An Alternate Move row adds its column 6 key to the previous action's lists
                     // and adds NONE to its death keys. The action is then stored back as the last
                     // action.
                     tempData.displayMoves.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.correctKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.pickupKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.altSceneKeys.Add((Define.ActionKeyType)Enum.Parse(typeof(Define.ActionKeyType), values[6]));
                     tempData.deathKeys.Add(Define.ActionKeyType.NONE);

                     tempScene.actions[tempScene.actions.Count - 1] = tempData;
                 }
                 else
                 {
                     // Any other first column starts a new scene. The scene before it is added
                     // only now, with every one of its actions' GoToSceneOnComplete set to the new
                     // scene's name.
                     if (!firstData)
                     {
                         for (int tempSceneIndex = 0; tempSceneIndex < tempScene.actions.Count; tempSceneIndex++)
                         {
                             VideoImporter.ActionData tempActionData = tempScene.actions[tempSceneIndex];
                             tempActionData.GoToSceneOnComplete = values[0];

                             tempScene.actions[tempSceneIndex] = tempActionData;
                         }
                         tempScenes.Add(tempScene);
                     }

                     firstData = false;
                     tempScene = new VideoImporter.SceneData();
                     tempScene.name = values[0];

                     // Video paths come from the first word of the name. For example, a scene
                     // named A1 Intro gets DragonsLair/A1.mp4, DragonsLair/A1D1.mp4 and
                     // DragonsLair/A1R.mp4.
                     string[] splitData = values[0].Split(' ');


                     tempScene.mainVideo = "DragonsLair/" + splitData[0] + ".mp4";
                     tempScene.mainDeath = "DragonsLair/" + splitData[0] + "D1.mp4";
                     tempScene.mainGameOverVideo = "DragonsLair/" + splitData[0] + "R.mp4";
                     tempScene.RespawnVideoClip = string.Empty;
                     // Duration defaults to 15, and action numbering restarts at 0 for the new
                     // scene.
                     tempScene.clipDuration = 15f;
                     tempScene.actions = new List<VideoImporter.ActionData>();
                     tempScene.flipped = false;
                     actionCount = 0;
                 }
             }
             catch (Exception)
             {
                 GUI_Debugger.PrintScreenNoExtraData("failed on " + lineCount.ToString());
             }
         }

         // Replaces all scenes and shows the first.
         SceneList = tempScenes;
         SetClipData(0);
     }


     #region AdjustTime

     /// <summary>
     /// Adjusts only the action shown on screen.
     /// </summary>
     public void AdjustCurrentTime()
     {
         List<int> tempIndex = new List<int>();
         tempIndex.Add(CurrentActionFrame);
         AdjustTimes(tempIndex);
     }

     /// <summary>
     /// Adjusts every action view of the current scene.
     /// </summary>
     public void AdjustAllTimes()
     {
         List<int> tempIndex = new List<int>();
         for (int tempchild = 0; tempchild < ActionDataList.childCount; tempchild++)
         {
             tempIndex.Add(tempchild);
         }
         AdjustTimes(tempIndex);
     }
     /// <summary>
     /// Adjusts from the current action to the last. For example, current 2 of 5 views adjusts
     /// views 2, 3 and 4.
     /// </summary>
     public void AdjustFutureTimes()
     {
         List<int> tempIndex = new List<int>();
         for (int tempchild = CurrentActionFrame; tempchild < ActionDataList.childCount; tempchild++)
         {
             tempIndex.Add(tempchild);
         }
         AdjustTimes(tempIndex);
     }




     public void AdjustTimes(List<int> actions)
     {
         try
         {
             // float.Parse uses the current culture and throws on bad text. The catch logs the
             // error, and every view is left unchanged.
             float tempTime = float.Parse(adjustTimeValue.text);

             foreach (int actionIndex in actions)
             {
                 // Indexes are child positions in ActionDataList, matching the lists built by the
                 // three methods above.
                 VideoQuestActionData availableClip = ActionDataList.GetChild(actionIndex).GetComponent<VideoQuestActionData>();
                 availableClip.AdjustTime(tempTime);
             }

             // The views are read back so that SceneList holds the adjusted times.
             UpdateClipData();
         }
         catch (Exception e)
         {
             UnityEngine.Debug.LogError(e.Message);
         }
     }



     #endregion
}

/*
 * Drives one interactive video clip: each frame it advances timePassed, reads keyboard, axis and
 * joystick input and checks it against the current entry of clipData.actions, whose
 * startFrame/endFrame window is compared against that accumulated time in seconds. Key presses and
 * timeouts go through TriggerAction. That method picks exactly one outcome per call: score and
 * advance through SetupNextActionFrame, jump to an alternate, miss, pickup or death scene through
 * VideoImporter, or finish the clip through GoToNextClip and TriggerNextClip. Much of the progress
 * state lives in static GameManager and Define fields, such as buttonPressed, the redo list,
 * flipped-scene choices and achievement flags. Every path that leaves the clip ends by starting
 * WaitingToBeDestroyed, whose beingDestroyed flag makes later input and progress calls return
 * early. The move-guide widgets are refreshed from the same action data by UpdateFeedback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(GeneralPlayVideoClip))]
public class VideoController : MonoBehaviour
{
    /// <summary>
    /// Static switch shared by every controller; in this class it only gates the on-screen log line
    /// in PlayDeathScene.
    /// </summary>
    public static bool DoingDebug = false;

    #region Prefab References

    /// <summary>
    /// Player component for this clip, filled by Reset in the editor or by Start at runtime if left
    /// empty.
    /// </summary>
    public GeneralPlayVideoClip clip;
    /// <summary>
    /// Timing data for the clip: an ordered list of actions, the clip duration, its name and a
    /// fallback death clip in mainDeath.
    /// </summary>
    public VideoImporter.SceneData clipData;

    #endregion

    #region Public

    /// <summary>
    /// Index into clipData.actions of the action being judged; it only moves forward, through
    /// SetupNextActionFrame.
    /// </summary>
    public int currentActionIndex = 0;
    public bool failed = false;
    /// <summary>
    /// Recomputed every Update as startFrame &lt;= timePassed &lt;= endFrame for the current
    /// action; the feedback methods use it to decide whether to light the guides.
    /// </summary>
    public bool currentActionActive = false;

    #region Feedback

    /// <summary>
    /// Move-guide objects that are shown or hidden by MobileFeedback, TableFeedback and
    /// HighlightAction; the matching UISprites below only get their colour changed.
    /// </summary>
    public GameObject UpFeedback;
    public GameObject DownFeedback;
    public GameObject LeftFeedback;
    public GameObject RightFeedback;
    public GameObject AttackFeedback;
    public GameObject AnyFeedback;

    public UISprite UpFeedbackSprite;
    public UISprite DownFeedbackSprite;
    public UISprite LeftFeedbackSprite;
    public UISprite RightFeedbackSprite;
    public UISprite AttackFeedbackSprite;
    public UISprite AnyFeedbackSprite;

    #endregion

    #endregion

    #region Private
    /// <summary>
    /// Set by GoToNextClip (and in the timing-list test scene) once the last action is passed;
    /// Update then stops reading input and waits for the clip to run out.
    /// </summary>
    bool CompletedAllActions = false;
    /// <summary>
    /// Seconds since this controller started, summed from Time.deltaTime in Update and compared
    /// against each action's startFrame and endFrame.
    /// </summary>
    [HideInInspector]
    public float timePassed = 0f;

    #region Death clip control

    public bool isDeathClip;
    /// <summary>
    /// When true, Update never moves on by itself after the clip duration runs out.
    /// </summary>
    public bool isDyingVideo;

    #endregion

    /// <summary>
    /// Latched by JustEnergized or MissedEnergize so the energize outcome is recorded at most once
    /// per controller.
    /// </summary>
    private bool energizeTriggered;
    /// <summary>
    /// Set by WaitingToBeDestroyed; TriggerAction, SetupNextActionFrame, GoToNextClip and Update
    /// return early once it is set, so a clip that is already leaving cannot start a second scene.
    /// </summary>
    bool beingDestroyed = false;
    /// <summary>
    /// Checked by UpdateBuildTimingListTestScene to decide whether an expired action was already
    /// passed; it is cleared there.
    /// </summary>
    bool passedCurrentFrame = false;

    #endregion

    #region Function Overrides
    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so the clip reference
    /// is filled in without manual wiring.
    /// </summary>
    public void Reset()
    {
        if (gameObject.GetComponent<GeneralPlayVideoClip>() != null)
        {
            clip = gameObject.GetComponent<GeneralPlayVideoClip>();
        }
    }

    /// <summary>
    /// Runs once before the first Update, so the first action's difficulty is checked before any
    /// input is judged.
    /// </summary>
    public void Start()
    {
        if (clip == null)
            clip = gameObject.GetComponent<GeneralPlayVideoClip>();

        // Publishes this object as the active clip through a static field, so the latest
        // controller to start replaces the previous one there.
        GameManager.CurrentVideoClip = gameObject;

        // Must run before MobileFeedback so the overlay is already moved and scaled for cabinet
        // mode when the guides are first shown.
        SetupBtnsForCabinet();

        MobileFeedback();

        // Only the first action needs checking here; later actions are filtered by
        // SetupNextActionFrame as the clip advances.
        if (clipData.actions.Count > currentActionIndex)
        {
            // Skips the first action if it is tagged for the other difficulty. Example: difficulty
            // HARD while CurrentDiffculty is Easy fails both inner tests, so SetupNextActionFrame
            // moves on to the next action that fits.
            if (clipData.actions[currentActionIndex].difficulty != Define.ActionDifficulty.ALL &&
                !((clipData.actions[currentActionIndex].difficulty == Define.ActionDifficulty.EASY &&
                GameManager.CurrentDiffculty == GameManager.Diffculty.Easy) ||
                (clipData.actions[currentActionIndex].difficulty == Define.ActionDifficulty.HARD &&
                GameManager.CurrentDiffculty == GameManager.Diffculty.Hard)))
            {
                SetupNextActionFrame();
            }
        }
    }

    /// <summary>
    /// Main loop: advance the timer, then either judge input against the current action or, once
    /// none is left to judge, wait for the clip to end.
    /// </summary>
    public void Update()
    {
        // After WaitingToBeDestroyed the object still gets the rest of this frame; this stops any
        // further judging in that time.
        if (beingDestroyed)
            return;

        // Freezes the timer and input while the exit screen is open, except in the timing-list
        // build scene, so an action window cannot expire behind the menu.
        if (Application.loadedLevelName != "Build_TimingListScene" && GameManager.ExitScreen.activeInHierarchy)
        {
            return;
        }

        timePassed += Time.deltaTime;

        // Input is judged only while actions remain and the current one is not a respawn action;
        // clips with no actions go straight to the end-of-clip branch.
        if (!CompletedAllActions && clipData.actions.Count > 0 && !clipData.actions[currentActionIndex].flags.Contains("respawn"))
        {
            currentActionActive = clipData.actions[currentActionIndex].startFrame <= timePassed && timePassed <= clipData.actions[currentActionIndex].endFrame;
            UpdateFeedback();

            // The else-if chain gives one input per frame, in priority order up, down, left,
            // right, attack. Directions use GetKey or axis sign, so holding counts as pressed,
            // while the joystick attack buttons use GetKeyDown.
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Vertical_DPAD") > 0)
            {
                OnUp();
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetAxis("Vertical_DPAD") < 0)
            {
                OnDown();
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Horizontal_DPAD") < 0)
            {
                OnLeft();
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Horizontal_DPAD") > 0)
            {
                OnRight();
            }
            else if (Input.GetKey(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton16))
            {
                // Keyboard space is read with GetKey like the directions; the OnX handlers turn a
                // held input into a single trigger through GameManager.buttonPressed.
                OnAttack();
            }
            else
            {
                // The latch is cleared only on a frame with no input at all, so the player must
                // release every control before the next press is judged.
                GameManager.buttonPressed = false;
            }

            // The timing-list test scene uses its own expiry rules instead of the game's timeout
            // handling.
            if (VideoQuestXMLMaker.DoingXMLTestScene)
            {
                UpdateBuildTimingListTestScene();
            }
            else
            {
                UpdateGameClip();
            }
        }
        else
        {
            // Still refreshed here so the guides are switched off once currentActionActive was
            // cleared by GoToNextClip.
            UpdateFeedback();
            float duration = clipData.clipDuration;

            // The 0.05 second margin moves on slightly before the stored duration. Example:
            // clipDuration 12.0 triggers once timePassed reaches 11.95.
            if (timePassed + 0.05f >= duration && !isDyingVideo)
            {
                // unless the clip we just played through is the airport alt death clip continue to the next clip
                if (clipData.name != "2401")
                {
                    TriggerNextClip();
                }
                else
                {
                    PlayDeathScene();
                    StartCoroutine(WaitingToBeDestroyed());
                }
            }
        }
    }
    #endregion
    #region Private Functions

    /// <summary>
    /// Turns silence into a move: once the current window has closed without an accepted press, the
    /// timeout is judged as the NONE key.
    /// </summary>
    public void UpdateGameClip()
    {
        // is timePassed > endFrame, no buttons have been pressed
        if (timePassed > clipData.actions[currentActionIndex].endFrame)
        {
            TriggerAction(Define.ActionKeyType.NONE);
        }

    }

    /// <summary>
    /// Adds the current action's score. For an optional action the score is only added when the
    /// pressed key is among its correct keys, so letting an optional action pass scores nothing
    /// unless NONE is listed there.
    /// </summary>
    public void UpdateScore(bool _isOptionalClip, Define.ActionKeyType _action)
    {
        if (!_isOptionalClip)
        {
            GameManager.IncreaseScore(clipData.actions[currentActionIndex].score);
        }
        else
        {
            if (clipData.actions[currentActionIndex].correctKeys.Contains(_action))
            {
                GameManager.IncreaseScore(clipData.actions[currentActionIndex].score);
            }
        }
    }
    #endregion

    #region Public Number Pad Methods
    /// <summary>
    /// Trigger the action sending the user up.
    /// Usually is the Up Arrow key
    /// </summary>
    public void OnUp()
    {
        // The shared static latch makes a held key fire TriggerAction once; Update clears it on a
        // frame with no input. Each of the five handlers follows the same pattern.
        if (!GameManager.buttonPressed)
        {
            TriggerAction(Define.ActionKeyType.UP);
            GameManager.buttonPressed = true;
        }
    }

    /// <summary>
    /// Trigger the action sending the user down.
    /// Usually is the Down Arrow key
    /// </summary>
    public void OnDown()
    {
        if (!GameManager.buttonPressed)
        {
            TriggerAction(Define.ActionKeyType.DOWN);
            GameManager.buttonPressed = true;
        }
    }

    /// <summary>
    /// Trigger the action sending the user left.
    /// Usually is the Left Arrow key
    /// </summary>
    public void OnLeft()
    {
        if (!GameManager.buttonPressed)
        {
            TriggerAction(Define.ActionKeyType.LEFT);
            GameManager.buttonPressed = true;
        }
    }

    /// <summary>
    /// Trigger the action sending the user right.
    /// Usually is the Right Arrow key
    /// </summary>
    public void OnRight()
    {
        if (!GameManager.buttonPressed)
        {
            TriggerAction(Define.ActionKeyType.RIGHT);
            GameManager.buttonPressed = true;
        }
    }

    /// <summary>
    /// Trigger the attack action.
    /// Usually is the Space or Joystick Button0 key
    /// </summary>
    public void OnAttack()
    {
        if (!GameManager.buttonPressed)
        {
            TriggerAction(Define.ActionKeyType.ATTACK);
            GameManager.buttonPressed = true;
        }
    }
    #endregion

    /// <summary>
    /// Called from TriggerAction when a correct press lands on the action index that
    /// GameManager.EnergizeActions lists for this object's name.
    /// </summary>
    public void JustEnergized()
    {
        // granted "All Energized" achievement for completing the current scene
        AchievementsMananger.CompletedAchievement((int)AchievementsMananger.SpaceAceAchievement.ACH01_REGAINYOURMANHOOD);

        // In the object named "24" the achievement is still granted but the infantalizedIntact
        // flag is left untouched.
        if (gameObject.name != "24")
        {
            Debug.Log("Energized in scene " + gameObject.name);
            Define.infantalizedIntact = false;
        }

        // Prevents a second grant or a later MissedEnergize call in the same clip.
        energizeTriggered = true;
    }

    /// <summary>
    /// Counterpart of JustEnergized for a miss or an alternate-scene exit on the energize action;
    /// it clears goGoAceIntact and latches energizeTriggered.
    /// </summary>
    public void MissedEnergize()
    {
        Debug.Log("Missed energizing in scene " + gameObject.name);
        Define.goGoAceIntact = false;
        energizeTriggered = true;
    }

    /// <summary>
    /// Triggers an action based on the given KeyCode
    /// </summary>
    /// <param name="_action"></param>
    public void TriggerAction(Define.ActionKeyType _action)
    {
        // The checks run in order: destroyed, test scene, empty action list, action without
        // correct keys, then the time window. The first branch that matches decides the single
        // outcome.
        if (beingDestroyed)
            return;

        // The test scene has its own simpler rules with no scoring, scene loading or achievements.
        if (VideoQuestXMLMaker.DoingXMLTestScene)
        {
            TriggerActionDebugSettings(_action);
            return;
        }

        // Guards the index below; with no actions there is nothing to judge and only a debug
        // message is shown.
        if (clipData.actions.Count == 0)
        {
            GUI_Debugger.PrintScreenNoExtraData("There was no clip data found for " + gameObject.name);
            return;
        }

        // An action without correct keys is treated as a data error, so the input is ignored
        // rather than counted as a death.
        if (clipData.actions[currentActionIndex].correctKeys.Count == 0)
        {
            GUI_Debugger.PrintScreenNoExtraData("No correct keys have been setup for this action " + gameObject.name);
            return;
        }

        // Both ends of the window are inclusive. Example: startFrame 3.0 and endFrame 3.5 accept a
        // press at 3.0 or 3.5 but not at 3.6.
        bool correctFrame = (clipData.actions[currentActionIndex].startFrame <= timePassed && timePassed <= clipData.actions[currentActionIndex].endFrame);

        // the action tigged is NONE and goes to an alt scene on a miss
        if (_action == Define.ActionKeyType.NONE)
        {
            // In the SPACE_ACE game a timeout can branch to a miss scene instead of being judged;
            // "NO_CLIP" is the value the data uses for no scene.
            if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && clipData.actions[currentActionIndex].GoToSceneOnMiss != "NO_CLIP")
            {
                // Marks reverse playback on the importer before the miss scene is created.
                if (clipData.actions[currentActionIndex].ignoreOnReverse)
                    VideoImporter.playingReverse = true;

                // Missing the energize action by timing out counts as a missed energize unless one
                // was already recorded.
                if (!energizeTriggered && GameManager.EnergizeActions.ContainsKey(gameObject.name) && GameManager.EnergizeActions[gameObject.name] == currentActionIndex)
                    MissedEnergize();

                // The miss scene is created before this controller is destroyed, and the return
                // skips all remaining judging.
                VideoImporter.CreateNextScene(clipData.actions[currentActionIndex].GoToSceneOnMiss, false, false);
                StartCoroutine(WaitingToBeDestroyed());
                return;
            }
            else
            {
                // checks if you are waiting till the last frame of the clip to act
                correctFrame = (timePassed >= clipData.actions[currentActionIndex].endFrame);
            }
        }

        // if the action triggered is in the correct time frame and is not part of a respawn action
        if (correctFrame && !clipData.actions[currentActionIndex].flags.Contains("respawn"))
        {
            // ANY accepts every real key but not NONE, so waiting out the window does not pass an
            // ANY action; see the NONE check in the correct-key branch.
            bool anyKeyCorrect = clipData.actions[currentActionIndex].correctKeys.Contains(Define.ActionKeyType.ANY);

            bool optionalClip = clipData.actions[currentActionIndex].flags.Contains("optional");
            bool goToNextScene = clipData.actions[currentActionIndex].flags.Contains("gotoNextScene");
            bool autoKill = clipData.actions[currentActionIndex].flags.Contains("AutoKill");
            bool altScene = clipData.actions[currentActionIndex].flags.Contains("AltScene");

            // SPACE_ACE alternate scene: a key from altSceneKeys leaves through
            // GoToSceneOnComplete at once, scoring but not advancing the action index. Other games
            // handle AltScene in a later branch.
            if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && altScene && clipData.actions[currentActionIndex].altSceneKeys.Contains(_action))
            {
                if(_action != Define.ActionKeyType.NONE) GameManager.TriggerGoodMoveBeep();

                // Score is added before the scene change, while currentActionIndex still points at
                // this action.
                UpdateScore(optionalClip, _action);

                if (!energizeTriggered && GameManager.EnergizeActions.ContainsKey(gameObject.name) && GameManager.EnergizeActions[gameObject.name] == currentActionIndex)
                    MissedEnergize();

                currentActionActive = false;
                // The next scene comes from GoToSceneOnComplete, not GoToSceneOnMiss.
                VideoImporter.CreateNextScene(clipData.actions[currentActionIndex].GoToSceneOnComplete, false, false);
                StartCoroutine(WaitingToBeDestroyed());
            }
            else if (autoKill)
            {
                // An AutoKill action ends in death whatever key or timeout arrives inside the
                // window; the action's own death clip is preferred over mainDeath.
                string deathClip = clipData.actions[currentActionIndex].deathClip != "NO_CLIP" ? clipData.actions[currentActionIndex].deathClip : clipData.mainDeath;
                // Must run before PlayDeathScene so the redo list or replay flag reflects this
                // failure.
                AddSceneToRedoList();
                VideoImporter.PlayDeathScene(deathClip, clipData.actions[currentActionIndex].GoToSceneOnDeath);
                StartCoroutine(WaitingToBeDestroyed());
            }
            else if (altScene && Define.CurrentGame != Define.CurrentGameType.SPACE_ACE)
            {
                // In other games an AltScene action accepts its correct keys or autoplay; a wrong
                // key beeps and simply moves to the next action rather than killing.
                if (clipData.actions[currentActionIndex].correctKeys.Contains(_action) || GameManager.DoingAutoPlay)
                {
                    if (_action != Define.ActionKeyType.NONE) GameManager.TriggerGoodMoveBeep();

                    if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
                        Define.bumblingIntact = false;
                    if (gameObject.name == "S08 - Giddy Goons" && currentActionIndex == 2)
                        AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLairAchievement.ACH10_GIDDYGONE);

                    // Remembers the scene that branched, so a death inside the alternate scene
                    // re-queues this one through AddSceneToRedoList.
                    GameManager.OriginalSceneForAlt = clip.name;
                    GameManager.Doing_AltScene = true;

                    UpdateScore(optionalClip, _action);
                    VideoImporter.CreateNextScene(clipData.actions[currentActionIndex].GoToSceneOnComplete, false, false);
                    StartCoroutine(WaitingToBeDestroyed());
                }
                else
                {
                    if (_action != Define.ActionKeyType.NONE) GameManager.TriggerBadMoveBeep();

                    SetupNextActionFrame();
                }
            }
            else if (goToNextScene)
            {
                // A gotoNextScene action ends the clip early on a correct key; the action's
                // deathClip field is handed over as the skip-scene clip rather than used as a
                // death.
                if (clipData.actions[currentActionIndex].correctKeys.Contains(_action) || GameManager.DoingAutoPlay)
                {
                    if (_action != Define.ActionKeyType.NONE) GameManager.TriggerGoodMoveBeep();

                    if (gameObject.name == "S20 - Falling Platform 9 levels" || gameObject.name == "S38 - Falling Platform 9 Levels Reverse")
                    {
                        if (currentActionIndex == 17)
                            AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLairAchievement.ACH09_GOINGDOWN);
                    }

                    // The skip flags are set before TriggerNextClip so they are already set when
                    // the next scene is created.
                    GameManager.DoingSkipScene = true;
                    GameManager.SkipSceneVideoClip = clipData.actions[currentActionIndex].deathClip;
                    TriggerNextClip();
                }
                else
                {
                    if (_action != Define.ActionKeyType.NONE) GameManager.TriggerBadMoveBeep();
                    SetupNextActionFrame();
                }
            }
            // if the action triggered is on the correct key, is marked as optional or you are doing autoplay
            else if (clipData.actions[currentActionIndex].correctKeys.Contains(_action) || (anyKeyCorrect && _action != Define.ActionKeyType.NONE) || optionalClip || GameManager.DoingAutoPlay)
            {
                // Beeps, bumbling and energize are skipped for NONE, so a timeout that is accepted
                // (correct key NONE, optional or autoplay) passes silently.
                if (_action != Define.ActionKeyType.NONE)
                {
                    GameManager.TriggerGoodMoveBeep();

                    if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
                        Define.bumblingIntact = false;
                    // Only SPACE_ACE checks energize here, and only for a real key press.
                    if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && !energizeTriggered && GameManager.EnergizeActions.ContainsKey(gameObject.name) && GameManager.EnergizeActions[gameObject.name] == currentActionIndex)
                        JustEnergized();
                }

                // if there is no next action to take, i.e. you have completed the last action
                if (currentActionIndex + 1 >= clipData.actions.Count)
                {
                    if (!VideoQuestXMLMaker.DoingXMLTestScene)
                    {
                        GoToNextClip();
                    }
                }
                // otherwise continue to the next action and update the score for the current action as long
                // as the config option update score is not active
                else if (VideoQuestXMLMaker.DoingXMLTestScene)
                {
                    SetupNextActionFrame();
                }
                else
                {
                    // Score, game-over clip and checkpoint are recorded before
                    // SetupNextActionFrame moves currentActionIndex on. The last action instead
                    // goes to GoToNextClip, and TriggerNextClip adds its score.
                    UpdateScore(optionalClip, _action);

                    // update game over clip if the inputed key correct is set with a scene to goto otherwise ignore
                    if (clipData.actions[currentActionIndex].GameOverClip != "NO_CLIP")
                    {
                        GameManager.GameOverVideoClip = clipData.actions[currentActionIndex].GameOverClip;
                    }

                    // checkpt
                    GameManager.CheckPtScene = clipData.actions[currentActionIndex].checkpt;

                    SetupNextActionFrame();
                }

            }
            // is in Dragon's Lair and the pick up flag is active, i.e. item is picked up
            else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 && clipData.actions[currentActionIndex].pickupKeys.Contains(_action) && _action != Define.ActionKeyType.NONE)
            {
                // DRAGONS_LAIR_2 only: a key in pickupKeys collects the item and plays the pickup
                // clip, which then continues to GoToSceneOnPickup.
                if (_action != Define.ActionKeyType.NONE) GameManager.TriggerGoodMoveBeep();

                GameManager.PickUpItem(clipData.actions[currentActionIndex].pickupType);

                string next = clipData.actions[currentActionIndex].PickupClip;
                VideoImporter.PlayPickupScene(next, clipData.actions[currentActionIndex].GoToSceneOnPickup);
                StartCoroutine(WaitingToBeDestroyed());
            }
            // the key pressed is considered to kill you
            else if (clipData.actions[currentActionIndex].deathKeys.Contains(_action) && _action != Define.ActionKeyType.NONE)
            {
                GameManager.TriggerBadMoveBeep();

                if (gameObject.name == "S13 - Closing Walls" && currentActionIndex == 1)
                    AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLairAchievement.ACH11_CHOKEDOUT);

                // The redo list is updated before the death scene starts, as in every death path.
                AddSceneToRedoList();
                string deathClip;

                // There is a death key video set
                if (clipData.actions[currentActionIndex].deathKeyVideos[(int)_action] != "NO_CLIP")
                {
                    // deathKeyVideos is indexed by the key's enum value, so each key can have its
                    // own death clip; otherwise the action's deathClip and then the clip's
                    // mainDeath are used.
                    deathClip = clipData.actions[currentActionIndex].deathKeyVideos[(int)_action];
                }
                else if (clipData.actions[currentActionIndex].deathClip != "NO_CLIP")
                {
                    deathClip = clipData.actions[currentActionIndex].deathClip;
                }
                else
                {
                    deathClip = clipData.mainDeath;
                }

                VideoImporter.PlayDeathScene(deathClip, clipData.actions[currentActionIndex].GoToSceneOnDeath);
                StartCoroutine(WaitingToBeDestroyed());
            }
            else if (Define.CurrentGame != Define.CurrentGameType.SPACE_ACE ||
                    (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && clipData.actions[currentActionIndex].deathClip != "NO_CLIP"))
            {
                // Catch-all for a wrong key or a rejected timeout: death in every game except
                // SPACE_ACE, where it only applies when the action names its own deathClip.
                if(_action != Define.ActionKeyType.NONE) GameManager.TriggerBadMoveBeep();

                // checks if there is a custom death clip active
                string deathClip = clipData.actions[currentActionIndex].deathClip != "NO_CLIP" ? clipData.actions[currentActionIndex].deathClip : clipData.mainDeath;
                // Same order as the other death paths: redo list first, then the death scene, then
                // destruction.
                AddSceneToRedoList();
                VideoImporter.PlayDeathScene(deathClip, clipData.actions[currentActionIndex].GoToSceneOnDeath);
                StartCoroutine(WaitingToBeDestroyed());
            }
            else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE && clipData.actions[currentActionIndex].deathClip == "NO_CLIP")
            {
                // Check if this was the last move (TriggerNextClip adds its score)
                if (currentActionIndex + 1 >= clipData.actions.Count)
                    GoToNextClip();
                // otherwise continue to the next move instead of killing the player
                else
                {
                    // updates score so players don't get punished for something the dev missed :}
                    UpdateScore(optionalClip,_action);
                    SetupNextActionFrame();
                }
            }
            else
            {
                Debug.Log("Uh Oh!");
            }
        }
        // if the action is clicked outside its time frame
        else
        {
            // A press outside the window only beeps; it neither advances nor kills, and the action
            // stays current.
            GameManager.TriggerBadMoveBeep();
        }
    }

    /// <summary>
    /// Visibility is set first by MobileFeedback, then HighlightAction sets colours and the ANY
    /// widget.
    /// </summary>
    public void UpdateFeedback()
    {
        MobileFeedback();
        HighlightAction();
    }

    /// <summary>
    /// Colours a guide yellow when the current action lists its key and Define.InactiveColor
    /// otherwise. Each sprite is compared before assignment, so unchanged colours are not written
    /// again each frame.
    /// </summary>
    public void HighlightAction()
    {
        Color activeColor = Color.yellow;
        Color inactiveColor = Define.InactiveColor;

        // Guides light only while the window is open and the move guide option is on; otherwise
        // everything below is reset to inactive.
        if (currentActionActive && GameManager.ShowingMoveGuide)
        {
            if (!AnyFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ANY))
            {
                AnyFeedback.SetActive(true);
            }

            // With this option only displayMoves[0] is lit. Example: displayMoves [LEFT, ATTACK]
            // lights LEFT alone, while the else branch lights both.
            if (SystemOptionSettings.OnlyDisplayFirstActionInput)
            {
                if (clipData.actions[currentActionIndex].displayMoves.Count > 0)
                {
                    // In this branch sprites are only ever set to yellow; a sprite is returned to
                    // the inactive colour only by the reset branch below.
                    if (UpFeedbackSprite.color != activeColor &&
                        clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.UP)
                    {
                        UpFeedbackSprite.color = activeColor;
                    }

                    if (DownFeedbackSprite.color != activeColor &&
                        clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.DOWN)
                    {
                        DownFeedbackSprite.color = activeColor;
                    }

                    if (LeftFeedbackSprite.color != activeColor &&
                        clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.LEFT)
                    {
                        LeftFeedbackSprite.color = activeColor;
                    }
                    if (RightFeedbackSprite.color != activeColor &&
                        clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.RIGHT)
                    {
                        RightFeedbackSprite.color = activeColor;
                    }
                    if (AttackFeedbackSprite.color != activeColor &&
                        clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.ATTACK)
                    {
                        AttackFeedbackSprite.color = activeColor;
                    }

                    if (AnyFeedbackSprite.color != activeColor &&
                        clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.ANY)
                    {
                        AnyFeedbackSprite.color = activeColor;
                    }
                }
            }
            else
            {
                if (UpFeedbackSprite.color != activeColor && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.UP))
                {
                    UpFeedbackSprite.color = activeColor;
                }

                if (DownFeedbackSprite.color != activeColor && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.DOWN))
                {
                    DownFeedbackSprite.color = activeColor;
                }

                if (LeftFeedbackSprite.color != activeColor && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.LEFT))
                {
                    LeftFeedbackSprite.color = activeColor;
                }

                if (RightFeedbackSprite.color != activeColor && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.RIGHT))
                {
                    RightFeedbackSprite.color = activeColor;
                }

                if (AttackFeedbackSprite.color != activeColor && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ATTACK))
                {
                    AttackFeedbackSprite.color = activeColor;
                }

                if (AnyFeedbackSprite.color != activeColor && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ANY))
                {
                    AnyFeedbackSprite.color = activeColor;
                }
            }
        }
        else
        {
            // The ANY widget is hidden as well as greyed; the five directional and attack objects
            // stay visible and are only greyed here.
            if (AnyFeedback.activeInHierarchy)
                AnyFeedback.SetActive(false);

            if (UpFeedbackSprite.color != inactiveColor)
                UpFeedbackSprite.color = inactiveColor;

            if (DownFeedbackSprite.color != inactiveColor)
                DownFeedbackSprite.color = inactiveColor;

            if (LeftFeedbackSprite.color != inactiveColor)
                LeftFeedbackSprite.color = inactiveColor;

            if (RightFeedbackSprite.color != inactiveColor)
                RightFeedbackSprite.color = inactiveColor;

            if (AttackFeedbackSprite.color != inactiveColor)
                AttackFeedbackSprite.color = inactiveColor;

            if (AnyFeedbackSprite.color != inactiveColor)
                AnyFeedbackSprite.color = inactiveColor;
        }
    }

    /// <summary>
    /// Decides which guide objects exist on screen, while HighlightAction decides their colours.
    /// </summary>
    public void MobileFeedback()
    {
        // The condition reduces to guide on, or mouse control scheme active; in either case the
        // guides are managed, otherwise all five are hidden.
        if (GameManager.ShowingMoveGuide || (!GameManager.ShowingMoveGuide && UICamera.currentScheme == UICamera.ControlScheme.Mouse))
        {
            // Cabinet mode hides the four directions and shows attack only while the current
            // action's displayed moves include it.
            if (GameManager.ShowingArcadeCabient)
            {
                // hide move guides
                if (UpFeedback.activeInHierarchy)
                    UpFeedback.SetActive(false);

                if (DownFeedback.activeInHierarchy)
                    DownFeedback.SetActive(false);

                if (LeftFeedback.activeInHierarchy)
                    LeftFeedback.SetActive(false);

                if (RightFeedback.activeInHierarchy)
                    RightFeedback.SetActive(false);

                if (currentActionActive)
                {
                    if (SystemOptionSettings.OnlyDisplayFirstActionInput)
                    {
                        if (clipData.actions[currentActionIndex].displayMoves.Count > 0)
                        {
                            // SetActive is called only when the state differs from the wanted one,
                            // so the object is not toggled every frame.
                            if (AttackFeedback.activeInHierarchy != (clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.ATTACK))
                            {
                                AttackFeedback.SetActive((clipData.actions[currentActionIndex].displayMoves[0] == Define.ActionKeyType.ATTACK));
                            }
                        }
                        else if (AttackFeedback.activeInHierarchy)
                        {
                            AttackFeedback.SetActive(false);
                        }
                    }
                    else if (AttackFeedback.activeInHierarchy != clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ATTACK))
                    {
                        AttackFeedback.SetActive(clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ATTACK));
                    }
                }
                else if(AttackFeedback.activeInHierarchy)
                {
                    AttackFeedback.SetActive(false);
                }
            }
            else
            {
                // Show all buttons
                if (!UpFeedback.activeInHierarchy)
                    UpFeedback.SetActive(true);

                if (!DownFeedback.activeInHierarchy)
                    DownFeedback.SetActive(true);

                if (!LeftFeedback.activeInHierarchy)
                    LeftFeedback.SetActive(true);

                if (!RightFeedback.activeInHierarchy)
                    RightFeedback.SetActive(true);

                if (!AttackFeedback.activeInHierarchy)
                    AttackFeedback.SetActive(true);
            }
        }
        else
        {
            // Unlike the branches above, these calls run every frame without an activeInHierarchy
            // check; AnyFeedback is left as it is.
            UpFeedback.SetActive(false);
            DownFeedback.SetActive(false);
            LeftFeedback.SetActive(false);
            RightFeedback.SetActive(false);
            AttackFeedback.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the guides for keys in the current action's displayMoves, and only while the
    /// window is open, guides are on and cabinet mode is off; otherwise all six are hidden.
    /// </summary>
    public void TableFeedback()
    {
        if (currentActionActive && GameManager.ShowingMoveGuide && !GameManager.ShowingArcadeCabient)
        {
            if(!UpFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.UP))
            {
                UpFeedback.SetActive(true);
            }

            if (!DownFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.DOWN))
            {
                DownFeedback.SetActive(true);
            }

            if (!LeftFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.LEFT))
            {
                LeftFeedback.SetActive(true);
            }

            if (!RightFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.RIGHT))
            {
                RightFeedback.SetActive(true);
            }

            if (!AttackFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ATTACK))
            {
                AttackFeedback.SetActive(true);
            }

            if (!AnyFeedback.activeInHierarchy && clipData.actions[currentActionIndex].displayMoves.Contains(Define.ActionKeyType.ANY))
            {
                AnyFeedback.SetActive(true);
            }
        }
        else
        {
            if (UpFeedback.activeInHierarchy)
            {
                UpFeedback.SetActive(false);
            }
            if (DownFeedback.activeInHierarchy)
            {
                DownFeedback.SetActive(false);
            }
            if (LeftFeedback.activeInHierarchy)
            {
                LeftFeedback.SetActive(false);
            }
            if (RightFeedback.activeInHierarchy)
            {
                RightFeedback.SetActive(false);
            }
            if (AttackFeedback.activeInHierarchy)
            {
                AttackFeedback.SetActive(false);
            }
            if (AnyFeedback.activeInHierarchy)
            {
                AnyFeedback.SetActive(false);
            }
        }
    }

    #region Scene Progress Methods

    /// <summary>
    /// Moves currentActionIndex to the next action allowed on the current difficulty; if none is
    /// left, GoToNextClip is called and the index is left unchanged.
    /// </summary>
    public void SetupNextActionFrame()
    {
        if (beingDestroyed)
            return;

        // Candidate index; currentActionIndex is only written at the end, once a valid action is
        // found.
        int nextActionIndex = currentActionIndex + 1;

        bool validNewIndex = false;

        // Leaving from the last action goes to GoToNextClip while currentActionIndex still points
        // at that last action, which GoToNextClip and TriggerNextClip then read.
        if (nextActionIndex >= clipData.actions.Count)
        {
            GoToNextClip();
            return;
        }

        // skips actions that are not supposed to be active on the given difficulty
        while (!validNewIndex)
        {
            // ALL actions always qualify; EASY and HARD ones only on the matching difficulty.
            // Example: at index 0 on Easy with actions 1 HARD and 2 ALL, index 1 is skipped and
            // the loop stops at 2.
            if (clipData.actions[nextActionIndex].difficulty != Define.ActionDifficulty.ALL)
            {
                if (GameManager.CurrentDiffculty == GameManager.Diffculty.Easy &&
                    clipData.actions[nextActionIndex].difficulty == Define.ActionDifficulty.EASY)
                {
                    validNewIndex = true;
                }
                else if (GameManager.CurrentDiffculty == GameManager.Diffculty.Hard &&
                    clipData.actions[nextActionIndex].difficulty == Define.ActionDifficulty.HARD)
                {
                    validNewIndex = true;
                }
                else
                {
                    // Each step is bounds-checked before the next loop pass reads the list, so the
                    // loop ends either on a valid index or by leaving the clip.
                    nextActionIndex++;

                    // if your next action index is invalid then leave the method as all
                    // actions have been played through
                    if (nextActionIndex >= clipData.actions.Count)
                    {
                        GoToNextClip();
                        return;
                    }
                }
            }
            else
            {
                validNewIndex = true;
            }
        }

        currentActionIndex = nextActionIndex;
    }

    #region Progress Clip
    /// <summary>
    /// Ends judging for this clip: guides are cleared, then the clip either leaves at once or waits
    /// for the video to finish.
    /// </summary>
    public void GoToNextClip()
    {
        if (beingDestroyed)
            return;

        currentActionActive = false;
        UpdateFeedback();

        // A "skip" flag on the final action leaves immediately instead of letting the video play
        // out.
        if (clipData.actions[currentActionIndex].flags.Contains("skip"))
        {
            TriggerNextClip();
        }
        else
        {
            // From here Update takes the end-of-clip branch and calls TriggerNextClip once
            // timePassed comes within 0.05 s of clipDuration.
            CompletedAllActions = true;
        }
    }

    /// <summary>
    /// Leaves the clip on success: clears retry state, adds the final action's score, picks the
    /// next scene for the current game type and destroys this controller.
    /// </summary>
    public void TriggerNextClip()
    {
        // only remove the first time a scene in the redo list is passed
        if (GameManager.DoingReDoList)
        {
            // The redo run's first entry has just been passed, so it is removed and the redo mode
            // ends; later passes do not touch the list.
            GameManager.ReDoList.RemoveAt(0);
            GameManager.DoingReDoList = false;
        }

        // Success clears the alternate-scene origin and the forced replay, so a later death queues
        // its own scene.
        GameManager.OriginalSceneForAlt = null;
        GameManager.ForceReplayOfLastScene = false;

        // In the test scene only the destruction at the end runs.
        if (!VideoQuestXMLMaker.DoingXMLTestScene)
        {
            //update score for game over action if given
            if (clipData.actions.Count > currentActionIndex)
                GameManager.IncreaseScore(clipData.actions[currentActionIndex].score);

            // In DRAGONS_LAIR home mode this marks the scene as passed; AddSceneToRedoList clears
            // the same flag on death.
            if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
            {
                if (GameManager.CurrentGameMode == GameManager.GameMode.Home)
                    GameManager.PassedLastScene = true;
            }

            #region Loading next action

            // Passed to CreateNextScene; only the DRAGONS_LAIR_2 branch can set it.
            bool flippedScene = false;

            //determine the next scene
            if (VideoImporter.DoingXMLSceneList)
            {
                // An XML scene list takes priority over every per-game rule and simply follows
                // GoToSceneOnComplete.
                VideoImporter.CreateNextScene(clipData.actions[currentActionIndex].GoToSceneOnComplete, false, false);
            }
            else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
            {
                // DRAGONS_LAIR takes its order from GameManager.GetNextArcadeScene, then saves the
                // game.
                GameManager.CurrentSceneName = GameManager.GetNextArcadeScene();
                // The game-complete scene is used only when a current action exists and asks for
                // it; otherwise the scene from GetNextArcadeScene is loaded.
                VideoImporter.CreateNextScene(clipData.actions.Count <= currentActionIndex || clipData.actions[currentActionIndex].GoToSceneOnComplete != "GAME_COMPLETE" ? GameManager.CurrentSceneName : "GAME_COMPLETE", false, false);
                GameManager.SaveGame();
            }
            else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
            {
                // Scenes "8" and "GAME_COMPLETE" bypass the flip logic below and load under their
                // own names.
                string nextScene = clipData.actions[currentActionIndex].GoToSceneOnComplete;

                //flip scene on all backgrounds
                if (nextScene != "8" && nextScene != "GAME_COMPLETE")
                {
                    //determine if a missed item on lvl 7 will trigger an exit screen
                    if (nextScene == "7")
                    {
                        // Leaving for scene "7" with any pickup not yet collected opens the exit
                        // screen instead of loading the scene.
                        if (GameManager.InGamePickups.Where(x => x.PickedUp == false).Any())
                        {
                            // Make a note to not achieve the butterfly achievement
                            Define.butterflyIntact = false;
                            // Records the missed treasure and blocks the butterfly achievement
                            // before the exit screen opens.
                            Define.missedTreasuresCount++;

                            //stop moving all lvls forward
                            StartCoroutine(WaitingToBeDestroyed());

                            //show missed item exit screen
                            GameManager.OpenExitScreen(true);

                            //return and do not go on to the next scene because you technically failed the scene.
                            return;
                        }
                    }

                    //determine the root scene name for flip check
                    string root = VideoImporter.GetSceneRoot(nextScene);

                    //if the foldername is not already an entry in the dictionary then check if we need to add a one to the nextScene and update the entry
                    if (!GameManager.FlippedScenes.ContainsKey(root))
                    {
                        // The first visit to a root chooses its orientation and stores it in
                        // FlippedScenes, so every later scene with the same root uses the same
                        // choice.
                        if (nextScene != "7")
                        {
                            // Random.Range with int arguments excludes the upper bound, so this
                            // picks a number from 0 to 99999; even numbers flip. Example: 42 turns
                            // scene "5" into "15" and records true for its root.
                            if (Random.Range(0, 100000) % 2 == 0)
                            {
                                nextScene = "1" + nextScene;
                                flippedScene = true;
                            }
                        }
                        else if (GameManager.CurrentGameMode == GameManager.GameMode.Arcade)
                        {
                            // Scene "7" is never flipped at random; arcade mode prepends "1" but
                            // the stored value and the flag passed on stay false.
                            nextScene = "1" + nextScene;
                        }

                        // The stored flag is what later scenes read; for "7" it is false even when
                        // the name got the prefix.
                        GameManager.FlippedScenes.Add(root, flippedScene);
                    }
                    else
                    {//determine what the flipped value is and then add a 1 if we need to
                        // A name that already starts with "1" is not prefixed again, but the
                        // stored flag is still passed to CreateNextScene.
                        flippedScene = GameManager.FlippedScenes[root];

                        if (!nextScene.StartsWith("1") && flippedScene == true)
                        {
                            nextScene = "1" + nextScene;
                        }
                    }
                }

                GameManager.CurrentSceneName = nextScene;
                // CurrentSceneName is set before saving so the save holds the scene just chosen.
                VideoImporter.CreateNextScene(nextScene, false, flippedScene);
                GameManager.SaveGame();
            }
            else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
            {
                // SPACE_ACE follows GoToSceneOnComplete directly and saves.
                GameManager.CurrentSceneName = clipData.actions[currentActionIndex].GoToSceneOnComplete;
                VideoImporter.CreateNextScene(GameManager.CurrentSceneName, false, false);
                GameManager.SaveGame();
            }

            #endregion

        }
        // Runs on every path, including the test scene; the early return for the missed-pickup
        // exit screen starts its own destruction.
        StartCoroutine(WaitingToBeDestroyed());
    }

    #region Helpers

    /// <summary>
    /// Records a death for retry: DRAGONS_LAIR home mode clears PassedLastScene; arcade mode queues
    /// the scene to redo or forces a replay.
    /// </summary>
    public void AddSceneToRedoList()
    {
        // While a redo run is active nothing is added, so dying in a redo scene does not queue it
        // again.
        if (GameManager.DoingReDoList)
            return;

        if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
        {
            if (GameManager.CurrentGameMode == GameManager.GameMode.Home)
            {
                GameManager.PassedLastScene = false;
            }
            else if (GameManager.CurrentGameMode == GameManager.GameMode.Arcade)
            {
                // These two scenes are retried at once through ForceReplayOfLastScene instead of
                // being queued.
                if (clipData.name == "S20 - Falling Platform 9 levels" ||
                    clipData.name == "S38 - Falling Platform 9 Levels Reverse")
                {
                    GameManager.ForceReplayOfLastScene = true;
                    GUI_Debugger.PrintScreen("------------ Failed on Falling Platform 9 ------------", false);
                }
                else if (GameManager.OriginalSceneForAlt == null)
                {
                    // A death in an ordinary scene queues this clip's name.
                    GameManager.ReDoList.Add(clipData.name);
                }
                else
                {
                    // A death inside an alternate scene queues the scene that branched into it,
                    // then clears the origin so it is queued only once.
                    GameManager.ReDoList.Add(GameManager.OriginalSceneForAlt);
                    GameManager.OriginalSceneForAlt = null;
                }
            }
        }

    }

    /// <summary>
    /// Death with no key-specific clip: the action's deathClip, then mainDeath; with neither set
    /// the clip counts as passed.
    /// </summary>
    public void PlayDeathScene()
    {
        if (DoingDebug)
            GUI_Debugger.PrintScreenNoExtraData("play death scene: " + gameObject.name);

        // checks if there is a custom death clip active
        if (clipData.actions[currentActionIndex].deathClip != "NO_CLIP")
        {
            // The redo list is updated only when a death clip actually plays.
            AddSceneToRedoList();
            VideoImporter.PlayDeathScene(clipData.actions[currentActionIndex].deathClip, clipData.actions[currentActionIndex].GoToSceneOnDeath);
        }
        else if (clipData.mainDeath != "NO_CLIP")
        {
            AddSceneToRedoList();
            VideoImporter.PlayDeathScene(clipData.mainDeath, clipData.actions[currentActionIndex].GoToSceneOnDeath);
        }
        else
        {
            // Without any death clip, TriggerNextClip treats the clip as passed, adding score and
            // loading the next scene.
            GUI_Debugger.PrintScreenNoExtraData("No deathclip has been set for the scene: " + clipData.name + ", will continue to next scene");
            TriggerNextClip();
        }

    }

    #endregion

    /// <summary>
    /// Started with StartCoroutine, which runs this body at once up to the yield, so beingDestroyed
    /// is already true when the caller continues.
    /// </summary>
    public IEnumerator WaitingToBeDestroyed()
    {
        // Set first so every guarded method ignores calls for the rest of this frame.
        beingDestroyed = true;

        // destroy video controller after this event cylce has passed so the functions that need to be called are called
        // then the scene is safely cleaned up
        Destroy(gameObject);

        // Unity's Destroy takes effect after the current Update loop, so the callers' remaining
        // statements still run.
        yield return 0;
    }

    #endregion

    #endregion

    #region Build Timing List Scene

    /// <summary>
    /// In arcade cabinet mode the overlay is moved and scaled to fixed values from Define;
    /// otherwise the transform is left as set in the prefab.
    /// </summary>
    public void SetupBtnsForCabinet()
    {
        if (GameManager.ShowingArcadeCabient)
        {
            transform.localPosition = Define.DragonsLairCabientOverlayPos;
            transform.localScale = Define.DragonsLairCabientOverlayScale;
        }
    }

    /// <summary>
    /// Test-scene replacement for UpdateGameClip: decides, when the window closes, whether to
    /// advance, finish or play the death video.
    /// </summary>
    public void UpdateBuildTimingListTestScene()
    {
        // With autoplay every expired action counts as passed.
        if (VideoQuestXMLMaker.DoingAutoPlay)
        {
            if (timePassed > clipData.actions[currentActionIndex].endFrame)
            {
                // Check to see if this is the last action
                if (currentActionIndex + 1 >= clipData.actions.Count)
                    CompletedAllActions = true;
                else
                    SetupNextActionFrame();
            }
        }
        else
        {
            // An expired action is passed if passedCurrentFrame is set, or if it accepts NONE or
            // is optional; otherwise the death video plays.
            if (timePassed > clipData.actions[currentActionIndex].endFrame && passedCurrentFrame)
            {
                passedCurrentFrame = false;

                // Check to see if this is the last action
                if (currentActionIndex + 1 >= clipData.actions.Count)
                    CompletedAllActions = true;
                else
                    SetupNextActionFrame();
            }
            else if (timePassed > clipData.actions[currentActionIndex].endFrame &&
                !passedCurrentFrame &&
                (clipData.actions[currentActionIndex].correctKeys.Contains(Define.ActionKeyType.NONE) ||
                clipData.actions[currentActionIndex].flags.Contains("optional")))
            {
                passedCurrentFrame = false;

                // Check to see if this is the last action
                if (currentActionIndex + 1 >= clipData.actions.Count)
                    CompletedAllActions = true;
                else
                    SetupNextActionFrame();
            }
            else if (timePassed > clipData.actions[currentActionIndex].endFrame && !passedCurrentFrame)
            {
                // Picks the action's own death clip, falling back to the clip's mainDeath.
                string deathClip = clipData.actions[currentActionIndex].deathClip != "NO_CLIP" ? clipData.actions[currentActionIndex].deathClip : clipData.mainDeath;

                // The test scene plays deaths through the VideoQuestXMLMaker on the "UI Root"
                // object instead of VideoImporter.
                GameObject.Find("UI Root").GetComponent<VideoQuestXMLMaker>().PlayDeathVideo(deathClip);

                StartCoroutine(WaitingToBeDestroyed());
            }
        }
    }

    /// <summary>
    /// Test-scene version of TriggerAction: a correct key or ANY inside the window advances; any
    /// other key inside it plays a death video. No score, beeps or scene loading happen, and
    /// presses outside the window are ignored.
    /// </summary>
    public void TriggerActionDebugSettings(Define.ActionKeyType _action)
    {
        if (beingDestroyed)
            return;

        // With no actions the press is ignored without a message, unlike TriggerAction.
        if (clipData.actions.Count > 0)
        {

            // As in TriggerAction, an action without correct keys is reported and skipped rather
            // than counted as a death.
            if (clipData.actions[currentActionIndex].correctKeys.Count == 0)
            {
                GUI_Debugger.PrintScreenNoExtraData("No correct keys have been setup for this action");
                return;
            }

            // if the action triggered is in the correct time frame
            if (clipData.actions[currentActionIndex].startFrame <= timePassed && timePassed <= clipData.actions[currentActionIndex].endFrame)
            {
                // if the action triggered is on the correct key
                if (clipData.actions[currentActionIndex].correctKeys.Contains(_action) || clipData.actions[currentActionIndex].correctKeys.Contains(Define.ActionKeyType.ANY))
                {
                    // continue to the next action
                    SetupNextActionFrame();
                }
                // the key pressed is considered to kill you
                else
                {
                    // A key-specific death video is used only when the key is also listed in
                    // deathKeys.
                    if (clipData.actions[currentActionIndex].deathKeys.Contains(_action) && clipData.actions[currentActionIndex].deathKeyVideos[(int)_action] != "NO_CLIP")
                    {
                        GameObject.Find("UI Root").GetComponent<VideoQuestXMLMaker>().PlayDeathVideo(clipData.actions[currentActionIndex].deathKeyVideos[(int)_action]);

                        StartCoroutine(WaitingToBeDestroyed());
                    }
                    else
                    {
                        // Any other wrong key falls back to the action's deathClip, then to
                        // mainDeath.
                        GameObject.Find("UI Root").GetComponent<VideoQuestXMLMaker>().PlayDeathVideo(clipData.actions[currentActionIndex].deathClip != "NO_CLIP" ? clipData.actions[currentActionIndex].deathClip : clipData.mainDeath);

                        StartCoroutine(WaitingToBeDestroyed());
                    }
                }
            }
        }
    }

    #endregion
}

/*
 * Runs a scene gallery. Start fills an NGUI grid with one item per scene and wires keyboard
 * navigation between the items and the back and play-all buttons. Each item's click passes its
 * object name to StartVideo as a scene number. Starting a scene fades the menu out, and the end of
 * that fade spawns a clip. Every finished clip lands in VideoFinished, which chains death clips
 * and, in play-all mode, the next scene, or else returns to the menu. currentVideo and
 * currentDeath are the shared cursor that every step reads and advances, and ReturnToMenu resets
 * both, with the play-all mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DL2WatchGameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Start; WatchGameItem.OnClick reaches the manager only through
    /// this field.
    /// </summary>
    public static DL2WatchGameManager instance;

    public int numScenes;
    public GameObject watchGamePrefab;
    public UIGrid watchGameGrid;

    public AudioSource backgroundMusic;
    public UIToggle deathsToggle;

    public GameObject backgroundObjects;
    public GameObject menuObject;
    public GameObject PausePanel;
    public GameObject ExitScreen;
    public GameObject backBtn;
    public GameObject playAllBtn;

    public UIKeyBinding openScreenBinding;
    public UIKeyBinding closeScreenBinding;

    /// <summary>
    /// Scene number of the clip being shown, not a grid index: for SPACE_ACE it runs 1, 2, 4, 6 and
    /// for the default game 1, 3, 4, 5, matching the item names built in Start.
    /// </summary>
    private int currentVideo = 1;
    /// <summary>
    /// Count of death clips already started for the current scene; PlayNextDeath pre-increments it,
    /// so the first death file is D1.
    /// </summary>
    private int currentDeath = 0;

    /// <summary>
    /// Bound once in Start and attached to every clip, so each finished clip calls VideoFinished.
    /// </summary>
    private EventDelegate OnVideoFinishedPlaying = new EventDelegate();
    private GameObject clipObj;
    private WatchGameItem currentItem;

    private bool playAll = false;

    /// <summary>
    /// Entry currentVideo - 1 is how many death clips CheckNextDeath allows for that scene;
    /// currentVideo 2 reads 10, so D1 through D10 play.
    /// </summary>
    private List<int> deathsCounts = new List<int> { 18, 10, 14, 15, 14, 13, 7, 4 };

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Binds by method name, so renaming VideoFinished breaks the callback without a compile
        // error.
        OnVideoFinishedPlaying.Set(this, "VideoFinished");

        for (int i = 1; i <= numScenes; i++)
        {
            var newItem = NGUITools.AddChild(watchGameGrid.gameObject, watchGamePrefab);
            // Item names are the scene numbers handed back through StartVideo: SPACE_ACE gives 1,
            // 2, 4, 6 (i = 3 gives (3 - 1) * 2 = 4), DRAGONS_LAIR_2 gives 1, 2, 3, and the default
            // branch gives 1, 3, 4, 5 (i = 2 gives 3).
            if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
            {
                newItem.name = i == 1 ? i.ToString() : ((i - 1) * 2).ToString();
            }
            else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
            {
                newItem.name = i.ToString();
            }
            else
            {
                newItem.name = i == 1 ? i.ToString() : (i + 1).ToString();
            }

            // Init reads the object name to pick the thumbnail and label, so the name has to be
            // set before this call.
            newItem.GetComponent<WatchGameItem>().Init();
            newItem.GetComponentInChildren<UIKeyNavigation>(true).onLeft = backBtn;
            newItem.GetComponentInChildren<UIKeyNavigation>(true).onRight = playAllBtn;

            // The first item takes initial focus and becomes the target when moving inward from
            // either button.
            if (i == 1)
            {
                UICamera.hoveredObject = newItem.GetComponentInChildren<UIKeyNavigation>(true).gameObject;
                newItem.GetComponentInChildren<UIKeyNavigation>(true).startsSelected = true;
                backBtn.GetComponent<UIKeyNavigation>().onRight = newItem.GetComponentInChildren<UIKeyNavigation>(true).gameObject;
                playAllBtn.GetComponent<UIKeyNavigation>().onLeft = newItem.GetComponentInChildren<UIKeyNavigation>(true).gameObject;
            }
            else
            {
                // Links this item and the one added before it in both directions; it relies on
                // grid child i - 2 being that previous item.
                newItem.GetComponentInChildren<UIKeyNavigation>(true).onUp = watchGameGrid.GetChild(i - 2).GetComponentInChildren<UIKeyNavigation>(true).gameObject;
                watchGameGrid.GetChild(i - 2).GetComponentInChildren<UIKeyNavigation>(true).onDown = newItem.GetComponentInChildren<UIKeyNavigation>(true).gameObject;
            }
        }

        // Lays out the children only after all are added, then scrolls the view back to its start.
        watchGameGrid.Reposition();
        watchGameGrid.GetComponent<UIScrollView>().ResetPosition();
    }

    void Update()
    {
    }

    public void PlayAll()
    {
        playAll = true;
        FadeOutMenu();
        // Setting this after FadeOutMenu still works because the first clip is only spawned when
        // the one-second fade ends.
        currentVideo = 1;
    }

    public void StartVideo(string video)
    {
        // A name that is not a number leaves currentVideo at 0 through TryParse, and nothing
        // starts.
        if(int.TryParse(video, out currentVideo))
        {
            FadeOutMenu();
        }
    }

    /// <summary>
    /// Creates one clip under this object's parent and keeps the screen awake until ReturnToMenu
    /// restores the system setting. Only clipObj refers to the clip, so a later call replaces that
    /// reference.
    /// </summary>
    void PlayVideo(string path)
    {
        clipObj = Instantiate(Resources.Load("Prefabs/VideoClipPrefab")) as GameObject;
        clipObj.transform.parent = transform.parent;
        clipObj.transform.localPosition = Define.DragonsLairDefaultPos;
        clipObj.transform.localScale = Define.DragonsLairDefaultScale;
        clipObj.name = path;
        clipObj.GetComponent<GeneralPlayVideoClip>().MP4_Path = path;
        clipObj.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
        clipObj.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
        clipObj.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
        clipObj.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;
        clipObj.GetComponent<GeneralPlayVideoClip>().DoFadeIn = true;
        clipObj.GetComponent<GeneralPlayVideoClip>().DoFadeOut = true;
        clipObj.GetComponent<GeneralPlayVideoClip>().FadeOutDur = 0.1f;
        clipObj.GetComponent<GeneralPlayVideoClip>().FadeOutOffset = 0.0f;

        clipObj.GetComponent<GeneralPlayVideoClip>().onFinishedPlayingVideoClip.Add(OnVideoFinishedPlaying);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Order of choice: with deaths on, the current scene's deaths come first, then the next scene
    /// in play-all mode; with deaths off, only the next scene is checked.
    /// </summary>
    void VideoFinished()
    {
        Destroy(clipObj);

        // Blocks the main thread for 200 ms before the next clip is created.
        System.Threading.Thread.Sleep(200);

        if(deathsToggle.value)
        {
            if(CheckNextDeath())
            {
                PlayNextDeath();
            }
            else if(playAll && CheckNextScene())
            {
                PlayNextScene();
            }
            else
            {
                // With deaths on, achievement 0 is given after a play-all run in any game.
                if(playAll)
                {
                    AchievementsMananger.CompletedAchievement(0);
                }

                ReturnToMenu();
            }
        }
        else if (playAll && CheckNextScene())
        {
            PlayNextScene();
        }
        else
        {
            // With deaths off, the achievement depends on the game: 0 for DRAGONS_LAIR_2, 2 for
            // SPACE_ACE, none otherwise.
            if(playAll)
            {
                if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
                {
                    AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLair2Achievement.ACH01_WARPEDVIEW);
                }
                else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
                {
                    AchievementsMananger.CompletedAchievement((int)AchievementsMananger.SpaceAceAchievement.ACH03_GETTHEPOPCORN);
                }
            }

            ReturnToMenu();
        }
    }

    bool CheckNextScene()
    {
        try
        {
            // Item names are scene numbers (1, 3, 4, 5 or 1, 2, 4, 6 for some games), so this turns
            // false once the last item's scene is shown.
            return currentVideo < int.Parse(watchGameGrid.GetChild(numScenes - 1).name);
        }
        catch (Exception)
        {
            return false;
        }
    }

    bool CheckNextDeath()
    {
        try
        {
            // Example: currentVideo 1 reads 18, so after D18 currentDeath is 18 and this returns
            // false. A currentVideo past the list throws, and the exception is logged and treated
            // as no more deaths.
            return currentDeath < deathsCounts[currentVideo - 1];
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
    }

    void PlayNextScene()
    {
        try
        {
            if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
            {
                // Advances by one, and the 0 is literal text, so scene 3 loads
                // DragonsLair2/S03.mp4.
                PlayVideo(string.Format("DragonsLair2/S0{0}.mp4", ++currentVideo));
            }
            else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
            {
                // Steps from 1 to 2, then by 2 (2 to 4 to 6), matching the SPACE_ACE item names.
                currentVideo = currentVideo == 1 ? currentVideo + 1 : currentVideo + 2;
                PlayVideo(string.Format("SpaceAce/S{0}.mp4", currentVideo));
            }
            else
            {
                // Scene 1 jumps to 3 (one increment here, one in the path), and later scenes step
                // by one. From 3 the path is DragonsLair/S04.mp4 through the "00" format.
                if(currentVideo == 1)
                {
                    currentVideo++;
                }

                PlayVideo("DragonsLair/S" + (++currentVideo).ToString("00") + ".mp4");
            }

            // The new scene starts with no deaths shown.
            currentDeath = 0;
        }
        catch (Exception)
        {
            ReturnToMenu();
        }
    }

    void PlayNextDeath()
    {
        try
        {
            if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
            {
                // Example: currentVideo 2 with currentDeath 0 plays DragonsLair2/S02D1.mp4.
                PlayVideo(string.Format("DragonsLair2/S0{0}D{1}.mp4", currentVideo, ++currentDeath));
            }
            else if(Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
            {
                PlayVideo(string.Format("SpaceAce/Deaths/S{0}D{1}.mp4", currentVideo, ++currentDeath));
            }
            else
            {
                // In the default game, scene 1 takes its death files from 02, so currentVideo 1
                // with currentDeath 0 plays DragonsLair/S02D1.mp4.
                PlayVideo("DragonsLair/S" + (currentVideo == 1 ? currentVideo + 1 : currentVideo).ToString("00") + "D" + ++currentDeath + ".mp4");
            }
        }
        catch (Exception)
        {
            // Any exception while starting a clip ends playback and shows the menu.
            ReturnToMenu();
        }
    }

    void FadeOutMenu()
    {
        backgroundMusic.Pause();
        // Fades the menu to zero alpha over one second; FadeOutFinished starts the first clip when
        // the fade completes.
        var tween = TweenAlpha.Begin(menuObject, 1.0f, 0.0f);
        tween.AddOnFinished(new EventDelegate(this, "FadeOutFinished"));
        PausePanel.SetActive(true);
    }

    public void ReturnToMenu()
    {
        ExitScreen.SetActive(false);
        menuObject.SetActive(true);
        backgroundObjects.SetActive(true);
        Destroy(clipObj);

        var tween = TweenAlpha.Begin(menuObject, 0.5f, 1.0f);
        // TweenAlpha.Begin reuses the tween on menuObject. Clearing onFinished keeps the
        // FadeOutFinished handler added by FadeOutMenu from firing again when this fade-in ends.
        tween.onFinished.Clear();
        PausePanel.SetActive(false);

        backgroundMusic.UnPause();
        // Resets the cursor and the play-all mode so a later PlayAll or StartVideo starts from a clean
        // state.
        currentVideo = 1;
        currentDeath = 0;
        playAll = false;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Plays the scene's main clip. The default game adds "home" for scene 1, giving
    /// DragonsLair/S01home.mp4, while scene 4 gives S04.mp4. The menu is deactivated only after the
    /// clip exists.
    /// </summary>
    void FadeOutFinished()
    {
        if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
        {
            PlayVideo(string.Format("DragonsLair2/S0{0}.mp4", currentVideo));
        }
        else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
        {
            PlayVideo(string.Format("SpaceAce/S{0}.mp4", currentVideo));
        }
        else
        {
            PlayVideo("DragonsLair/S" + currentVideo.ToString("00") + ((currentVideo == 1) ? "home" : string.Empty) + ".mp4");
        }

        menuObject.SetActive(false);
        backgroundObjects.SetActive(false);
    }

    /// <summary>
    /// Pauses the current clip and swaps the two key bindings so the next key press closes the
    /// screen; it uses clipObj directly, so a clip must be playing.
    /// </summary>
    public void OpenExitScreen()
    {
        clipObj.GetComponent<GeneralPlayVideoClip>().ForcePauseVideo();
        ExitScreen.SetActive(true);
        openScreenBinding.enabled = false;
        closeScreenBinding.enabled = true;
    }

    public void CloseExitScreen()
    {
        clipObj.GetComponent<GeneralPlayVideoClip>().ForceUnPauseVideo();
        ExitScreen.SetActive(false);
        openScreenBinding.enabled = true;
        closeScreenBinding.enabled = false;
    }
}

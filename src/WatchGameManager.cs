/*
 * Plays a game's clips back to back without a menu, then loads a level. Start loads scene data
 * from xmlpath, builds the file-name list and spawns the first clip. Each SpawnNextVideo call
 * destroys the previous clip, plays the entry at CurrentIndex, advances it, and calls
 * SceneToLoadWhenCompleted once the list runs out. The static OnlyPlayMainClips flag chooses
 * between a fixed per-game list of scene keys, resolved through the scene data, and the full file
 * list, which skips a few names. Every clip fires OnVideoFinishedPlaying when it finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class WatchGameManager : MonoBehaviour
{

    public enum WatchGameManagerMode
    {
        JustMainClips,
        AllClips,
        MainClipsAndDeaths,
    }


    /// <summary>
    /// Static, so a value set before this scene loads carries into it. True plays only the per-game
    /// scene-key list; false plays every name from GetVideoClipsFrom.
    /// </summary>
    static public bool OnlyPlayMainClips = false;

    /// <summary>
    /// This class never assigns it; it only attaches it to each spawned clip, and whatever it holds
    /// runs each time a clip finishes.
    /// </summary>
    public EventDelegate OnVideoFinishedPlaying;
    /// <summary>
    /// Holds one empty string until Start replaces it with GetVideoClipsFrom's result. Being
    /// static, it keeps the last list after this object is gone.
    /// </summary>
    static public string[] CurrentVideoPaths = new string[] {""};

    /// <summary>
    /// Filled in Start from xmlpath; only the main-clips path reads it, to turn scene keys into
    /// file paths.
    /// </summary>
    public List<VideoImporter.SceneData> CurrentSceneData = new List<VideoImporter.SceneData>();
    /// <summary>
    /// Passed to VideoImporter.GetSceneDataFromPath in Start; as a public field it can differ per
    /// instance.
    /// </summary>
    public string xmlpath = "xml/DragonsLair";

    /// <summary>
    /// Scene keys for the DRAGONS_LAIR main-clips run, played in this array order rather than by
    /// number. Each is passed as-is to VideoImporter.GetMP4PathFromScene to find the clip's path.
    /// The 30 entries give 30 clips before the level loads.
    /// </summary>
    public static string[] DragonsLair_WhatGameList = new string[]
    {
        "S05 - Ropes",
        "S13 - Closing Walls",
        "S15 - Flying Barding",
        "S22 - Drink Me",
        "S17 - Crypt Creeps",
        "S25Arcade - Underground River",
        "S11 - Spinning Batons",
        "S20 - Platform 3 levels",
        "S02 - Falling Ceiling",
        "S21 - Lizard King",
        "S28 - Boulder Trench/ Rolling Balls",
        "S29 - Caves and Geyser",
        "S27 - Black Knight on a Horse",
        "S10 - Smithee",
        "S12 - Hurricane Room",
        "S16 - Lightning Room/Black Knight",
        "S03 - Tentacle Room",
        "S04 - Snake Scene",
        "S07 - Cauldron Scene",
        "S09 - Flattening Stair",
        "S08 - Giddy Goons",
        "S14 - Fire Room",
        "S06 - Yellow Brick Road",
        "S18 - Catwalk/Bats Scene",
        "S19 - Giant Bat",
        "S24 - Throne Room",
        "S23 - Tilting Room",
        "S26 - Mudmen",
        "S20 - Falling Platform 9 levels",
        "S30 - Dragon's Lair"
        
    };

    /// <summary>
    /// File names for the all-clips run; GetVideoClipsFrom returns this array for every game when
    /// streaming from the assets folder. Names whose lower-case form is on the skip list are passed
    /// over. For DRAGONS_LAIR the run ends at the first name starting with "S31", so S01Home.mp4
    /// through S30R.mp4 are what play.
    /// </summary>
    public static string[] AllDragonLairVideos = new string[]
        {
        "S01Home.mp4",
        "S02.mp4",
        "S02B.mp4",
        "S02D1.mp4",
        "S02D2.mp4",
        "S02D3.mp4",
        "S02R.mp4",
        "S03.mp4",
        "S03B.mp4",
        "S03D1.mp4",
        "S03D2.mp4",
        "S03D3.mp4",
        "S03D4.mp4",
        "S03R.mp4",
        "S04.mp4",
        "S04B.mp4",
        "S04D1.mp4",
        "S04R.mp4",
        "S05.mp4",
        "S05Alt.mp4",
        "S05B.mp4",
        "S05D1.mp4",
        "S05D2.mp4",
        "S05R.mp4",
        "S06.mp4",
        "S06B.mp4",
        "S06D1.mp4",
        "S06D2.mp4",
        "S06D3.mp4",
        "S06D4.mp4",
        "S06D5.mp4",
        "S06D6.mp4",
        "S06D7.mp4",
        "S06R.mp4",
        "S07.mp4",
        "S07B.mp4",
        "S07D1.mp4",
        "S07D2.mp4",
        "S07D3.mp4",
        "S07R.mp4",
        "S08.mp4",
        "S08Alt.mp4",
        "S08B.mp4",
        "S08D1.mp4",
        "S08D2.mp4",
        "S08D3.mp4",
        "S08R.mp4",
        "S09.mp4",
        "S09B.mp4",
        "S09D1.mp4",
        "S09D2.mp4",
        "S09D3.mp4",
        "S09R.mp4",
        "S10.mp4",
        "S10B.mp4",
        "S10D1.mp4",
        "S10D2.mp4",
        "S10D3.mp4",
        "S10D4.mp4",
        "S10D5.mp4",
        "S10D6.mp4",
        "S10R.mp4",
        "S11.mp4",
        "S11Alt.mp4",
        "S11B.mp4",
        "S11D1.mp4",
        "S11D2.mp4",
        "S11D3.mp4",
        "S11R.mp4",
        "S12.mp4",
        "S12B.mp4",
        "S12D1.mp4",
        "S12R.mp4",
        "S13.mp4",
        "S13B.mp4",
        "S13D1.mp4",
        "S13D2.mp4",
        "S13R.mp4",
        "S14.mp4",
        "S14B.mp4",
        "S14D1.mp4",
        "S14R.mp4",
        "S15.mp4",
        "S15B.mp4",
        "S15D1.mp4",
        "S15D2.mp4",
        "S15D3.mp4",
        "S15R.mp4",
        "S16.mp4",
        "S16B.mp4",
        "S16D1.mp4",
        "S16D2.mp4",
        "S16R.mp4",
        "S17.mp4",
        "S17B.mp4",
        "S17D1.mp4",
        "S17D2.mp4",
        "S17D3.mp4",
        "S17D4.mp4",
        "S17R.mp4",
        "S18.mp4",
        "S18B.mp4",
        "S18D1.mp4",
        "S18D2.mp4",
        "S18R.mp4",
        "S19.mp4",
        "S19B.mp4",
        "S19D1.mp4",
        "S19D2.mp4",
        "S19D3.mp4",
        "S19R.mp4",
        "S20.mp4",
        "S20B.mp4",
        "S20D1.mp4",
        "S20D2.mp4",
        "S20D3.mp4",
        "S20R.mp4",
        "S21.mp4",
        "S21B.mp4",
        "S21D1.mp4",
        "S21D2.mp4",
        "S21R.mp4",
        "S22.mp4",
        "S22B.mp4",
        "S22D1.mp4",
        "S22D2.mp4",
        "S22R.mp4",
        "S23.mp4",
        "S23B.mp4",
        "S23D1.mp4",
        "S23D2.mp4",
        "S23D3.mp4",
        "S23R.mp4",
        "S24.mp4",
        "S24B.mp4",
        "S24D1.mp4",
        "S24D2.mp4",
        "S24D3.mp4",
        "S24R.mp4",
        "S25.mp4",
        "S25Alt.mp4",
        "S25B.mp4",
        "S25D1.mp4",
        "S25D2.mp4",
        "S25D3.mp4",
        "S25D4.mp4",
        "S25D5.mp4",
        "S25D6.mp4",
        "S25D7.mp4",
        "S25R.mp4",
        "S26.mp4",
        "S26B.mp4",
        "S26D1.mp4",
        "S26D2.mp4",
        "S26D3.mp4",
        "S26D4.mp4",
        "S26D5.mp4",
        "S26D6.mp4",
        "S26R.mp4",
        "S27.mp4",
        "S27B.mp4",
        "S27D1.mp4",
        "S27D2.mp4",
        "S27R.mp4",
        "S28.mp4",
        "S28B.mp4",
        "S28D1.mp4",
        "S28D2.mp4",
        "S28R.mp4",
        "S29.mp4",
        "S29Alt.mp4",
        "S29Alt2.mp4",
        "S29B.mp4",
        "S29D1.mp4",
        "S29D2.mp4",
        "S29D3.mp4",
        "S29R.mp4",
        "S30.mp4",
        "S30B.mp4",
        "S30D1.mp4",
        "S30D2.mp4",
        "S30D3.mp4",
        "S30D4.mp4",
        "S30D5.mp4",
        "S30D6.mp4",
        "S30R.mp4",
        "S31.mp4",
        "S31Alt.mp4",
        "S31B.mp4",
        "S31D1.mp4",
        "S31D2.mp4",
        "S31R.mp4",
        "S32.mp4",
        "S32B.mp4",
        "S32D1.mp4",
        "S32D2.mp4",
        "S32D3.mp4",
        "S32D4.mp4",
        "S32D5.mp4",
        "S32D6.mp4",
        "S32D7.mp4",
        "S32R.mp4",
        "S33.mp4",
        "S33B.mp4",
        "S33D1.mp4",
        "S33D2.mp4",
        "S33D3.mp4",
        "S33D4.mp4",
        "S33D5.mp4",
        "S33D6.mp4",
        "S33R.mp4",
        "S34.mp4",
        "S34B.mp4",
        "S34D1.mp4",
        "S34D2.mp4",
        "S34D3.mp4",
        "S34R.mp4",
        "S35.mp4",
        "S35B.mp4",
        "S35D1.mp4",
        "S35D2.mp4",
        "S35D3.mp4",
        "S35D4.mp4",
        "S35R.mp4",
        "S36.mp4",
        "S36Alt.mp4",
        "S36B.mp4",
        "S36D1.mp4",
        "S36D2.mp4",
        "S36D3.mp4",
        "S36R.mp4",
        "S37.mp4",
        "S37B.mp4",
        "S37D1.mp4",
        "S37D2.mp4",
        "S37R.mp4",
        "S38.mp4",
        "S38B.mp4",
        "S38D1.mp4",
        "S38D2.mp4",
        "S38D3.mp4",
        "S38R.mp4",
        "Tutorial.mp4",
        "Tutorial_D1.mp4"
    };

    /// <summary>
    /// Scene keys for the DRAGONS_LAIR_2 main-clips run; eight entries give eight clips.
    /// </summary>
    public static string[] DragonsLair2_WhatGameList = new string[]
    {
        "1",
        "2",
        "3",
        "4",
        "5",
        "6",
        "7",
        "8"
    };

    public static string[] AllDragonLair2Videos = new string[]
        {
        "S01Home.mp4",
        "S02.mp4",
        "S02B.mp4",
        "S02D1.mp4",
        "S02D2.mp4",
        "S02D3.mp4",
        "S02R.mp4",
        "S03.mp4",
        "S03B.mp4",
        "S03D1.mp4",
        "S03D2.mp4",
        "S03D3.mp4",
        "S03D4.mp4",
        "S03R.mp4",
        "S04.mp4",
        "S04B.mp4",
        "S04D1.mp4",
        "S04R.mp4",
        "S05.mp4",
        "S05Alt.mp4",
        "S05B.mp4",
        "S05D1.mp4",
        "S05D2.mp4",
        "S05R.mp4",
        "S06.mp4",
        "S06B.mp4",
        "S06D1.mp4",
        "S06D2.mp4",
        "S06D3.mp4",
        "S06D4.mp4",
        "S06D5.mp4",
        "S06D6.mp4",
        "S06D7.mp4",
        "S06R.mp4",
        "S07.mp4",
        "S07B.mp4",
        "S07D1.mp4",
        "S07D2.mp4",
        "S07D3.mp4",
        "S07R.mp4",
        "S08.mp4",
        "S08Alt.mp4",
        "S08B.mp4",
        "S08D1.mp4",
        "S08D2.mp4",
        "S08D3.mp4",
        "S08R.mp4",
        "S09.mp4",
        "S09B.mp4",
        "S09D1.mp4",
        "S09D2.mp4",
        "S09D3.mp4",
        "S09R.mp4",
        "S10.mp4",
        "S10B.mp4",
        "S10D1.mp4",
        "S10D2.mp4",
        "S10D3.mp4",
        "S10D4.mp4",
        "S10D5.mp4",
        "S10D6.mp4",
        "S10R.mp4",
        "S11.mp4",
        "S11Alt.mp4",
        "S11B.mp4",
        "S11D1.mp4",
        "S11D2.mp4",
        "S11D3.mp4",
        "S11R.mp4",
        "S12.mp4",
        "S12B.mp4",
        "S12D1.mp4",
        "S12R.mp4",
        "S13.mp4",
        "S13B.mp4",
        "S13D1.mp4",
        "S13D2.mp4",
        "S13R.mp4",
        "S14.mp4",
        "S14B.mp4",
        "S14D1.mp4",
        "S14R.mp4",
        "S15.mp4",
        "S15B.mp4",
        "S15D1.mp4",
        "S15D2.mp4",
        "S15D3.mp4",
        "S15R.mp4",
        "S16.mp4",
        "S16B.mp4",
        "S16D1.mp4",
        "S16D2.mp4",
        "S16R.mp4",
        "S17.mp4",
        "S17B.mp4",
        "S17D1.mp4",
        "S17D2.mp4",
        "S17D3.mp4",
        "S17D4.mp4",
        "S17R.mp4",
        "S18.mp4",
        "S18B.mp4",
        "S18D1.mp4",
        "S18D2.mp4",
        "S18R.mp4",
        "S19.mp4",
        "S19B.mp4",
        "S19D1.mp4",
        "S19D2.mp4",
        "S19D3.mp4",
        "S19R.mp4",
        "S20.mp4",
        "S20B.mp4",
        "S20D1.mp4",
        "S20D2.mp4",
        "S20D3.mp4",
        "S20R.mp4",
        "S21.mp4",
        "S21B.mp4",
        "S21D1.mp4",
        "S21D2.mp4",
        "S21R.mp4",
        "S22.mp4",
        "S22B.mp4",
        "S22D1.mp4",
        "S22D2.mp4",
        "S22R.mp4",
        "S23.mp4",
        "S23B.mp4",
        "S23D1.mp4",
        "S23D2.mp4",
        "S23D3.mp4",
        "S23R.mp4",
        "S24.mp4",
        "S24B.mp4",
        "S24D1.mp4",
        "S24D2.mp4",
        "S24D3.mp4",
        "S24R.mp4",
        "S25.mp4",
        "S25Alt.mp4",
        "S25B.mp4",
        "S25D1.mp4",
        "S25D2.mp4",
        "S25D3.mp4",
        "S25D4.mp4",
        "S25D5.mp4",
        "S25D6.mp4",
        "S25D7.mp4",
        "S25R.mp4",
        "S26.mp4",
        "S26B.mp4",
        "S26D1.mp4",
        "S26D2.mp4",
        "S26D3.mp4",
        "S26D4.mp4",
        "S26D5.mp4",
        "S26D6.mp4",
        "S26R.mp4",
        "S27.mp4",
        "S27B.mp4",
        "S27D1.mp4",
        "S27D2.mp4",
        "S27R.mp4",
        "S28.mp4",
        "S28B.mp4",
        "S28D1.mp4",
        "S28D2.mp4",
        "S28R.mp4",
        "S29.mp4",
        "S29Alt.mp4",
        "S29Alt2.mp4",
        "S29B.mp4",
        "S29D1.mp4",
        "S29D2.mp4",
        "S29D3.mp4",
        "S29R.mp4",
        "S30.mp4",
        "S30B.mp4",
        "S30D1.mp4",
        "S30D2.mp4",
        "S30D3.mp4",
        "S30D4.mp4",
        "S30D5.mp4",
        "S30D6.mp4",
        "S30R.mp4",
        "S31.mp4",
        "S31Alt.mp4",
        "S31B.mp4",
        "S31D1.mp4",
        "S31D2.mp4",
        "S31R.mp4",
        "S32.mp4",
        "S32B.mp4",
        "S32D1.mp4",
        "S32D2.mp4",
        "S32D3.mp4",
        "S32D4.mp4",
        "S32D5.mp4",
        "S32D6.mp4",
        "S32D7.mp4",
        "S32R.mp4",
        "S33.mp4",
        "S33B.mp4",
        "S33D1.mp4",
        "S33D2.mp4",
        "S33D3.mp4",
        "S33D4.mp4",
        "S33D5.mp4",
        "S33D6.mp4",
        "S33R.mp4",
        "S34.mp4",
        "S34B.mp4",
        "S34D1.mp4",
        "S34D2.mp4",
        "S34D3.mp4",
        "S34R.mp4",
        "S35.mp4",
        "S35B.mp4",
        "S35D1.mp4",
        "S35D2.mp4",
        "S35D3.mp4",
        "S35D4.mp4",
        "S35R.mp4",
        "S36.mp4",
        "S36Alt.mp4",
        "S36B.mp4",
        "S36D1.mp4",
        "S36D2.mp4",
        "S36D3.mp4",
        "S36R.mp4",
        "S37.mp4",
        "S37B.mp4",
        "S37D1.mp4",
        "S37D2.mp4",
        "S37R.mp4",
        "S38.mp4",
        "S38B.mp4",
        "S38D1.mp4",
        "S38D2.mp4",
        "S38D3.mp4",
        "S38R.mp4",
        "Tutorial.mp4",
        "Tutorial_D1.mp4"
    };
    /// <summary>
    /// The one clip alive at a time; SpawnNextVideo destroys it before creating the next.
    /// </summary>
    GameObject clipObj;
    /// <summary>
    /// Index of the next entry to use. It is incremented after each spawn or skip, so while a clip
    /// plays it points one past that clip.
    /// </summary>
    public int CurrentIndex;

    /// <summary>
    /// Parent for spawned clips; local position and scale are set after parenting, so they apply in
    /// this space.
    /// </summary>
    public Transform clipParent;

    /// <summary>
    /// StartLoadLevel is called once the list is used up, or, in the all-clips DRAGONS_LAIR run, at
    /// the first "S31" name.
    /// </summary>
    public TriggerLevelLoad SceneToLoadWhenCompleted;

    void Start()
    {
        // Keeps the screen awake for the whole run; nothing in this class sets it back.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Every run begins from the first entry, whatever CurrentIndex held before.
        CurrentIndex = 0;

        // Loaded before the first spawn because the main-clips path needs it to resolve scene
        // keys.
        CurrentSceneData = VideoImporter.GetSceneDataFromPath(xmlpath, true);

        CurrentVideoPaths = GetVideoClipsFrom();

        SpawnNextVideo();
    }

    /// <summary>
    /// Called once from Start and then once per finished clip; each call shows at most one clip or
    /// loads the level.
    /// </summary>
    public void SpawnNextVideo()
    {
        // Removes the clip just played; on the first call there is none.
        if (clipObj != null)
            Destroy(clipObj);

        // Main-clips path: the length of the per-game key list sets how many clips play.
        if (OnlyPlayMainClips)
        {
            int count = 0;

            if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
            {
                count = DragonsLair_WhatGameList.Length;
            }
            else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
            {
                count = DragonsLair2_WhatGameList.Length;
            }
            else
            {
                // Games other than DRAGONS_LAIR and DRAGONS_LAIR_2, SPACE_ACE included, get a
                // logged error and a count of 0. The check below then fails and the level loads at
                // once.
                GUI_Debugger.PrintError("!!!!!!!!!!! NOT SETUP TO WATCH GAME FOR: " + Define.CurrentGame.ToString());
            }

            if (CurrentIndex < count)
            {
                string CurrentClipPath = string.Empty;

                if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
                {
                    // Resolves the key through the scene data loaded in Start; index 0 looks up
                    // "S05 - Ropes".
                    CurrentClipPath = VideoImporter.GetMP4PathFromScene(CurrentSceneData, DragonsLair_WhatGameList[CurrentIndex]);
                }
                else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
                {
                    CurrentClipPath = VideoImporter.GetMP4PathFromScene(CurrentSceneData, DragonsLair2_WhatGameList[CurrentIndex]);
                }
                else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
                {
                    CurrentClipPath = VideoImporter.GetMP4PathFromScene(CurrentSceneData, DragonsLair_WhatGameList[CurrentIndex]);
                }

                GUI_Debugger.PrintScreen("clip: " + CurrentClipPath, false);

                // The clip is loaded from Resources, placed under clipParent and named after its
                // path.
                clipObj = Instantiate(Resources.Load("Prefabs/VideoClipPrefab")) as GameObject;
                clipObj.transform.parent = clipParent;
                clipObj.transform.localPosition = Define.DragonsLairDefaultPos;
                clipObj.transform.localScale = Define.DragonsLairDefaultScale;
                clipObj.name = CurrentClipPath;
                clipObj.GetComponent<GeneralPlayVideoClip>().MP4_Path = CurrentClipPath;
                clipObj.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
                clipObj.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
                clipObj.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
                clipObj.GetComponent<GeneralPlayVideoClip>().DoFadeOut = true;
                clipObj.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;

                // Every clip carries the same delegate, so each finish triggers the same
                // follow-up.
                clipObj.GetComponent<GeneralPlayVideoClip>().onFinishedPlayingVideoClip.Add(OnVideoFinishedPlaying);

                // Advanced after spawning, so the next call uses the following key.
                CurrentIndex++;
            }
            else
            {
                // Reached once CurrentIndex equals count; after the eighth DRAGONS_LAIR_2 clip,
                // CurrentIndex is 8 and the level loads.
                SceneToLoadWhenCompleted.StartLoadLevel();
            }
        }//end JustMainClips
        else
        { 
            // All-clips path: walks CurrentVideoPaths as bare file names.
            if (CurrentIndex < CurrentVideoPaths.Length)
            {
                // Names are compared in lower case, so "Intro.mp4" and "INTRO.MP4" are both
                // skipped, while "S01Home.mp4" becomes "s01home.mp4", is not on the list, and
                // plays.
                List<string> SkipMP4s = new List<string>();
                
                SkipMP4s.Add("backgroundloop.mp4");
                SkipMP4s.Add("gameover.mp4");
                SkipMP4s.Add("intro.mp4");
                SkipMP4s.Add("s01.mp4");
                
                if (SkipMP4s.Contains(CurrentVideoPaths[CurrentIndex].ToLower()))
                {
                    // Skips by advancing and calling itself; each skipped name adds a stack frame,
                    // and the innermost call does the spawning or the level load.
                    CurrentIndex++;
                    SpawnNextVideo();
                }
                else
                { 
                    // Checked against the bare file name, case-sensitively, before any folder
                    // prefix is added. The entry is not consumed, so CurrentIndex stays on it.
                    if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR && CurrentVideoPaths[CurrentIndex].StartsWith("S31" ))
                    {
                        SceneToLoadWhenCompleted.StartLoadLevel();
                        return;
                    }
                    
                    string CurrentClipPath = string.Empty;
                    
                    if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
                    {
                        // The prefix names the game's folder; for other games the path stays
                        // empty.
                        CurrentClipPath = "DragonsLair/" + CurrentVideoPaths[CurrentIndex];
                    }
                    else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
                    {
                        CurrentClipPath = "DragonsLair2/" + CurrentVideoPaths[CurrentIndex];
                    }
                    else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
                    {
                        CurrentClipPath = "SpaceAce/" + CurrentVideoPaths[CurrentIndex];
                    }
                    
                    GUI_Debugger.PrintScreen("clip: " + CurrentClipPath, false);
                    
                    clipObj = Instantiate(Resources.Load("Prefabs/VideoClipPrefab")) as GameObject;
                    clipObj.transform.parent = clipParent;
                    clipObj.transform.localPosition = Define.DragonsLairDefaultPos;
                    clipObj.transform.localScale = Define.DragonsLairDefaultScale;
                    clipObj.name = CurrentClipPath;
                    clipObj.GetComponent<GeneralPlayVideoClip>().MP4_Path = CurrentClipPath;
                    clipObj.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
                    clipObj.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
                    clipObj.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
                    clipObj.GetComponent<GeneralPlayVideoClip>().DoFadeOut = true;
                    clipObj.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;
                    
                    clipObj.GetComponent<GeneralPlayVideoClip>().onFinishedPlayingVideoClip.Add(OnVideoFinishedPlaying);
                    
                    CurrentIndex++;
                }
            }
            else
            {
                // Reached when every name has been played or skipped.
                SceneToLoadWhenCompleted.StartLoadLevel();
            }
        }
    }

    /// <summary>
    /// Returns bare file names: either a fixed array or the files found on disk.
    /// </summary>
    static public string[] GetVideoClipsFrom()
    {
        string[] result = new string[] { string.Empty };

        if (Define.DoingFromStreamedAssetsFolder)
        {
            // The static array itself is returned, not a copy, and for every game.
            result = AllDragonLairVideos;
        }
        else
        { 
            // Only DRAGONS_LAIR adds a subfolder; other games list Define.androidDataPath itself.
            string AdditionalFolderPath = string.Empty;
            
            if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
            {
                AdditionalFolderPath = "/DragonsLair/";
            }
            
            // Lists every file in the top folder only, in whatever order the file system gives. A
            // missing folder throws DirectoryNotFoundException, which nothing here catches.
            result = Directory.GetFiles(Define.androidDataPath + AdditionalFolderPath, "*", SearchOption.TopDirectoryOnly);
            
            for (int c = 0; c < result.Length; c++)
            {
                // Strips the folder so names can be matched against the skip list and the "S31"
                // check, then re-prefixed in SpawnNextVideo; a path ending in /DragonsLair/S02.mp4
                // becomes S02.mp4.
                result[c] = Path.GetFileName(result[c]);
            }
        }
        return result;
    }
}

/*
 * Animates the menu background from a static state. In StartingUp the side thorns slide in; in
 * TitleScreen and MainMenu one shared, eased parameter moves both thorns and MainBg between two
 * poses. Each frame, Update also moves the wall of thorns toward or away from view, following a
 * static flag set by ShowWallOfThorns and HideWallOfThorns. Awake starts directly in MainMenu when
 * HighScoreManager asked to show the table on scene load, which skips the slide-in. All motion is
 * eased through ThronsCurve and takes Duration seconds to go from 0 to 1.
 */
using UnityEngine;

public class MainMenuBackgroundManager : MonoBehaviour {

    public enum BackgroundState
    {
        StartingUp,
        TitleScreen,
        MainMenu
    }

    public enum ThornState
    {
        ShowLeft,
        ShowRight,
        ShowWall,
        HideLeft,
        HideRight,
        HideWall
    }

    /// <summary>
    /// Static, so the Goto methods and Awake share one state.
    /// </summary>
    public static BackgroundState currentState;

    public GameObject MainBg;
    public GameObject LeftThorns;
    public GameObject RightThorns;
    public GameObject WallofThorns;
    public AnimationCurve ThronsCurve;


    public static float Duration = 2.0f;
    /// <summary>
    /// These flags are set only through the static Show and Hide methods, so any caller can drive
    /// the thorns without a reference to the instance.
    /// </summary>
    public static bool showingLeftThorns;
    public static bool showingRightThorns;
    public static bool showingWallOfThorns;

    public static MainMenuBackgroundManager instance;   //Singleton

    /// <summary>
    /// Shared by all three states. StartingUp counts it up to 1 and then resets it to 0;
    /// TitleScreen counts it down and MainMenu counts it up. Switching between those two therefore
    /// reverses the motion from its current point.
    /// </summary>
    private float animation_t;
    public float left_delay = 0.25f;
    public float right_delay = 0.5f;

    /// <summary>
    /// Counts elapsed seconds until left_delay is reached. It is never reset here, so the delay
    /// applies only once per instance.
    /// </summary>
    float left_t_delay;
    float left_t;

    float right_t_delay;
    float right_t;

    float wall_t;

    public void Awake()
    {
        instance = this;
        // Entering with the table request goes straight to the menu pose instead of replaying the
        // intro slide.
        currentState = (HighScoreManager.ShowHighScoreUIOnSceneLoad) ? BackgroundState.MainMenu : BackgroundState.StartingUp;
    }

    public void Update()
    {
        UpdateThorns();
        UpdateWallThornsPos();
    }

    public void UpdateThorns(){

        // StartingUp moves the left thorns from -2000 to -960 and the right thorns from 2000 to
        // 1210. The title and menu poses then move left between -960 and -1210 and right between
        // 1210 and 960.
        Vector3 LeftStart      = new Vector3(-2000, 0, 0);
        Vector3 LeftFinish     = new Vector3(-960, 0, 0);
        Vector3 RightStart     = new Vector3(2000, 0, 0);
        Vector3 RightFinish    = new Vector3(1210, 0, 0);

        Vector3 tLeftStart = LeftFinish;
        Vector3 tLeftFinish = new Vector3(-1210f, 0, 0);

        Vector3 tRightStart = RightFinish;
        Vector3 tRightFinish = new Vector3(960, 0, 0);

        if (currentState == BackgroundState.StartingUp)
        {
            // With Duration at 2, one second gives animation_t = 0.5, which is then passed through
            // ThronsCurve.
            animation_t += Time.deltaTime / Duration;
            animation_t = Mathf.Min(1, animation_t);

            Vector3 pos = Vector3.Lerp(LeftStart, LeftFinish, ThronsCurve.Evaluate(animation_t));
            Vector3 pos2 = Vector3.Lerp(RightStart, RightFinish, ThronsCurve.Evaluate(animation_t));
            // Positions are written only when they differ from the current value.
            if (LeftThorns.transform.localPosition != pos)
            {
                LeftThorns.transform.localPosition = pos;
            }

            if (RightThorns.transform.localPosition != pos2)
            {
                RightThorns.transform.localPosition = pos2;
            }

            // Resetting to 0 starts the title pose from tLeftStart and tRightStart, the points
            // where the slide-in ended.
            if (animation_t >= 1)
            {
                currentState = BackgroundState.TitleScreen;
                animation_t = 0;
            }
        }
        else if (currentState == BackgroundState.TitleScreen)
        {
            // Counts down to 0 and holds there, so coming back from MainMenu eases the pieces back
            // to the title pose.
            animation_t -= Time.deltaTime / Duration;
            animation_t = Mathf.Max(0, animation_t);

            Vector3 tpos = Vector3.Lerp(tLeftStart, tLeftFinish, ThronsCurve.Evaluate(animation_t));
            Vector3 tpos2 = Vector3.Lerp(tRightStart, tRightFinish, ThronsCurve.Evaluate(animation_t));
            // MainBg shifts between x = -30 and x = 30 in step with the thorns.
            Vector3 tposBG = Vector3.Lerp(new Vector3(-30f,0,0), new Vector3(30f, 0,0), ThronsCurve.Evaluate(animation_t) );

            if (LeftThorns.transform.localPosition != tpos)
            {
                LeftThorns.transform.localPosition = tpos;
            }

            if (RightThorns.transform.localPosition != tpos2)
            {
                RightThorns.transform.localPosition = tpos2;
            }
            if (MainBg.transform.localPosition != tposBG)
            {
                MainBg.transform.localPosition = tposBG;
            }
        }
        else if (currentState == BackgroundState.MainMenu)
        {
            // Counts up to 1; from 0 with Duration at 2, the full menu pose is reached after 2
            // seconds.
            animation_t += Time.deltaTime / Duration;
            animation_t = Mathf.Min(1, animation_t);

            Vector3 tpos = Vector3.Lerp(tLeftStart, tLeftFinish, ThronsCurve.Evaluate(animation_t));
            Vector3 tpos2 = Vector3.Lerp(tRightStart, tRightFinish, ThronsCurve.Evaluate(animation_t));
            Vector3 tposBG = Vector3.Lerp(new Vector3(-30f, 0, 0), new Vector3(30f, 0, 0), ThronsCurve.Evaluate(animation_t));

            if (LeftThorns.transform.localPosition != tpos)
            {
                LeftThorns.transform.localPosition = tpos;
            }

            if (RightThorns.transform.localPosition != tpos2)
            {
                RightThorns.transform.localPosition = tpos2;
            }
            if (MainBg.transform.localPosition != tposBG)
            {
                MainBg.transform.localPosition = tposBG;
            }
        }
    }

    public void GotoStartingUp()
    {
        currentState = BackgroundState.StartingUp;
    }

    public void GotoTitleScreen()
    {
        currentState = BackgroundState.TitleScreen;
    }

    public void GotoMainMenu()
    {
        currentState = BackgroundState.MainMenu;
    }

    public static void ShowLeftWall()
    {
        showingLeftThorns = true;
    }

    public static void HideLeftWall()
    {
        showingLeftThorns = false;
    }

    /// <summary>
    /// Once left_delay has passed, moves the left thorns between x = -2000 and x = -960, advancing
    /// while showingLeftThorns is set and retreating otherwise, clamped to 0..1.
    /// </summary>
    public void UpdateLeftThornsPos()
    {
        if (left_t_delay < left_delay)
        {
            left_t_delay += Time.deltaTime;
        }
        else
        {
            if (showingLeftThorns)
            {
                left_t += Time.deltaTime / Duration;
                left_t = Mathf.Min(1, left_t);
            }
            else
            {
                left_t -= Time.deltaTime / Duration;
                left_t = Mathf.Max(0, left_t);
            }

            Vector3 pos = Vector3.Lerp(new Vector3(-2000, 0, 0), new Vector3(-960, 0, 0), ThronsCurve.Evaluate(left_t));

            if (LeftThorns.transform.localPosition != pos)
            {
                LeftThorns.transform.localPosition = pos;
            }
        }
    }



    public static void ShowRightWall()
    {
        showingRightThorns = true;
    }

    public static void HideRightWall()
    {
        showingRightThorns = false;
    }

    /// <summary>
    /// Works like UpdateLeftThornsPos, with right_delay and a path from x = 2000 to x = 960, which
    /// differs from RightFinish (1210).
    /// </summary>
    public void UpdateRightThornsPos()
    {
        if (right_t_delay < right_delay)
        {
            right_t_delay += Time.deltaTime;
        }
        else
        {
            if (showingRightThorns)
            {
                right_t += Time.deltaTime / Duration;
                right_t = Mathf.Min(1, right_t);
            }
            else
            {
                right_t -= Time.deltaTime / Duration;
                right_t = Mathf.Max(0, right_t);
            }

            Vector3 pos = Vector3.Lerp(new Vector3(2000, 0, 0), new Vector3(960, 0, 0), ThronsCurve.Evaluate(right_t));

            if (RightThorns.transform.localPosition != pos)
            {
                RightThorns.transform.localPosition = pos;
            }
        }
    }

    public static void ShowWallOfThorns()
    {
        showingWallOfThorns = true;
    }

    public static void HideWallOfThorns()
    {
        showingWallOfThorns = false;
    }

    /// <summary>
    /// Has no start delay. wall_t moves toward 1 while showingWallOfThorns is set and toward 0
    /// otherwise, taking the wall from x = 2000 to x = 960.
    /// </summary>
    public void UpdateWallThornsPos()
    {
        if (showingWallOfThorns)
        {
            wall_t += Time.deltaTime / Duration;
            wall_t = Mathf.Min(1, wall_t);
        }
        else
        {
            wall_t -= Time.deltaTime / Duration;
            wall_t = Mathf.Max(0, wall_t);
        }



        Vector3 pos = Vector3.Lerp(new Vector3(2000, 0, 0), new Vector3(960, 0, 0), ThronsCurve.Evaluate(wall_t));

        if (WallofThorns.transform.localPosition != pos)
        {
            WallofThorns.transform.localPosition = pos;
        }
    }
}

/*
 * Tracks a background position of 0, 1 or 2 and moves every panel in BackgroundObjects together:
 * left steps go 0 to 1 to 2, and right steps go 2 to 1 to 0. OnEnable makes one wall call chosen
 * by the inspector-set state. A left step is held back behind ContinueShield until ConfirmMove
 * sets the flag that lets it through, and nothing here clears that flag.
 */
using UnityEngine;

public class MainMenuBackgroundController : MonoBehaviour
{
    public MainMenuBackgroundManager.ThornState state = MainMenuBackgroundManager.ThornState.ShowLeft;
    public bool DoOnStart = false;
    public GenericShiftBackground[] BackgroundObjects;
    public GameObject TitleScreen;
    public GenericShowHideObject StartButton;
    public GameObject ContinueShield;

    /// <summary>
    /// Starts at 0, and each shift method ignores positions outside its cases, so moving left from
    /// 2 or right from 0 does nothing.
    /// </summary>
    int backgroundPosition;
    bool confirmMove = false;

    public void Start()
    {
    }

    public void OnEnable()
    {
        // Only the first matching state runs, so each enable makes at most one wall call, and any
        // other state value makes none.
        if (state == MainMenuBackgroundManager.ThornState.ShowLeft)
            MainMenuBackgroundManager.ShowLeftWall();
        else if (state == MainMenuBackgroundManager.ThornState.HideLeft)
            MainMenuBackgroundManager.HideLeftWall();
        else if (state == MainMenuBackgroundManager.ThornState.ShowRight)
            MainMenuBackgroundManager.ShowRightWall();
        else if (state == MainMenuBackgroundManager.ThornState.HideRight)
            MainMenuBackgroundManager.HideRightWall();
        else if (state == MainMenuBackgroundManager.ThornState.ShowWall)
            MainMenuBackgroundManager.ShowWallOfThorns();
        else if (state == MainMenuBackgroundManager.ThornState.HideWall)
            MainMenuBackgroundManager.HideWallOfThorns();
    }

    public void ShiftBackgroundRight()
    {
        switch (backgroundPosition)
        {
            case 1:
                foreach (GenericShiftBackground shift in BackgroundObjects)
                    shift.ShiftBackgroundInitial();
                backgroundPosition = 0;
                break;
            case 2:
                foreach (GenericShiftBackground shift in BackgroundObjects)
                    shift.ShiftBackgroundMiddle();
                backgroundPosition = 1;
                break;

        }
    }

    public void ShiftBackgroundLeft()
    {
        // After ConfirmMove has set confirmMove, later left steps skip the shield for the rest of
        // this component's life.
        if (PlayerPrefs.HasKey("DL2_Pickups_PickedUp") && !confirmMove)
        {
            OpenContinueShield();
            return;
        }

        switch (backgroundPosition)
        {
            case 0:
                foreach (GenericShiftBackground shift in BackgroundObjects)
                {
                    // The object named OptionsUI is activated only on the step from 0, and nothing
                    // here deactivates it again.
                    if (shift.gameObject.name == "OptionsUI")
                    {
                        shift.gameObject.SetActive(true);
                    }
                    shift.ShiftBackgroundMiddle();
                }
                backgroundPosition = 1;
                break;
            case 1:
                foreach (GenericShiftBackground shift in BackgroundObjects)
                    shift.ShiftBackgroundEnd();
                backgroundPosition = 2;
                break;
        }
    }
    public void SetContinuing() => Define.Continuing = true;
    public void ResetContinuing() => Define.Continuing = false;
    public void OpenContinueShield() => ContinueShield.SetActive(true);
    /// <summary>
    /// Setting the flag before calling ShiftBackgroundLeft is what lets this call pass the
    /// saved-data check.
    /// </summary>
    public void ConfirmMove()
    {
        confirmMove = true;
        ShiftBackgroundLeft();
    }
}

/*
 * Builds the achievement list for the game that Define.CurrentGame selects, and stores earned
 * flags in PlayerPrefs through PlayerPrefsX. RefreshAchievements clears the grid and then spawns
 * one prefab row per entry of the current list. Each row gets its sprite, localized texts and key
 * navigation. An achievement is addressed only by its index in the current list, so an enum value
 * cast to int hits the right entry only while the enum order equals the array order.
 * CompletedAchievement sets a flag once, and HasCompletedAchievement turns that flag into the
 * suffix of each row's sprite name.
 */
using System;
using System.Collections;
using UnityEngine;

public class AchievementsMananger : MonoBehaviour
{
    public Transform GridPanel;
    private string AchievementItemPrefab = "Prefabs/AchievementPrefab";
    public GameObject backBtn;

    public void ResetGridPanel()
    {
        GridPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Waits frame by frame until the scroll view is active again, then resets its position;
    /// RefreshAchievements starts this after destroying old rows.
    /// </summary>
    public IEnumerator TriggerResetPanel()
    {
        while (!NGUITools.GetActive(GridPanel.GetComponent<UIScrollView>()))
        {
            yield return 0;
        }

        ResetGridPanel();
    }

    public enum DragonsLairAchievement
    {
        ACH01_SAVEME,
        ACH02_BUMBLINGKNIGHT,
        ACH03_1983MODE,
        ACH04_DATEWITHDAPHNE,
        ACH05_QUESTCOMPLETE,
        ACH06_FLAWLESS,
        ACH07_ONEMOREQUARTER,
        ACH08_LAIRKING,
        ACH09_GOINGDOWN,
        ACH10_GIDDYGONE,
        ACH11_CHOKEDOUT,
        ACH12_EATME
    }
    public enum DragonsLair2Achievement
    {
        ACH01_WARPEDVIEW,
        ACH02_NOVICEHUNTER,
        ACH03_DOUBLENEGATIVE,
        ACH04_CLASSICDIRK,
        ACH05_UNSEENMORDROC,
        ACH06_BUTTERFLIED,
        ACH07_BONUSENDING,
        ACH08_MASTERRESCUER
    }
    public enum SpaceAceAchievement
    {
        ACH01_REGAINYOURMANHOOD,
        ACH02_JUSTDEX,
        ACH03_GETTHEPOPCORN,
        ACH04_OHCAPTAINMYCAPTAIN,
        ACH05_CALLMEACE,
        ACH06_INFANTILIZED,
        ACH07_GOGOACE,
        ACH08_BORFHUNTER,
        ACH09_TOPGUN,
        ACH10_ROLLERBOOGIE,
        ACH11_DEFEATTHEMASHER,
        ACH12_SPACEBABY,
        ACH13_REQUESTINGPERMISSION
    }

    /// <summary>
    /// Same order as the enum above. Each string is both the localization key prefix and the sprite
    /// name prefix, e.g. "ACH01_SAVEME" gives the sprite "ACH01_SAVEME_1" once earned.
    /// </summary>
    public static string[] DragonsLairAchievementList = new string[]{
		"ACH01_SAVEME",
		"ACH02_BUMBLINGKNIGHT",
		"ACH03_1983MODE",
		"ACH04_DATEWITHDAPHNE",
		"ACH05_QUESTCOMPLETE",
		"ACH06_FLAWLESS",
		"ACH07_ONEMOREQUARTER",
		"ACH08_LAIRKING",
		"ACH09_GOINGDOWN",
		"ACH10_GIDDYGONE",
		"ACH11_CHOKEDOUT",
		"ACH12_EATME"
	};

    public static string[] DragonsLair2AchievementList = new string[]{
		"ACH01_WARPEDVIEW",
		"ACH02_NOVICEHUNTER",
		"ACH03_DOUBLENEGATIVE",
		"ACH04_CLASSICDIRK",
		"ACH05_UNSEENMORDROC",
		"ACH06_BUTTERFLIED",
		"ACH07_BONUSENDING",
		"ACH08_MASTERRESCUER"
	};

    public static string[] SpaceAceAchievementList = new string[]{
		"ACH01_REGAINYOURMANHOOD",
		"ACH02_JUSTDEX",
		"ACH03_GETTHEPOPCORN",
		"ACH04_OHCAPTAINMYCAPTAIN",
		"ACH05_CALLMEACE",
		"ACH06_INFANTILIZED",
		"ACH07_GOGOACE",
		"ACH08_BORFHUNTER",
		"ACH09_TOPGUN",
		"ACH10_ROLLERBOOGIE",
		"ACH11_DEFEATTHEMASHER",
		"ACH12_SPACEBABY",
		"ACH13_REQUESTINGPERMISSION"
	};

    /// <summary>
    /// Awards ACH04_DATEWITHDAPHNE, index 3, when this starts on one fixed calendar day and the
    /// current game is DRAGONS_LAIR.
    /// </summary>
    public void Start()
    {
        if (DateTime.Today.Month == 6)
        {
            if (DateTime.Today.Day == 19)
            {
                if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
                {
                    CompletedAchievement((int)DragonsLairAchievement.ACH04_DATEWITHDAPHNE);
                }
            }
        }
    }

    public void TriggerRefreshAchievements()
    {
        StartCoroutine(RefreshAchievements());
    }

    public IEnumerator RefreshAchievements()
    {
        if (GridPanel.childCount > 0)
        {
            NGUITools.DestroyChildren(GridPanel);
            StartCoroutine(TriggerResetPanel());
        }

        // Rows step down 125 units from y = 150: row 0 sits at 150, row 1 at 25 and row 2 at -100.
        Vector3 currentPos = new Vector3(0, 150, 0);
        string[] currentAchievementList = CurrentAchievementList();

        for (int i = 0; i < currentAchievementList.Length; i++)
        {
            GameObject achievementItem = Instantiate(Resources.Load(AchievementItemPrefab) as GameObject);
            achievementItem.transform.parent = GridPanel;
            achievementItem.transform.localScale = Vector3.one;
            achievementItem.transform.localPosition = currentPos;
            // The sprite name is the key plus "_1" or "_0", so the atlas is expected to hold both
            // variants of each achievement.
            achievementItem.GetComponent<AchievementItem>().SetAchivementVals(currentAchievementList[i] + "_" + HasCompletedAchievement(i), Localization.Get(currentAchievementList[i] + "_Title"), Localization.Get(currentAchievementList[i] + "_Description"));
            currentPos.y -= 125;
            // Every row navigates left to the back button. Only the first row is hovered, starts
            // selected and becomes the back button's right target.
            achievementItem.GetComponentInChildren<UIKeyNavigation>(true).onLeft = backBtn;
            if (i == 0)
            {
                UICamera.hoveredObject = achievementItem.GetComponentInChildren<UIKeyNavigation>(true).gameObject;
                achievementItem.GetComponentInChildren<UIKeyNavigation>(true).startsSelected = true;
                backBtn.GetComponent<UIKeyNavigation>().onRight = achievementItem.GetComponentInChildren<UIKeyNavigation>(true).gameObject;

            }
            // Spawns one row per frame, so a long list is instantiated over several frames.
            yield return 0;

        }
    }

    /// <summary>
    /// Any game other than DRAGONS_LAIR and DRAGONS_LAIR_2 falls through to the SpaceAce list.
    /// </summary>
    private static string[] CurrentAchievementList()
    {
        if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
        {
            return DragonsLairAchievementList;
        }
        else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
        {
            return DragonsLair2AchievementList;
        }
        return SpaceAceAchievementList;
    }

    // Earned achievements are kept in PlayerPrefs per game: "1" earned, "0" not yet, "" no such index
    private static string AchievementKey(int index)
    {
        // The game prefix keeps keys of different games apart, e.g.
        // "DRAGONS_LAIR_ACH02_BUMBLINGKNIGHT".
        return Define.CurrentGame.ToString() + "_" + CurrentAchievementList()[index];
    }

    private static string HasCompletedAchievement(int index)
    {
        if (index < 0 || index >= CurrentAchievementList().Length)
            return "";
        return PlayerPrefsX.GetBool(AchievementKey(index)) ? "1" : "0";
    }

    /// <summary>
    /// Returns early when the flag is already set or the index is out of range for the current
    /// list. A value from another game's enum marks whichever entry of the current list shares that
    /// position.
    /// </summary>
    public static void CompletedAchievement(int index)
    {
        if (HasCompletedAchievement(index) == "1" ||
            HasCompletedAchievement(index) == string.Empty)
        {
            return;
        }
        PlayerPrefsX.SetBool(AchievementKey(index), true);
    }
}

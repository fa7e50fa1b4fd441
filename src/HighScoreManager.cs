/*
 * Keeps one high-score table per game type as two parallel static arrays of names and scores, and
 * saves them through PlayerPrefsX under keys built from Define.CurrentGame. It also rebuilds an
 * NGUI grid of rows from those arrays. After a game, DidPlayerSetNewHighScore decides whether a
 * prompt is needed, and TriggerSubmitNewHighScorePrompt spawns it. SubmitNewHighScore then inserts
 * the entry through UpdateList, which saves the table, and sets ShowHighScoreUIOnSceneLoad. On the
 * next scene load, OnLevelWasLoaded reads that flag and opens the table instead of the title
 * screen. For the DRAGONS_LAIR_2 game type, Start and OnApplicationQuit neither load, draw nor
 * save the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighScoreManager : MonoBehaviour {

    public GameObject TitleScreen;
    public GameObject HighScoreUI;
    public Transform GridPanel;
    public GameObject backBtn;

    /// <summary>
    /// Static, so it keeps its value across scene loads; MainMenuBackgroundManager.Awake also reads
    /// it to choose its starting state.
    /// </summary>
    public static bool ShowHighScoreUIOnSceneLoad = false;
    /// <summary>
    /// Index i holds rank i + 1, highest first. GetScores may replace the array with a stored one
    /// of a different length.
    /// </summary>
    public static int[] HighScores = new int[15];
    public static string[] HighScoreNames = new string[15];
    public static int NewScore = 0;
    /// <summary>
    /// Remembered so that a second prompt request destroys the first one instead of stacking them.
    /// </summary>
    public static GameObject CurrentHighScorePrompt;

    private string LeaderBoardItemPrefab = "Prefabs/ScorePrefab";

    /// <summary>
    /// Read and cleared by HighScorePrompt.ClosePromptAnimation when the prompt finishes closing.
    /// </summary>
    public static bool PlayerCompletedGame = false;

    public void Start()
    {
        if (Define.CurrentGame != Define.CurrentGameType.DRAGONS_LAIR_2)
        {
            GetScores();
            TriggerRefreshHighScore();
        }
    }

    public void OnApplicationQuit()
    {
        if (Define.CurrentGame != Define.CurrentGameType.DRAGONS_LAIR_2)
        {
            SetScores();
        }
    }

    public void ResetGridPanel()
    {
        GridPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Polls once per frame until the UIScrollView on GridPanel is active, then resets its scroll
    /// position, so a refresh can begin while the panel is hidden.
    /// </summary>
    public IEnumerator TriggerResetPanel()
    {
        while (!NGUITools.GetActive(GridPanel.GetComponent<UIScrollView>()))
        {
            yield return 0;
        }


        ResetGridPanel();
    }

    public static void GetScores()
    {
        // Keys join the game type with a suffix, for example "DRAGONS_LAIR_2_HighScores", so each
        // game type keeps its own table.
        int[] scores = PlayerPrefsX.GetIntArray(Define.CurrentGame.ToString() + "_HighScores");
        string[] names = PlayerPrefsX.GetStringArray(Define.CurrentGame.ToString() + "_HighScoreNames");

        // If either stored array is missing or empty, a fresh table of 15 zero scores named "..."
        // is built and written back, so the next load finds it.
        if (scores != null && names != null && scores.Length>0 && names.Length>0)
        {
            HighScores = scores;
            HighScoreNames = names;
        }
        else
        {
            HighScores = new int[15];
            HighScoreNames = new string[15];

            for (int i = 0; i < HighScores.Length; i++)
            {
                HighScores[i] = 0;
            }

            for (int i = 0; i < HighScoreNames.Length; i++)
            {
                HighScoreNames[i] = "...";
            }

            SetScores();
        }
    }

    public static void SetScores()
    {
        PlayerPrefsX.SetIntArray(Define.CurrentGame.ToString() + "_HighScores", HighScores);
        PlayerPrefsX.SetStringArray(Define.CurrentGame.ToString() + "_HighScoreNames", HighScoreNames);
    }

    public void TriggerRefreshHighScore()
    {
        StartCoroutine(RefreshHighScore());
    }

    public IEnumerator RefreshHighScore()
    {
        // Old rows are removed and the scroll view is reset before the new rows are built.
        if(GridPanel.childCount > 0)
        {
            NGUITools.DestroyChildren(GridPanel);
            StartCoroutine(TriggerResetPanel());
        }

        // Rows start at y = 155 and step down 40 each, so the 15th row (i = 14) sits at 155 - 560
        // = -405.
        Vector3 currentPos = new Vector3(0, 155, 0);

        for (int i=0; i<HighScores.Length; i++)
        {
            var item = GameObject.Instantiate(Resources.Load(LeaderBoardItemPrefab) as GameObject);

            item.transform.parent = GridPanel;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = currentPos;

            string name = HighScoreNames[i];
            int val = HighScores[i];

            // The background is shown for even i, so ranks 1, 3, 5 and so on are shaded.
            item.GetComponent<LeaderboardItem>().SetValues(i + 1, name, val, (i % 2 == 0));
            currentPos.y -= 40;

            // Pressing left from any row moves focus to the back button.
            item.GetComponentInChildren<UIKeyNavigation>(true).onLeft = backBtn;

            // The first row gets the initial focus and becomes the back button's target for right.
            if(i == 0)
            {
                UICamera.hoveredObject = item.GetComponentInChildren<UIKeyNavigation>(true).gameObject;

                item.GetComponentInChildren<UIKeyNavigation>(true).startsSelected = true;
                backBtn.GetComponent<UIKeyNavigation>().onRight = item.GetComponentInChildren<UIKeyNavigation>(true).gameObject;
            }

            // One row is added per frame, so a 15-entry table takes 15 frames to fill.
            yield return 0;
        }
    }

    public void OnLevelWasLoaded(int level)
    {
        // Start, which runs next, fills the table; a second refresh here would add every row twice.
        if (ShowHighScoreUIOnSceneLoad)
        {
            TitleScreen.SetActive(false);
            HighScoreUI.SetActive(true);
        }
    }

    //Return True if added to the list.
    public static bool UpdateList(string name, int score)
    {
        // A score that ties an existing entry is placed above it, because the test is >=. A score
        // lower than every entry leaves the table unchanged and returns false.
        bool NewHighScore = false;
        // Keeps the array length only when no slot qualifies, and is unused in that case.
        int NewIndex = HighScores.Length;

        for (int i = 0; i < HighScores.Length; i++)
        {
            if (score >= HighScores[i])
            {
                NewIndex = i;
                NewHighScore = true;
                break;
            }
        }

        if (NewHighScore)
        {
            List<string> tempNames = new List<string>();
            List<int> tempScores = new List<int>();

            // Builds a list of the same length: entries before NewIndex stay, the new entry goes
            // in at NewIndex, and later entries shift down one. The old last entry drops off.
            // Example: [500, 300, 300, ...] with 300 inserts at index 1, giving [500, new 300, old
            // 300, ...].
            for (int i = 0; i < HighScores.Length; i++)
            {
                if (i < NewIndex)
                {
                    tempScores.Add(HighScores[i]);
                    tempNames.Add(HighScoreNames[i]);
                }
                else if (i == NewIndex)
                {
                    tempScores.Add(score);
                    tempNames.Add(name);
                }
                else if (i > NewIndex)
                {
                    tempScores.Add(HighScores[i - 1]);
                    tempNames.Add(HighScoreNames[i - 1]);
                }
            }

            HighScores = tempScores.ToArray();
            HighScoreNames = tempNames.ToArray();

            // Saved at once, so the change persists even if the application never calls
            // OnApplicationQuit.
            SetScores();
        }

        return NewHighScore;
    }

    /// <summary>
    /// Uses the same &gt;= test as UpdateList, so both agree on whether an insert will happen.
    /// Against a table of zeros, even a score of 0 qualifies.
    /// </summary>
    public static bool DidPlayerSetNewHighScore(int score)
    {
        for (int i = 0; i < HighScores.Length; i++)
        {
            if (score >= HighScores[i])
            {
                return true;
            }
        }

        return false;
    }

    public static void TriggerSubmitNewHighScorePrompt()
    {
        if(CurrentHighScorePrompt != null){
            Destroy(CurrentHighScorePrompt);
        }

        CurrentHighScorePrompt = Instantiate(Resources.Load("Prefabs/HighScorePrompt")) as GameObject;
        // The prompt is parented to the object named "UI_Camera", found by name, and centred on
        // it.
        CurrentHighScorePrompt.transform.parent = GameObject.Find("UI_Camera").transform;
        CurrentHighScorePrompt.transform.localScale = Vector3.one;
        CurrentHighScorePrompt.transform.localPosition = Vector3.zero;

        CurrentHighScorePrompt.GetComponent<HighScorePrompt>().TriggerOpenPrompt();
    }

    public static void SubmitNewHighScore(string name)
    {
        // The score comes from GameManager.currentScore, not from a parameter.
        HighScoreManager.UpdateList(name, GameManager.currentScore);
        CurrentHighScorePrompt.GetComponent<HighScorePrompt>().TriggerClosePrompt();
        // The reference is cleared while the close animation still runs; the prompt destroys
        // itself when that animation ends.
        CurrentHighScorePrompt = null;

        ShowHighScoreUIOnSceneLoad = true;
    }


    /// <summary>
    /// PlayerPrefs.DeleteAll removes every stored key, not just this game's table. GetScores then
    /// recreates an empty table for the current game.
    /// </summary>
    public void DeleteAllHighScores()
    {
        PlayerPrefs.DeleteAll();

        GetScores();
    }
}

/*
 * Fills GridPanel with 15 placeholder rows, one per frame, using the same row prefab as
 * HighScoreManager. Names carry a random number from 0 to 999. Scores fall 1000 per rank, from
 * 299,000 for rank 1 to 285,000 for rank 15.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardManager : MonoBehaviour {

    public Transform GridPanel;

    private string LeaderBoardItemPrefab = "Prefabs/ScorePrefab";

    public void TriggerRefreshLeaderBoard()
    {
        StartCoroutine(RefreshLeaderBoard());
    }

    public IEnumerator RefreshLeaderBoard(){
        if(GridPanel.childCount > 0)
        {
            NGUITools.DestroyChildren(GridPanel);
        }

        int numberOfItems = 15;
        int currentIndex = 1;
        Vector3 currentPos = new Vector3(0, 155, 0);

        while(currentIndex <= numberOfItems)
        {
            var item = GameObject.Instantiate(Resources.Load(LeaderBoardItemPrefab) as GameObject);
            
            item.transform.parent = GridPanel;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = currentPos;
            
            // The background is shown on even ranks here, whereas HighScoreManager shades odd
            // ranks.
            item.GetComponent<LeaderboardItem>().SetValues(currentIndex, "Test_Name_" + Random.Range(0, 1000).ToString(), 300000 - (currentIndex *1000), currentIndex % 2 == 0);
            currentPos.y -= 40;

            currentIndex++;

            yield return 0;
        }
    }
}

/*
 * On any start after the first, presses StartButton and advances to Define.lastSceneIndex,
 * skipping the title; on the first start it fades the title UI in over 0.2 seconds.
 */
using UnityEngine;

public class TitleScreenSkip : MonoBehaviour {

    public GameObject TitleScreen;
    public GameObject TitleScreenUI;

    public UIButton StartButton;

	// Use this for initialization
	void Start () {

        if (!Define.Startup)
        {
            StartButton.OnClick();
            StartButton.GetComponent<GenericShowHideObject>().AdvanceMenu(Define.lastSceneIndex);
        }
        else if (TitleScreenUI != null)
        {
            NGUITools.SetActive(TitleScreenUI, true);
            TweenAlpha.Begin(TitleScreenUI, 0.2f, 1);
        }

        // Cleared here so that every later load of this scene skips the title.
        Define.Startup = false;
	}
	
	// Update is called once per frame
	void Update () {

	}
}

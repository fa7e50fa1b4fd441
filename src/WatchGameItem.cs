/*
 * Shows one gallery entry. Init loads the thumbnail and the localization term keyed by the object
 * name, which the manager sets to the scene number, and a click sends that same name to the
 * manager's StartVideo.
 */
using UnityEngine;

public class WatchGameItem : MonoBehaviour
{
    public UITexture thumbnail;
    public I2.Loc.Localize label;

	void Start ()
    {
	}

	void Update ()
    {
	}

    public void OnClick()
    {
        // The name is parsed as the scene number; a name that is not a number starts nothing.
        DL2WatchGameManager.instance.StartVideo(gameObject.name);
    }

    public void Init()
    {
        if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
        {
            thumbnail.mainTexture = (Texture2D)Resources.Load("Art/DragonsLair2/SceneThumbnail_" + gameObject.name);
            label.SetTerm("WATCH_GAME_" + gameObject.name, null);
        }
        else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
        {
            thumbnail.mainTexture = (Texture2D)Resources.Load("Art/SpaceAce/SceneThumbnail_" + gameObject.name);
            label.SetTerm("SA_WATCH_GAME_" + gameObject.name, null);
        }
        else
        {
            thumbnail.mainTexture = (Texture2D)Resources.Load("Art/DragonsLair/UI/SceneThumbnail_" + gameObject.name);
            // Only the default game moves the thumbnail and label to fixed local positions.
            thumbnail.transform.localPosition = new Vector3(-488.0f, 0.0f, 0.0f);
            label.SetTerm("DL_WATCH_GAME_" + gameObject.name, null);
            label.transform.localPosition = new Vector3(45.0f, 0.0f, 0.0f);
        }
    }
}

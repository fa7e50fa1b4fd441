/*
 * Shows a name-entry prompt that fades and slides in, passes the typed name to HighScoreManager,
 * then fades and slides out and destroys itself. If the game was completed, it first loads the
 * game-complete scene. The fadingIn and fadingOut flags block submission while either animation
 * runs.
 */
using UnityEngine;
using System.Collections;

public class HighScorePrompt : MonoBehaviour {

    public UILabel userName;
    public UIPanel panel;

    public UITexture texture;
    public string texturePath;

    public bool fadingIn;
    public bool fadingOut;

    public Vector3 endpos = Vector3.zero;
    public Vector3 startpos = new Vector3(0, -100, 0);

    public void TriggerOpenPrompt()
    {
        StartCoroutine(OpenPromptAnimation());
    }

    public void Start()
    {
        // The prompt survives scene loads until ClosePromptAnimation destroys it.
        DontDestroyOnLoad(transform.gameObject);
        texture.mainTexture = Resources.Load(texturePath) as Texture;
    }

    public IEnumerator OpenPromptAnimation()
    {
        // t rises from 0 to 1 over dur seconds, about 0.0167 per frame at 60 fps. Alpha is eased
        // with SmoothStep, while position moves linearly from startpos, 100 units below, to
        // endpos.
        float t = 0;
        float dur = 1f;

        fadingIn = true;
        while (t < 1)
        {
            t += Time.deltaTime / dur;
            t = Mathf.Min(1, t);

            panel.alpha = Mathf.SmoothStep(0, 1, t);
            transform.localPosition = Vector3.Lerp(startpos, endpos, t);
            yield return 0;
        }
        panel.alpha = 1;
        fadingIn = false;
    }

    public void SubmitUserName()
    {
        // Ignoring submits during either animation stops a second submit while the prompt is
        // closing.
        if(!fadingIn && !fadingOut)
        {
            HighScoreManager.SubmitNewHighScore(userName.text);
        }
    }

    public void TriggerClosePrompt()
    {
        StartCoroutine(ClosePromptAnimation());
    }

    public IEnumerator ClosePromptAnimation()
    {
        float t = 0;
        float dur = 1f;

        fadingOut = true;
        while (t < 1)
        {
            t += Time.deltaTime / dur;
            t = Mathf.Min(1, t);

            panel.alpha = Mathf.SmoothStep(1, 0, t);
            transform.localPosition = Vector3.Lerp(endpos, startpos, t);
            yield return 0;
        }
        panel.alpha = 0;
        fadingOut = false;

        // The flag is cleared and game values are reset before the game-complete scene is loaded.
        if (HighScoreManager.PlayerCompletedGame)
        {
            HighScoreManager.PlayerCompletedGame = false;
            GameManager.ResetGameManagerValues();
            Application.LoadLevel(VideoImporter.instance.GameCompleteScene);
        }

        Destroy(gameObject);
    }

}

/*
 * Each frame, copies onto its own sprite the color of the feedback sprite on the active video
 * controller that matches this component's action key. With no active controller, or a type
 * outside the five handled, the sprite shows white at half alpha.
 */
using UnityEngine;

public class CabinetOverlayFeedback : MonoBehaviour {

    public Define.ActionKeyType type;

    public UISprite sprite;

    // Use this for initialization
    void Start () {

    }
    
    // Update is called once per frame
    void Update () {

        // This default applies when no controller is active or the type matches none of the
        // branches below.
        Color newColor = new Color(1, 1, 1, 0.5f);
        if (GameManager.ActiveVideoController != null)
        {
            if (type == Define.ActionKeyType.ATTACK)
            {
                newColor = GameManager.ActiveVideoController.AttackFeedbackSprite.color;
            }
            else if (type == Define.ActionKeyType.UP)
            {
                newColor = GameManager.ActiveVideoController.UpFeedbackSprite.color;
            }
            else if (type == Define.ActionKeyType.DOWN)
            {
                newColor = GameManager.ActiveVideoController.DownFeedbackSprite.color;
            }
            else if (type == Define.ActionKeyType.LEFT)
            {
                newColor = GameManager.ActiveVideoController.LeftFeedbackSprite.color;
            }
            else if (type == Define.ActionKeyType.RIGHT)
            {
                newColor = GameManager.ActiveVideoController.RightFeedbackSprite.color;
            }
        }

        // The color is assigned only when it changes.
        if (sprite.color != newColor)
        {
            sprite.color = newColor;
        }
    }
}

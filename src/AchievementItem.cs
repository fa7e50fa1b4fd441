/*
 * Fills one achievement row: sets the sprite name and passes the title and description strings to
 * the two Localize components as terms.
 */
using UnityEngine;
using I2.Loc;

public class AchievementItem : MonoBehaviour
{
    public UISprite sprite;
    public Localize Title;
    public Localize Description;

    public void SetAchivementVals(string spriteName, string title, string description)
    {
        sprite.spriteName = spriteName;
        Title.SetTerm(title, null);
        Description.SetTerm(description, null);
    }
}

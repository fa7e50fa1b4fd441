/*
 * The row prefabs of the high-score, leaderboard and achievements tables, and the high-score prompt.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the leaderboard row in place on go: each field points at a child made here, so when
	/// Instantiate copies these fields, references into the row are re-pointed at the copy's own
	/// children.
	/// </summary>
	static void ScoreRow(GameObject go)
	{
		LeaderboardItem item = go.AddComponent<LeaderboardItem>();
		item.Rank = Label("Rank", go);
		item.GamerTag = Label("GamerTag", go);
		item.Score = Label("Score", go);
		item.bg = Sprite("Background", go, "Row_Background");
		Go("Nav", go).AddComponent<UIKeyNavigation>();
	}

	static void AchievementRow(GameObject go)
	{
		AchievementItem item = go.AddComponent<AchievementItem>();
		item.sprite = Sprite("Icon", go, "");
		item.Title = Go("Title", go).AddComponent<I2.Loc.Localize>();
		// Title and Description each carry a Localize and a UILabel on one shared child object.
		item.Title.gameObject.AddComponent<UILabel>();
		item.Description = Go("Description", go).AddComponent<I2.Loc.Localize>();
		item.Description.gameObject.AddComponent<UILabel>();
		Go("Nav", go).AddComponent<UIKeyNavigation>();
	}

	static void Prompt(GameObject go)
	{
		HighScorePrompt prompt = go.AddComponent<HighScorePrompt>();
		prompt.panel = go.AddComponent<UIPanel>();
		prompt.texture = go.AddComponent<UITexture>();
		prompt.texturePath = "Art/HighScorePrompt";
		prompt.userName = Label("Name", go);
		// The input edits the same label the prompt holds as userName, so typed text ends up in
		// the field the prompt reads.
		prompt.userName.gameObject.AddComponent<UIInput>().label = prompt.userName;
		Button(Go("Submit", go), prompt, "SubmitUserName");
	}
}

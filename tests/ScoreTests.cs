/*
 * Checks game over, the high-score table, the leaderboard and achievements by driving Play hosts
 * with click, set and wait commands, then reading UI components, manager statics and PlayerPrefsX
 * keys. Some tests seed statics in the configure callback, which runs after Play has reset statics
 * and before the host starts, so the seeded values reach the started scene. Others start on the
 * splash scene and call HighScoreManager or AchievementsMananger directly. Column reads one text
 * column from the LeaderboardItem children of "Grid".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Game over, high scores, leaderboard and achievements (J7, J8, J9, J10).</summary>
public class ScoreTests
{
	/// <summary>
	/// The label "name" picks GamerTag text, and any other label picks Score text.
	/// </summary>
	static string[] Column(Play play, string label)
	{
		return play.Rows<LeaderboardItem>("Grid").Select(row => label == "name" ? row.GamerTag.text : row.Score.text).ToArray();
	}

	[Fact]
	public void J7_TheLastLifesClipFadesToTheLoopThenTheButtonsAndContinueReplaysWithStartingLives()
	{
		using var play = new Play(0, Scenes.GamePlay(0), s => s.ClipLength = 1.5f);
		// Short clips let game 0 lose every life unattended; Until fails if the game-over level is
		// not loaded within 25 seconds.
		play.Until(() => Application.loadedLevelName == Scenes.GameOver(0), 25);
		play.Run("wait 0.1");
		string lastScene = GameManager.LastUsedScene;
		// The game-over video for the last scene plays first, and the general GameOver.mp4 is
		// logged only after a further 2.5 seconds.
		Assert.Contains("[clip] " + VideoImporter.GetSceneDataFromScene(VideoImporter.s_data, lastScene).mainGameOverVideo, play.Output);
		Assert.DoesNotContain("[clip] DragonsLair2/GameOver.mp4", play.Output);

		play.Run("wait 2.5");
		Assert.Contains("[clip] DragonsLair2/GameOver.mp4", play.Output);
		play.Run("click Continue", "wait 1");
		// One second after the click the panel is partway through its fade, so its alpha lies
		// strictly between 0 and 1.
		Assert.InRange(play.Get<UIPanel>("Continue").alpha, 0.01f, 0.99f);
		play.Run("wait 3.2");
		Assert.Equal(1f, play.Get<UIPanel>("Quit").alpha);
		Assert.Equal(Scenes.GameOver(0), Application.loadedLevelName);

		// The second Continue click restarts gameplay at the last scene with the starting number
		// of lives.
		play.Run("click Continue", "wait 4.2");
		Assert.True(Define.Continuing);
		Assert.Equal(Scenes.GamePlay(0), Define.redirectScene);
		Assert.Equal(Scenes.GamePlay(0), Application.loadedLevelName);
		play.Run("wait 0.1");
		Assert.Equal(GameManager.startingLives, GameManager.currentLives);
		Assert.Equal(lastScene, GameManager.ActiveVideoController.clipData.name);
	}

	[Fact]
	public void GameTwosGameOverHasNoVideoAndItsQuitSavesThroughTheRedirect()
	{
		// All fifteen entries are 1000, and no high-score prompt appears.
		using var play = new Play(2, Scenes.GameOver(2), s => HighScoreManager.HighScores = Enumerable.Repeat(1000, 15).ToArray());
		play.Run("wait 4.2", "click Quit", "wait 4.3");
		Assert.DoesNotContain("[clip]", play.Output);
		Assert.Null(HighScoreManager.CurrentHighScorePrompt);
		Assert.Equal(Scenes.MainMenu(2), Application.loadedLevelName);
		Assert.Equal("1", PlayerPrefs.GetString("SA_CurrentScene"));
	}

	[Fact]
	public void J8_TheTypedNameGoesIntoTheGamesTableWhichTheMenuThenShowsOnce()
	{
		using var play = new Play(2, Scenes.GameOver(2), s =>
		{
			Define.Startup = false;
			// Scores are 900, 500 and 100 followed by twelve zeros, and the current score of 500
			// ties with B.
			HighScoreManager.HighScores = new[] { 900, 500, 100 }.Concat(new int[12]).ToArray();
			HighScoreManager.HighScoreNames = new[] { "A", "B", "C" }.Concat(Enumerable.Repeat("...", 12)).ToArray();
			GameManager.currentScore = 500;
		});
		// After the first Submit the prompt object still exists; the second Submit closes it and
		// returns to the menu.
		play.Run("wait 4.2", "click Quit", "wait 4.5", "set Name Ann", "click Submit", "wait 0.6");
		Assert.NotNull(play.Object("HighScorePrompt(Clone)"));
		play.Run("click Submit", "wait 1.2");
		Assert.Equal(Scenes.MainMenu(2), Application.loadedLevelName);
		// The tie is placed above B: 500 goes in at index 1, B and C move down, and the trailing
		// zero drops out.
		Assert.Equal(new[] { 900, 500, 500, 100, 0 }, PlayerPrefsX.GetIntArray("SPACE_ACE_HighScores").Take(5));
		Assert.Equal(new[] { "A", "Ann", "B", "C" }, PlayerPrefsX.GetStringArray("SPACE_ACE_HighScoreNames").Take(4));
		play.Run("wait 0.6");
		Assert.True(play.Object("HighScoreUI").activeSelf);
		Assert.Equal(new[] { "A", "Ann", "B", "C", "..." }, Column(play, "name").Take(5));
		Assert.Equal(15, Column(play, "name").Length);

		// DeleteScores zeroes all fifteen scores, resets every name to "..." and removes the saved
		// scene key.
		play.Run("click DeleteScores");
		Assert.Equal(new int[15], HighScoreManager.HighScores);
		Assert.All(PlayerPrefsX.GetStringArray("SPACE_ACE_HighScoreNames"), name => Assert.Equal("...", name));
		Assert.False(PlayerPrefs.HasKey("SA_CurrentScene"));
		play.Run("click Back", "wait 2.2", "click Extras", "wait 2.2", "click Gallery", "wait 1.5", "click Back", "wait 4");
		// After navigating away and back the table stays hidden, so the menu showed it only once.
		Assert.False(play.Object("HighScoreUI").activeSelf);
		Assert.Equal(1f, play.Get<UIPanel>("Extras").alpha);
	}

	[Fact]
	public void ATieGoesAboveAndAScoreBelowEveryEntryLeavesTheTable()
	{
		using var play = new Play(0, Scenes.Splash);
		// D's 300 ties with B and goes above B; the table keeps three entries, so C drops out. A
		// score of 200 is below every entry, so both calls return false and the names stay
		// unchanged.
		HighScoreManager.HighScores = new[] { 500, 300, 300 };
		HighScoreManager.HighScoreNames = new[] { "A", "B", "C" };
		Assert.True(HighScoreManager.UpdateList("D", 300));
		Assert.Equal(new[] { "A", "D", "B" }, HighScoreManager.HighScoreNames);
		Assert.Equal(new[] { 500, 300, 300 }, PlayerPrefsX.GetIntArray("DRAGONS_LAIR_HighScores"));
		Assert.False(HighScoreManager.DidPlayerSetNewHighScore(200));
		Assert.False(HighScoreManager.UpdateList("E", 200));
		Assert.Equal(new[] { "A", "D", "B" }, HighScoreManager.HighScoreNames);
	}

	[Fact]
	public void GameOneNeverPromptsAndItsMenuKeepsNoTable()
	{
		using var play = new Play(1, Scenes.GameOver(1), s => GameManager.GameOverVideoClip = "NO_CLIP");
		// Game 1 shows no prompt, keeps its saved scene key and writes no high-score key, and its
		// grid is empty.
		play.Run("wait 4.5", "click Quit", "wait 4.3");
		Assert.Null(HighScoreManager.CurrentHighScorePrompt);
		Assert.Equal(Scenes.MainMenu(1), Application.loadedLevelName);
		Assert.True(PlayerPrefs.HasKey("DL2_CurrentScene"));
		play.Run("wait 1");
		Assert.False(PlayerPrefs.HasKey("DRAGONS_LAIR_2_HighScores"));
		Assert.Empty(play.Rows<LeaderboardItem>("Grid"));
	}

	[Fact]
	public void J9_TheLeaderboardFillsFifteenRows()
	{
		using var play = new Play(0, Scenes.MainMenu(0));
		// The leaderboard shows fifteen rows, with scores running from 299,000 in the first row to
		// 285,000 in the last.
		play.Run("wait 0.5", "click Start", "wait 2.2", "click Extras", "wait 2.2", "click Leaderboard", "wait 2.2");
		Assert.Equal(15, Column(play, "score").Length);
		Assert.Equal("299,000", Column(play, "score")[0]);
		Assert.Equal("285,000", Column(play, "score")[14]);
		Assert.StartsWith("Test_Name_", Column(play, "name")[14]);
	}

	[Fact]
	public void J10_AGameCompletedWithoutDeathsEarnsItsAchievementsWhichTheScreenShows()
	{
		using var play = new Play(0, Scenes.GamePlay(0));
		play.Run("key F2");
		// Under autoplay this waits up to 200 seconds for the high-score prompt that follows a
		// completed game.
		play.Until(() => HighScoreManager.CurrentHighScorePrompt != null, 200);
		play.Run("wait 1.1", "set Name Ann", "click Submit", "wait 1.2");
		Assert.Equal(Scenes.MainMenu(0), Application.loadedLevelName);
		play.Run("wait 2.2", "click Back", "wait 2.2", "click Extras", "wait 2.2", "click Achievements", "wait 2.2");
		AchievementItem[] items = play.Rows<AchievementItem>("Grid");
		string[] sprites = items.Select(a => a.sprite.spriteName).ToArray();
		Assert.Equal(12, sprites.Length);
		// Entries 4 and 5 show their _1 sprites while entry 0 keeps its _0 sprite.
		Assert.Equal("ACH05_QUESTCOMPLETE_1", sprites[4]);
		Assert.Equal("ACH06_FLAWLESS_1", sprites[5]);
		Assert.Equal("ACH01_SAVEME_0", sprites[0]);
		Assert.Equal("ACH01_SAVEME_Title", items[0].Title.Term);
	}

	[Fact]
	public void AnAchievementIsRecordedForItsOwnGameOnly()
	{
		using var play = new Play(1, Scenes.Splash);
		// The same index 5 writes BUTTERFLIED under the DRAGONS_LAIR_2 prefix while game 1 is
		// current, and FLAWLESS under DRAGONS_LAIR once CurrentGame is switched.
		AchievementsMananger.CompletedAchievement(5);
		Assert.True(PlayerPrefsX.GetBool("DRAGONS_LAIR_2_ACH06_BUTTERFLIED"));
		Assert.False(PlayerPrefsX.GetBool("DRAGONS_LAIR_ACH06_FLAWLESS"));
		Define.CurrentGame = Define.CurrentGameType.DRAGONS_LAIR;
		AchievementsMananger.CompletedAchievement(5);
		Assert.True(PlayerPrefsX.GetBool("DRAGONS_LAIR_ACH06_FLAWLESS"));
	}
}

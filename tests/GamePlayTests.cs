/*
 * Runs game 0's gameplay, menus and tutorial in Play sessions and checks score, lives, scene order
 * and saved state through GameManager's statics and the session output. NewGameFromMenu marks the
 * tutorial as done and clicks through to a new game. PlayEdited edits the first scene of a
 * workspace copy of the timing list before gameplay starts on that copy. The scene names that
 * play.Scenes returns for a time span are compared with the ArcadeScenes tables to check arcade
 * and home order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>Game 0's play (J1, J2, J5, J6) and the rules it rests on.</summary>
public class GamePlayTests
{
	[Fact]
	public void J1_RightKeyScoresAndWrongKeyCostsALifeAndPlayGoesOn()
	{
		using var play = new Play(0, global::Scenes.GamePlay(0));
		play.Run("wait 2");
		Assert.Contains("[clip] DragonsLair/S01.mp4", play.Output);

		// The right key in the first window scores 100, and the score label follows.
		play.Run("key UpArrow", "wait 1.3");
		Assert.Equal(100, GameManager.currentScore);
		Assert.Equal("100", play.Get<UILabel>("Score").text);

		// The wrong key then plays the death clip, and the lives label drops to 1.
		play.Run("key DownArrow", "wait 0.1");
		Assert.Contains("[clip] DragonsLair/S01D1.mp4", play.Output);
		Assert.Equal("1", play.Get<UILabel>("Lives").text);

		// After 9 s another timing-list scene is playing inside the same Unity scene, so the death
		// did not end the game.
		play.Run("wait 9");
		Assert.NotNull(GameManager.ActiveVideoController);
		Assert.NotEqual("S01 - Opening", GameManager.ActiveVideoController.clipData.name);
		Assert.Equal(global::Scenes.GamePlay(0), Application.loadedLevelName);
	}

	[Fact]
	public void ArcadePlaysEachRowInADrawnColumnForThreePassesThenTheRedoListThenTheBoss()
	{
		using var play = new Play(0, global::Scenes.GamePlay(0), s => s.ClipLength = 1);
		string[][] rows = ArcadeScenes.DragonsLair_ArcadeSceneList;
		play.Run("key F2");
		string failed = null;
		List<string> names = play.Scenes(240, name =>
		{
			// This acts once, on the first scene from row 1 that plays. It presses the wrong key
			// for that scene's first action (DownArrow if UP is correct, otherwise UpArrow), so
			// the scene fails and later returns on the redo list.
			if (failed != null || !rows[1].Contains(name)) return;
			failed = name;
			play.Run("key F2", "wait 1.5");
			var keys = GameManager.ActiveVideoController.clipData.actions[0].correctKeys;
			play.Run("key " + (keys.Contains(Define.ActionKeyType.UP) ? "DownArrow" : "UpArrow"), "key F2");
		}).Where(n => !n.Contains("Alt - ")).ToList();

		Assert.Equal("S01 - Opening", names[0]);
		int at = 1;
		// Passes 0 and 1 cover 13 rows and pass 2 covers 12. That makes 38 scenes after the
		// opening, each drawn from the row at its position and none repeated.
		for (int pass = 0; pass < 3; pass++)
			for (int row = 0; row < (pass < 2 ? 13 : 12); row++, at++)
			{
				Assert.Contains(names[at], rows[row]);
				Assert.DoesNotContain(names[at], names.Skip(1).Take(at - 1));
			}
		// What follows is the failed scene's replay, then the final scene. The high-score prompt
		// then shows with one life left.
		Assert.Equal(new[] { failed, "S30 - Dragon's Lair" }, names.Skip(at));
		Assert.NotNull(HighScoreManager.CurrentHighScorePrompt);
		Assert.Equal(1, GameManager.currentLives);
	}

	/// <summary>From the main menu: past the title, then Play and a new game (the tutorial already done).</summary>
	static void NewGameFromMenu(Play play, bool home = false)
	{
		// With the tutorial marked as done, NewGame goes straight to gameplay.
		PlayerPrefsX.SetBool("DRAGONS_LAIR_HasCompletedTutorial", true);
		play.Run("wait 0.5", "click Start", "wait 2.2");
		// One click on Mode switches to Home mode, which J2 asserts.
		if (home) play.Run("click Options", "wait 2.2", "click Mode", "click Back", "wait 2.2");
		play.Run("click Play", "wait 2.2", "click NewGame", "wait 2.5");
	}

	/// <summary>Game 0's gameplay scene on a copy of the timing lists whose first scene (S01) is edited first.</summary>
	static Play PlayEdited(Workspace workspace, Action<XElement> editFirstScene)
	{
		// The file is edited in place before the session starts, so the game reads the edited
		// scene.
		string path = Path.Combine(workspace.Src, "Resources", "xml", "DragonsLair.xml");
		XDocument xml = XDocument.Load(path);
		editFirstScene(xml.Root.Element("scene"));
		xml.Save(path);
		return new Play(0, global::Scenes.GamePlay(0), s => s.SrcDir = workspace.Src);
	}

	[Fact]
	public void ASceneWithoutActionsPlaysToItsEndAndTheNextSceneFollows()
	{
		using var workspace = new Workspace();
		using Play play = PlayEdited(workspace, scene => scene.Elements("action").Remove());
		// With no actions, S01 plays to its end and one more scene follows within 5 s.
		List<string> names = play.Scenes(5);
		Assert.Equal(2, names.Count);
		Assert.Equal("S01 - Opening", names[0]);
	}

	[Fact]
	public void AnAnyKeyWindowThatRunsOutKills()
	{
		using var workspace = new Workspace();
		using Play play = PlayEdited(workspace, scene => scene.Element("action").Element("correctkeys").Element("key").Value = "ANY");
		// With ANY as the only correct key and no key pressed, the window runs out: death clip,
		// lives at 1, score still 0.
		play.Run("wait 3.2");
		Assert.Contains("[clip] DragonsLair/S01D1.mp4", play.Output);
		Assert.Equal(1, GameManager.currentLives);
		Assert.Equal(0, GameManager.currentScore);
	}

	[Fact]
	public void APassedActionSetsItsOwnGameOverClip()
	{
		using var workspace = new Workspace();
		using Play play = PlayEdited(workspace, scene => scene.Element("action").Element("GameOverClip").Value = "DragonsLair/S01GameOver.mp4");
		// Passing action 0 moves currentActionIndex to 1 and sets the game-over clip from the
		// edited action.
		play.Run("wait 1.5", "key UpArrow");
		Assert.Equal(1, GameManager.ActiveVideoController.currentActionIndex);
		Assert.Equal("DragonsLair/S01GameOver.mp4", GameManager.GameOverVideoClip);
	}

	[Fact]
	public void TheTutorialAndTheTimingListReadTheirTimesAlikeUnderACommaCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (var tutorial = new Play(0, "Scene_2_3_DragonsLair_Tutorial"))
			{
				// The tutorial must reach its up prompt at 1.2 s and gameplay must score at 1.5 s,
				// the same as under the starting culture.
				tutorial.Run("wait 1.2");
				Assert.Equal("TUTORIAL_PRESS_UP", tutorial.Get<UILabel>("Subtitle").text);
			}
			using var play = new Play(0, global::Scenes.GamePlay(0));
			play.Run("wait 1.5", "key UpArrow");
			Assert.Equal(100, GameManager.currentScore);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void J2_HomeModeReplaysAFailedSceneKeepsTheCheckpointAndANewGameStartsOver()
	{
		using var play = new Play(0, global::Scenes.MainMenu(0), s => s.ClipLength = 1);
		NewGameFromMenu(play, home: true);
		Assert.Equal(GameManager.GameMode.Home, GameManager.CurrentGameMode);
		// In Home mode the wrong key costs a life, but the opening is replayed: it is the only
		// scene reached in 4 s.
		play.Run("wait 1.5", "key DownArrow");
		Assert.Equal(1, GameManager.currentLives);
		Assert.Equal(new[] { "S01Home - Opening" }, play.Scenes(4));

		play.Run("key F2");
		// The last scene reached after the opening becomes the checkpoint and lies in the home
		// list's first row.
		List<string> names = play.Scenes(4.5f);
		string checkpoint = names.Last();
		Assert.Contains(checkpoint, ArcadeScenes.DragonsLair_HomeSceneList[0]);
		Assert.Equal(checkpoint, GameManager.CheckPtScene);

		play.Run("key F2", "wait 0.5", "key Escape", "click ExitGame", "wait 0.1");
		Assert.Equal(global::Scenes.MainMenu(0), Application.loadedLevelName);
		// A new game after exiting starts again at the opening, not at the checkpoint.
		play.Run("wait 2.2", "click Play", "wait 2.2", "click NewGame");
		Assert.Equal("S01Home - Opening", play.Scenes(3).First());
	}

	[Fact]
	public void J5_ContinueResumesTheSavedGame()
	{
		// A prefs file unique to this test under the temp folder, shared by both sessions and
		// deleted in finally.
		string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json");
		try
		{
			string saved;
			int lives, score, round;
			using (var first = new Play(0, global::Scenes.MainMenu(0), s => s.PrefsFile = prefs))
			{
				NewGameFromMenu(first);
				// A wrong key, then 16 s of scenes; the last one reached is the scene the save
				// must resume.
				first.Run("wait 1.5", "key DownArrow", "key F2");
				saved = first.Scenes(16).Last();
				// Clearing this flag before quitting lets the second session show that it comes
				// back false from the save.
				Define.flawlessIntact = false;
				lives = GameManager.currentLives;
				score = GameManager.currentScore;
				round = GameManager.CurrentRound;
				// Quitting here stores the save that the second session continues from.
				first.Run("quit");
			}
			Assert.Equal(1, lives);

			using var play = new Play(0, global::Scenes.MainMenu(0), s => s.PrefsFile = prefs);
			play.Run("wait 0.5", "click Start", "wait 2.2", "click Play", "wait 2.2");
			// With a save present, Play shows the continue shield.
			Assert.True(play.Object("ContinueShield").activeInHierarchy);
			play.Run("click Continue", "wait 2.5");
			Assert.True(Define.Continuing);
			Assert.Equal(saved, play.Scenes(1).First());
			Assert.Equal(lives, GameManager.currentLives);
			Assert.Equal(score + 49, GameManager.currentScore);
			Assert.False(Define.flawlessIntact);
			Assert.Equal(2, GameManager.SceneChoices[0].Count);
			Assert.Equal(round, GameManager.CurrentRound);
			Assert.Equal(saved, PlayerPrefs.GetString("CurrentScene"));
		}
		finally { System.IO.File.Delete(prefs); }
	}

	[Fact]
	public void J6_EscapePausesTheClipAndHidesTheGuidesUntilEscapeAgain()
	{
		using var play = new Play(0, global::Scenes.GamePlay(0));
		// Escape pauses the clip and hides the move guide. timePassed must not change while the
		// exit screen is up.
		play.Run("wait 1.2", "key Escape");
		VideoController clip = GameManager.ActiveVideoController;
		Assert.True(play.Object("ExitScreen").activeInHierarchy);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, play.Get<MediaPlayerCtrl>("VideoPanel").GetCurrentState());
		Assert.False(clip.UpFeedback.activeSelf);
		float time = clip.timePassed;
		play.Run("wait 2");
		Assert.Equal(time, clip.timePassed);

		// A second Escape resumes the video, shows the guide again and lets time run.
		play.Run("key Escape", "wait 0.5");
		Assert.False(play.Object("ExitScreen").activeInHierarchy);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, play.Get<MediaPlayerCtrl>("VideoPanel").GetCurrentState());
		Assert.True(clip.UpFeedback.activeSelf && clip.timePassed > time);

		// Exiting from the pause screen returns to the menu with CurrentRound reset to 0.
		play.Run("key Escape", "click ExitGame", "wait 0.1");
		Assert.Equal(global::Scenes.MainMenu(0), Application.loadedLevelName);
		Assert.Equal(0, GameManager.CurrentRound);
	}

	[Fact]
	public void DeathsWithLivesLeftRespawnAndTheLastOneLoadsTheGameOverScene()
	{
		using var play = new Play(0, global::Scenes.GamePlay(0), s => s.ClipLength = 1);
		// With 1 s clips, three scenes are reached in 12.5 s, ending with lives at 0. The second
		// scene began with its respawn clip.
		List<string> names = play.Scenes(12.5f);
		Assert.Equal(3, names.Count);
		Assert.Equal(0, GameManager.currentLives);
		Assert.Contains("[clip] " + VideoImporter.GetRespawnClipPath(names[1]), play.Output);
		string gameOverClip = GameManager.GameOverVideoClip;
		// The last death then loads the game-over scene, leaving lives at -1, and the game-over
		// clip is the third scene's own.
		play.Run("wait 5");
		Assert.Equal(global::Scenes.GameOver(0), Application.loadedLevelName);
		Assert.Equal(-1, GameManager.currentLives);
		Assert.Equal(VideoImporter.GetSceneDataFromScene(VideoImporter.s_data, names[2]).mainGameOverVideo, gameOverClip);
	}
}

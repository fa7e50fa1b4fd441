/*
 * Drives games 1 and 2 through Play hosts, checking the sequence of scene names, the console
 * output, static game state and saved prefs that result. Input is fed by callbacks that
 * Play.Scenes invokes each time a new scene clip starts: Collect presses the pickup key for chosen
 * treasures with autoplay paused, and Script presses a scripted key run chosen by scene name and
 * occurrence. The continue tests run two hosts in turn against one temporary prefs file, so the
 * second host reads what the first saved, and they delete that file in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Games 1 and 2 play and continue (J3, J4, J5) and the rules they rest on.</summary>
public class RoomsAndSpaceTests
{
	/// <summary>When a room with a treasure starts: autoplay off, its pickup key inside the window, autoplay on.</summary>
	static Action<string> Collect(Play play, params Define.PickupType[] treasures)
	{
		// The callback runs inside Play.Scenes right after a new clip is detected, so
		// ActiveVideoController holds the clip that has just started; its first action is read
		// before the skip check.
		return name =>
		{
			VideoImporter.ActionData action = GameManager.ActiveVideoController.clipData.actions[0];
			// Names containing "P" are skipped (in J3 the replayed room 2 clip ends in "P"), as
			// are rooms whose pickup is not one of the chosen treasures.
			if (name.Contains("P") || !treasures.Contains(action.pickupType)) return;
			// F2 brackets the press so autoplay is off only while the key is sent; the key is
			// Space when the first pickup key is ATTACK and LeftArrow otherwise.
			play.Run("key F2", "wait 1.5", "key " + (action.pickupKeys[0] == Define.ActionKeyType.ATTACK ? "Space" : "LeftArrow"), "key F2");
		};
	}

	/// <summary>
	/// For every scene except "1" and "8", the flip recorded under its root must be true exactly
	/// when the name starts with "1" and the root is not "7"; for example "17" has root "7", so it
	/// must be unflipped.
	/// </summary>
	static void Flipped(List<string> names)
	{
		foreach (string name in names.Where(n => n != "1" && n != "8"))
			Assert.Equal(GameManager.FlippedScenes[VideoImporter.GetSceneRoot(name)], name.StartsWith("1") && VideoImporter.GetSceneRoot(name) != "7");
	}

	[Fact]
	public void J3_RoomsFollowInOrderKeepTheirFlipTreasuresAreCollectedAndTheEndLoadsTheCompleteScene()
	{
		// F2 turns autoplay on, so the only input during the 60 seconds comes from the Collect
		// callback.
		using var play = new Play(1, Scenes.GamePlay(1), s => s.ClipLength = 2);
		play.Run("key F2");
		List<string> names = play.Scenes(60, Collect(play, Define.PickupType.SWORD, Define.PickupType.HOURGLASS));
		// Rooms 2 and 5 each appear twice, and the run ends on root "8".
		Assert.Equal(new[] { "1", "2", "2", "3", "4", "5", "5", "6", "7", "8" }, names.Select(VideoImporter.GetSceneRoot));
		Assert.Equal("17", names[8]);
		Assert.EndsWith("P", names[2]);
		Flipped(names);
		Assert.Contains("[clip] DragonsLair2/S02P.mp4", play.Output);
		Assert.All(GameManager.InGamePickups, p => Assert.True(p.PickedUp));
		Assert.Equal(Scenes.MainMenu(1), Application.loadedLevelName);
		Assert.Equal("1", PlayerPrefs.GetString("DL2_CurrentScene"));
		Assert.Null(HighScoreManager.CurrentHighScorePrompt);
	}

	/// <summary>
	/// Only the sword is collected, so the hourglass is missed and the run stops at root "6" with
	/// the exit screen open.
	/// </summary>
	[Fact]
	public void AMissedTreasureOpensTheExitScreenAtRoomSevenAndClosingItReplaysItsRoomWithTheSameFlip()
	{
		using var play = new Play(1, Scenes.GamePlay(1), s => s.ClipLength = 2);
		play.Run("key F2");
		List<string> names = play.Scenes(40, Collect(play, Define.PickupType.SWORD));
		Assert.Equal("6", VideoImporter.GetSceneRoot(names.Last()));
		Assert.True(play.Object("ExitScreen").activeSelf);
		Assert.Equal("DL2_MISSED_ITEMS", play.Get<UILabel>("PickupText").text);
		Assert.Equal("Pickup_SWORD", play.Get<UISprite>("SWORD").spriteName);
		Assert.Equal("Pickup_HOURGLASS_Base", play.Get<UISprite>("HOURGLASS").spriteName);
		Assert.False(Define.butterflyIntact);

		// The first room 5 clip is kept so that the replay after Escape can be checked against the
		// same name, and therefore the same flip.
		string room5 = names.First(n => VideoImporter.GetSceneRoot(n) == "5");
		play.Run("key Escape");
		Assert.False(play.Object("ExitScreen").activeSelf);
		// Closing the screen resets the sword's sprite to its base state, so the sword has to be
		// collected again.
		Assert.Equal("Pickup_SWORD_Base", play.Get<UISprite>("SWORD").spriteName);
		// Within 9 seconds the replay of room 5 leads to room 6 once more, which brings a second
		// miss, the AGAIN text and the achievement.
		names = play.Scenes(9);
		Assert.Equal(new[] { room5, names[1] }, names.Take(2));
		Assert.Equal("6", VideoImporter.GetSceneRoot(names[1]));
		Assert.True(play.Object("ExitScreen").activeSelf);
		Assert.Equal("DL2_MISSED_ITEMS_AGAIN", play.Get<UILabel>("PickupText").text);
		Assert.True(PlayerPrefsX.GetBool("DRAGONS_LAIR_2_ACH03_DOUBLENEGATIVE"));
	}

	/// <summary>Keys to press when a scene starts, by scene name and the time it starts (from 1).</summary>
	static Action<string> Script(Play play, Dictionary<string, string[][]> keys)
	{
		// The closure keeps a start count for each scene name across calls; the nth start uses
		// runs[n - 1], and starts beyond runs.Length press nothing. For example, the second start
		// of "1" runs "wait 1.5", "key UpArrow".
		var starts = new Dictionary<string, int>();
		return name =>
		{
			starts[name] = starts.TryGetValue(name, out int n) ? n + 1 : 1;
			if (keys.TryGetValue(name, out string[][] runs) && starts[name] <= runs.Length) play.Run(runs[starts[name] - 1]);
		};
	}

	[Fact]
	public void J4_ScenesFollowTheirTargetsThroughDeathsAltKeysAMissReversePlayAndEnergize()
	{
		using var play = new Play(2, Scenes.GamePlay(2), s => s.ClipLength = 2);
		// There is no F2 here, so the script supplies every input.
		List<string> names = play.Scenes(60, Script(play, new Dictionary<string, string[][]>
		{
			["1"] = new[] { new[] { "wait 1.5", "key DownArrow" }, new[] { "wait 1.5", "key UpArrow" } },
			["2"] = new[] { new[] { "wait 1.5", "key LeftArrow" } },
			["20"] = new[] { new[] { "wait 1.5", "key DownArrow" } },
			["6"] = new[] { new[] { "wait 1", "key DownArrow" } },
			["7"] = new[] { new[] { "wait 1.5", "key DownArrow" } },
			["8"] = new[] { new[] { "wait 0.6", "key UpArrow", "wait 0.5", "key DownArrow", "wait 0.6", "key LeftArrow", "wait 0.7", "key Space" } },
			["10"] = new[] { new[] { "wait 1.5", "key UpArrow" } },
			["24"] = new[] { new[] { "wait 1.5", "key Space" } },
		}));
		// Scene "1" repeats because the first DownArrow leads to the S1D1 death clip.
		Assert.Equal(new[] { "1", "1", "2", "20", "4", "6", "7", "8", "10", "24" }, names);
		Assert.Contains("[clip] SpaceAce/Deaths/S1D1.mp4", play.Output);
		// The newline between the two clip lines means the S7R clip is logged immediately after
		// the S6D1 death clip.
		Assert.Contains("[clip] SpaceAce/Deaths/S6D1.mp4\n[clip] SpaceAce/S7R.mp4", play.Output);
		Assert.False(VideoImporter.playingReverse);
		Assert.Equal(0, GameManager.currentLives);
		Assert.False(Define.infantalizedIntact);
		Assert.True(Define.goGoAceIntact);
		Assert.True(PlayerPrefsX.GetBool("SPACE_ACE_ACH01_REGAINYOURMANHOOD"));
		Assert.NotNull(HighScoreManager.CurrentHighScorePrompt);
	}

	[Fact]
	public void MissesTakeTheirTargetsAndTheAirportSceneEndsInItsDeath()
	{
		using var play = new Play(2, Scenes.GamePlay(2), s => s.ClipLength = 2);
		play.Run("key F2");
		// The host runs under autoplay with no presses, so every scene ends by its misses; scene
		// 24 ends in death clip S24D12, followed by S25R.
		List<string> names = play.Scenes(60);
		Assert.Equal(new[] { "1", "2", "4", "6", "8", "10", "24", "2401", "25" }, names);
		Assert.Contains("[clip] SpaceAce/Deaths/S24D12.mp4\n[clip] SpaceAce/S25R.mp4", play.Output);
		Assert.False(Define.goGoAceIntact);
		Assert.True(PlayerPrefsX.GetBool("SPACE_ACE_ACH12_SPACEBABY"));
	}

	[Fact]
	public void AnActionWithoutADeathClipIsNotFatal()
	{
		using var play = new Play(2, Scenes.GamePlay(2));
		// These prefs are set after the host has started, and the gameplay level is then loaded
		// again so that it starts from scene 10 on Easy as a continue.
		PlayerPrefs.SetString("SA_CurrentScene", "10");
		PlayerPrefs.SetString("SA_CurrentDifficulty", "Easy");
		Define.Continuing = true;
		Application.LoadLevel(Scenes.GamePlay(2));
		List<string> names = play.Scenes(6, name => { if (name == "10") play.Run("wait 1.5", "key UpArrow"); });
		// UpArrow in scene 10 leads on to 24, and lives stay at 2.
		Assert.Equal(new[] { "10", "24" }, names.Take(2));
		Assert.Equal(2, GameManager.currentLives);
	}

	[Fact]
	public void J5_GameOneContinuesInTheSavedRoomWithItsTreasuresAndFlips()
	{
		// A unique temporary prefs path is shared by both hosts so the second one reads what the
		// first wrote.
		string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json");
		try
		{
			string saved;
			Dictionary<string, bool> flips;
			using (var first = new Play(1, Scenes.MainMenu(1), s => { s.PrefsFile = prefs; s.ClipLength = 2; }))
			{
				first.Run("wait 0.5", "click Start", "wait 2.2", "click Play", "wait 0.6", "click StartGame", "wait 2.2", "key F2");
				// With only the sword collected, the last scene to start within 16 seconds is the
				// one expected to be saved.
				saved = first.Scenes(16, Collect(first, Define.PickupType.SWORD)).Last();
				// This is copied because constructing the next Play clears static fields,
				// including FlippedScenes.
				flips = new Dictionary<string, bool>(GameManager.FlippedScenes);
				// The first host quits before it is disposed, so its prefs are written to the
				// shared file.
				first.Run("quit");
			}
			Assert.Equal("4", VideoImporter.GetSceneRoot(saved));

			using var play = new Play(1, Scenes.MainMenu(1), s => s.PrefsFile = prefs);
			play.Run("wait 0.5", "click Start", "wait 2.2", "click Play", "wait 0.1", "click Continue", "wait 0.6", "click StartGame", "wait 2.2");
			Assert.True(Define.Continuing);
			// The first clip after continuing is the saved room.
			Assert.Equal(saved, play.Scenes(1).First());
			Assert.Equal(flips, GameManager.FlippedScenes);
			Assert.True(GameManager.InGamePickups.Single(p => p.Type == Define.PickupType.SWORD).PickedUp);
			Assert.False(GameManager.InGamePickups.Single(p => p.Type == Define.PickupType.HOURGLASS).PickedUp);
			play.Run("quit");
			// Quitting again leaves the saved room as it was.
			Assert.Equal(saved, PlayerPrefs.GetString("DL2_CurrentScene"));
		}
		finally { System.IO.File.Delete(prefs); }
	}

	[Fact]
	public void J5_GameTwoContinuesInTheSavedSceneWithItsDifficultyReversePlayAndScore()
	{
		string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json");
		try
		{
			int score;
			using (var first = new Play(2, Scenes.MainMenu(2), s => { s.PrefsFile = prefs; s.ClipLength = 2; }))
			{
				// The Difficulty toggle is applied on the options screen; the continued game is
				// later expected to be on Hard.
				first.Run("wait 0.5", "click Start", "wait 2.2", "click Options", "wait 2.2", "click Difficulty", "click Back", "wait 2.2");
				first.Run("click Play", "wait 2.2", "click NewGame", "wait 2.2", "key F2");
				// Under autoplay the last scene within 14 seconds is "6", with reverse play
				// switched on.
				Assert.Equal("6", first.Scenes(14).Last());
				Assert.True(VideoImporter.playingReverse);
				score = GameManager.currentScore;
				first.Run("quit");
			}

			using var play = new Play(2, Scenes.MainMenu(2), s => s.PrefsFile = prefs);
			// A miss leads on without passing through TriggerNextClip, so the scene saved is the last one completed into.
			Assert.Equal("4", PlayerPrefs.GetString("SA_CurrentScene"));
			play.Run("wait 0.5", "click Start", "wait 2.2", "click Play", "wait 2.2", "click Continue", "wait 2.2");
			// The continue resumes at "4", with reverse play, difficulty and score all restored.
			Assert.Equal("4", play.Scenes(1).First());
			Assert.True(VideoImporter.playingReverse);
			Assert.Equal(GameManager.Diffculty.Hard, GameManager.CurrentDiffculty);
			Assert.Equal(score, GameManager.currentScore);
			play.Run("quit");
			Assert.Equal("4", PlayerPrefs.GetString("SA_CurrentScene"));
		}
		finally { System.IO.File.Delete(prefs); }
	}
}

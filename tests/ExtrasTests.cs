/*
 * Plays the tutorial, the attract and watch scenes and the galleries in Play sessions and checks
 * the order of clips each one played. Clips pulls every "[clip] path" entry out of the session
 * output in order, so an assertion can compare a whole play order at once. The galleries are also
 * checked for grid contents, key-navigation links, the exit screen pausing playback, and music
 * stopping while an item plays.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Tutorial, watch game and the scene gallery (J14, J15, J16).</summary>
public class ExtrasTests
{
	/// <summary>
	/// Captures the non-space text after each "[clip] " marker, in output order; output with no
	/// markers gives an empty array.
	/// </summary>
	static string[] Clips(Play play) { return Regex.Matches(play.Output, @"\[clip\] (\S+)").Select(m => m.Groups[1].Value).ToArray(); }

	[Fact]
	public void J14_TheRightKeysPassTheWindowsAndTheEndGoesOnToPlayAfterTheFirstPlay()
	{
		using var play = new Play(0, Scenes.MainMenu(0));
		play.Run("wait 0.5", "click Start", "wait 2.2", "click Play", "wait 2.2", "click NewGame", "wait 2.2");
		Assert.Equal("Scene_2_3_DragonsLair_Tutorial", Application.loadedLevelName);
		// GoingToGame stays true while a new game's tutorial runs, and is false once the tutorial
		// hands over to the gameplay scene.
		Assert.True(LoadGame.GoingToGame);
		play.Run("wait 0.2");
		Assert.Equal("TUTORIAL_WATCH", play.Get<UILabel>("Subtitle").text);
		// An alpha of at least 0.1 shows the subtitle is not hidden.
		Assert.InRange(play.Get<UILabel>("Subtitle").alpha, 0.1f, 1f);
		play.Run("wait 1");
		Assert.Equal("TUTORIAL_PRESS_UP", play.Get<UILabel>("Subtitle").text);
		Assert.Equal(Color.yellow, play.Get<UISprite>("UpIcon").color);
		// UpArrow answers the up prompt. The Space press that follows is checked only for the
		// attack icon turning inactive.
		play.Run("key UpArrow", "wait 1.3", "key Space", "wait 0.1");
		Assert.Equal(Define.InactiveColor, play.Get<UISprite>("AttackIcon").color);
		play.Run("wait 3.5");
		// The tutorial clip is the only clip outside the S-prefixed gameplay clips that play after
		// it.
		Assert.Equal("DragonsLair/Tutorial.mp4", Clips(play).Single(c => !c.StartsWith("DragonsLair/S")));
		Assert.Equal(Scenes.GamePlay(0), Application.loadedLevelName);
		Assert.False(LoadGame.GoingToGame);
	}

	/// <summary>
	/// Both cases end on the death clip. A wrong key at 1.4 s kills at once, and no key kills when
	/// the window closes near 1.8 s. Time.time must be within 0.15 s after the expected moment.
	/// </summary>
	[Theory]
	[InlineData("wait 1.4", "key DownArrow", 1.4f)]
	[InlineData("wait 1.4", "wait 0.1", 1.8f)]
	public void AWrongKeyOrAMissedWindowPlaysTheDeathClipAndReloadsTheTutorial(string first, string second, float death)
	{
		using var play = new Play(0, "Scene_2_3_DragonsLair_Tutorial");
		play.Run(first, second);
		play.Until(() => play.Output.Contains("Tutorial_D1.mp4"), 1);
		Assert.InRange(Time.time, death, death + 0.15f);
		play.Run("wait 5.5");
		// The reload passes through EmptyScene before the tutorial scene loads again and restarts
		// its clip.
		Assert.Contains("[scene] EmptyScene\n[scene] Scene_2_3_DragonsLair_Tutorial", play.Output);
		Assert.Equal("DragonsLair/Tutorial.mp4", Clips(play).Last());
	}

	[Fact]
	public void TheTutorialsTimeStopsWhileItsExitScreenShows()
	{
		using var play = new Play(0, "Scene_2_3_DragonsLair_Tutorial");
		play.Run("wait 0.5", "key Escape", "wait 1.2");
		TutorialManager tutorial = play.Get<TutorialManager>("Tutorial");
		// The tutorial's timer is read with the exit screen up; it must still hold that value 3 s
		// later, and must have grown once the screen closes.
		float time = tutorial.TimePased;
		Assert.True(play.Object("ExitScreen").activeSelf);
		play.Run("wait 3");
		Assert.Equal(time, tutorial.TimePased);
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, play.Get<MediaPlayerCtrl>("VideoPanel").GetCurrentState());
		play.Run("key Escape", "wait 1.2");
		Assert.False(play.Object("ExitScreen").activeSelf);
		Assert.True(tutorial.TimePased > time);
	}

	[Fact]
	public void J15_AllClipsPlayOneAfterTheOtherUpToTheFirstS31ThenTheMenuLoads()
	{
		// ClipLength 0.2 shortens every clip, so the whole run reaches the menu within the 60 s
		// limit.
		using var play = new Play(0, "Scene_2_4_DragonsLair_AttractVideo", s => s.ClipLength = 0.2f);
		play.Until(() => Application.loadedLevelName == Scenes.MainMenu(0), 60);
		// Expected: every name in AllDragonLairVideos before the first one starting with "S31",
		// each with the folder prefix added.
		string[] expected = WatchGameManager.AllDragonLairVideos.TakeWhile(n => !n.StartsWith("S31")).Select(n => "DragonsLair/" + n).ToArray();
		Assert.Equal(expected, Clips(play));
	}

	[Fact]
	public void TheMainClipsAreFoundThroughTheTimingList()
	{
		using var play = new Play(1, "Scene_3_4_DragonsLair2_WatchGame", s => { s.ClipLength = 0.5f; WatchGameManager.OnlyPlayMainClips = true; });
		play.Until(() => Application.loadedLevelName == Scenes.MainMenu(1), 10);
		// Only main clips, found through game 1's timing list: S01 to S08 in order, since "00"
		// pads 1 to "01".
		Assert.Equal(Enumerable.Range(1, 8).Select(i => "DragonsLair2/S" + i.ToString("00") + ".mp4"), Clips(play));
	}

	[Fact]
	public void FilesOnTheDeviceArePlayedLessTheSkippedOnes()
	{
		string folder = Define.androidDataPath + "/DragonsLair/";
		// Device.Folder removes the folders it created when the block ends.
		using (Device.Folder(folder))
		{
			// Of the five empty files, only S03 and S04 are expected to play: GameOver, Intro and
			// the lower-case "s01" are passed over.
			foreach (string f in new[] { "GameOver.mp4", "Intro.mp4", "S03.mp4", "s01.mp4", "S04.mp4" }) File.WriteAllText(folder + f, "");
			using var play = new Play(0, "Scene_2_4_DragonsLair_AttractVideo", s => { s.ClipLength = 0.2f; Define.DoingFromStreamedAssetsFolder = false; });
			play.Until(() => Application.loadedLevelName == Scenes.MainMenu(0), 10);
			string prefix = "file://" + Define.androidDataPath + "/DragonsLair/";
			// Sorting means only which clips played is checked, not their order.
			Assert.Equal(new[] { prefix + "S03.mp4", prefix + "S04.mp4" }, Clips(play).OrderBy(c => c));
		}
	}

	[Fact]
	public void J16_AnItemPlaysWithItsDeathsAndTheExitScreenPausesItThenTheMenuReturns()
	{
		using var play = new Play(2, "Scene_4_4_SpaceAce_Gallery", s => s.ClipLength = 1);
		play.Run("wait 0.2");
		// The grid holds items 1, 2, 4 and 6; the third item's label term is checked as well.
		Assert.Equal(new[] { "1", "2", "4", "6" }, play.Rows<WatchGameItem>("Grid").Select(i => i.name));
		Assert.Equal("SA_WATCH_GAME_4", play.Rows<WatchGameItem>("Grid")[2].label.Term);
		UIKeyNavigation two = play.Object("2").GetComponentInChildren<UIKeyNavigation>(true), four = play.Object("4").GetComponentInChildren<UIKeyNavigation>(true);
		// Key navigation links items 2 and 4 vertically, and item 4 to Back on the left and
		// PlayAll on the right.
		Assert.True(four.onUp == two.gameObject && two.onDown == four.gameObject && four.onLeft == play.Object("Back") && four.onRight == play.Object("PlayAll"));
		// With Deaths on, item 6 plays its main clip followed by its 13 death clips, while the
		// menu is hidden and the music stopped.
		play.Run("set Deaths true", "click 6", "wait 1.3");
		Assert.False(play.Object("Menu").activeSelf);
		Assert.False(play.Get<AudioSource>("Music").isPlaying);
		play.Run("key Escape", "wait 0.1");
		Assert.True(play.Object("ExitScreen").activeSelf);
		// The exit screen stays up through a 2 s wait, and Escape closes it again.
		play.Run("wait 2", "key Escape", "wait 0.1");
		Assert.False(play.Object("ExitScreen").activeSelf);
		play.Until(() => play.Object("Menu").activeSelf, 20);
		string[] deaths = Enumerable.Range(1, 13).Select(d => "SpaceAce/Deaths/S6D" + d + ".mp4").ToArray();
		Assert.Equal(new[] { "SpaceAce/S6.mp4" }.Concat(deaths), Clips(play));
		Assert.True(play.Get<AudioSource>("Music").isPlaying);
	}

	[Theory]
	[InlineData(0, "DragonsLair/S01home.mp4,DragonsLair/S03.mp4,DragonsLair/S04.mp4,DragonsLair/S05.mp4")]
	[InlineData(2, "SpaceAce/S1.mp4,SpaceAce/S2.mp4,SpaceAce/S4.mp4,SpaceAce/S6.mp4")]
	public void PlayAllPlaysEveryItemAndASingleItemAfterItPlaysAlone(int game, string all)
	{
		// Game 0 and game 2 have differently named gallery scenes.
		using var play = new Play(game, game == 0 ? "Scene_2_5_DragonsLair_Gallery" : "Scene_4_4_SpaceAce_Gallery", s => s.ClipLength = 0.5f);
		play.Run("wait 0.2", "click PlayAll");
		play.Until(() => Clips(play).Length == 4 && play.Object("Menu").activeSelf, 20);
		Assert.Equal(all.Split(','), Clips(play));
		// After PlayAll's four clips, clicking item 4 must add exactly one clip, for five in all.
		play.Run("wait 0.6", "click 4");
		play.Until(() => Clips(play).Length > 4 && play.Object("Menu").activeSelf, 10);
		Assert.Equal(5, Clips(play).Length);
	}
}

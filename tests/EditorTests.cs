/*
 * Drives the timing-list editor scene through a Play session whose source folder is a per-test
 * Workspace copy, so every save over an XML resource and into Desktop or Documents lands under
 * that workspace's root. The constructor starts at the splash scene and then loads the editor
 * scene, so each test begins with game 0's list shown. Helpers send editor methods as "call"
 * commands to the "UI Root" object, each followed by a short wait, and read labels and the
 * VideoQuestXMLMaker component back. Describe flattens whole lists into one string, so a list can
 * be compared before and after a save.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The timing-list editor (J18). Each test works on a copy of the timing lists, with a home folder
/// (desktop and documents) of its own, since the editor saves over the resource and into those.
/// </summary>
public class EditorTests : IDisposable
{
	/// <summary>
	/// Field initializers run before the constructor body, so Root and Src already exist when the
	/// session is configured below.
	/// </summary>
	readonly Workspace workspace = new Workspace();
	readonly string root;
	readonly Play play;

	public EditorTests()
	{
		root = workspace.Root;
		// Pointing SrcDir at the workspace copy is what lets the tests below find the editor's
		// saved files under root/src/Resources/xml.
		play = new Play(0, Scenes.Splash, s => s.SrcDir = workspace.Src);
		// Every test starts in the editor scene with game 0's list loaded: 47 scenes, as the first
		// test checks.
		Load("Build_TimingListScene");
	}

	/// <summary>
	/// The short wait after loading lets the new scene's start code run before the next command or
	/// assertion.
	/// </summary>
	void Load(string scene) { Application.LoadLevel(scene); play.Run("wait 0.05"); }

	/// <summary>
	/// The session ends before the workspace is disposed, the reverse of the order they were made
	/// in.
	/// </summary>
	public void Dispose()
	{
		play.Dispose();
		workspace.Dispose();
	}

	/// <summary>
	/// This is looked up again on each use, so it still finds the component after Load has replaced
	/// the scene.
	/// </summary>
	VideoQuestXMLMaker Maker { get { return play.Get<VideoQuestXMLMaker>("UI Root"); } }
	string Text(string name) { return play.Get<UILabel>(name).text; }
	/// <summary>
	/// Each method name gets its own call-and-wait pair, so several methods run one after another
	/// in the order given.
	/// </summary>
	void Call(params string[] methods) { foreach (string m in methods) play.Run("call \"UI Root\" " + m, "wait 0.05"); }
	/// <summary>The mode popup loads only its first selection (game 0's, on start); another is loaded by hand.</summary>
	void Open(string mode) { play.Run("set Mode " + mode, "wait 0.1"); Call("LoadXML"); }

	/// <summary>
	/// Scene fields are joined with '|', then one line is added per action, so a scene with two
	/// actions gives three lines. Key lists are written as their integer enum values joined by
	/// commas. A null pickup or alt-scene key list is replaced by an empty one, so null and empty
	/// give the same empty field.
	/// </summary>
	static string Describe(VideoImporter.SceneData s)
	{
		return string.Join("|", s.name, s.mainVideo, s.mainDeath, s.mainGameOverVideo, s.RespawnVideoClip, s.clipDuration, s.flipped) + string.Concat(s.actions.Select(a =>
			"\n" + string.Join("|", a.flags, a.startFrame, a.endFrame, a.score, a.GoToSceneOnComplete, a.GoToSceneOnDeath, a.checkpt, a.deathClip, a.GameOverClip, a.difficulty,
				a.ignoreOnReverse, a.GoToSceneOnMiss, a.GoToSceneOnPickup, a.PickupClip, a.pickupType, string.Join(",", a.displayMoves.Select(k => (int)k)), string.Join(",", a.correctKeys.Select(k => (int)k)),
				string.Join(",", a.deathKeys.Select(k => (int)k)), string.Join(",", a.deathKeyVideos), string.Join(",", (a.pickupKeys ?? new()).Select(k => (int)k)), string.Join(",", (a.altSceneKeys ?? new()).Select(k => (int)k)))));
	}

	[Fact]
	public void J18_AListLoadedEditedAndSavedLoadsBackWithTheEdits()
	{
		Assert.Equal("S01 - Opening", Text("SceneName"));
		// Setting Correct_DOWN adds a key: the later check wants both the DOWN and the UP toggles
		// on.
		play.Run("set SceneName S01 - Renamed", "set StartTime 1.25", "set Correct_DOWN true", "set Flags optional");
		Call("PrintXML");
		// SingleOrDefault gives null when the desktop holds no file, and throws if it holds more
		// than one. The null case fails with the session output as its message.
		string saved = Directory.GetFiles(Path.Combine(root, "Desktop")).SingleOrDefault();
		Assert.True(saved != null, play.Output);
		Assert.StartsWith("DragonsLair_S01 - Renamed_", Path.GetFileName(saved));
		Assert.StartsWith("Feedback: Created at: " + saved, Text("Feedback"));

		play.Run("set LoadPath " + saved);
		// Stepping to the next scene before loading means the fields read afterwards are the ones
		// refilled from the saved file.
		Call("GotoNextSceneData", "LoadXML");
		// The saved copy must hold all 47 scenes, not just the edited one.
		Assert.Equal(47, Maker.SceneList.Count);
		Assert.Equal("S01 - Renamed", Text("SceneName"));
		Assert.Equal("1.25", Text("StartTime"));
		Assert.True(play.Get<UIToggle>("Correct_DOWN").value && play.Get<UIToggle>("Correct_UP").value);
		Assert.Equal("optional", play.Get<UIPopupList>("Flags").value);
	}

	/// <summary>
	/// For each game the list is read straight from its resource, then saved over that resource and
	/// reloaded in the editor, then read from the file again. All three forms must Describe alike.
	/// </summary>
	[Theory]
	[InlineData(0, "Dragons Lair", "DragonsLair")]
	[InlineData(1, "Dragons Lair 2", "DragonsLair2")]
	[InlineData(2, "SpaceAce", "SpaceAce")]
	public void EachGamesListSavedOverItsResourceKeepsEveryNodeTheLoadersRead(int game, string mode, string file)
	{
		string path = Path.Combine(root, "src", "Resources", "xml", file + ".xml");
		Load(Scenes.Splash);
		// The direct read runs outside the editor, with CurrentGame set to the case's game.
		Define.CurrentGame = (Define.CurrentGameType)game;
		string before = string.Join("\n", VideoImporter.GetSceneDataFromPath(path, false).Select(Describe));
		Load("Build_TimingListScene");
		Open(mode);
		Assert.Equal(path, Text("LoadPath"));
		// Stepping forward Count times walks through every scene once before the save.
		for (int i = 0; i < Maker.SceneList.Count; i++) Call("GotoNextSceneData");
		// This saves over the resource and then loads it back into the editor's list.
		Call("PrintXMLAndOverWriteResourceFile", "LoadXMLResourceXML");
		Assert.Equal(before, string.Join("\n", Maker.SceneList.Select(Describe)));
		Load(Scenes.Splash);
		Assert.Equal(before, string.Join("\n", VideoImporter.GetSceneDataFromPath(path, false).Select(Describe)));
	}

	[Fact]
	public void UnderACommaCultureTheListsTimesLoadAndSaveWithADecimalPoint()
	{
		// The current culture is restored in finally, so the tests that follow run under the
		// culture they started with.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// The editor scene is reloaded after the switch, so the list is parsed while the comma
			// culture is active.
			Load("Build_TimingListScene");
			// The first scene's second action must read 3.2, and the saved file must write it back
			// with a decimal point, not as "3,2".
			Assert.Equal(3.2f, Maker.SceneList[0].actions[1].startFrame);
			Call("PrintXMLAndOverWriteResourceFile");
			Assert.Contains("<startTime>3.2</startTime>", File.ReadAllText(Path.Combine(root, "src", "Resources", "xml", "DragonsLair.xml")));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void AMissingFileIsReportedAndKeepsTheListAndTheModeLoadsOnlyTheFirstTime()
	{
		// A path that does not exist only sets the feedback line; the 47 scenes loaded earlier
		// stay.
		play.Run("set LoadPath /no/such/list.xml");
		Call("LoadXML");
		Assert.Equal("Feedback: File does not exist", Text("Feedback"));
		Assert.Equal(47, Maker.SceneList.Count);
		// Changing the mode after start updates the label and LoadPath but loads nothing: the
		// first scene's name is still game 0's. Open therefore calls LoadXML itself.
		play.Run("set Mode SpaceAce", "wait 0.1");
		Assert.Equal("SpaceAce", Text("ModeLabel"));
		Assert.EndsWith("/Resources/xml/SpaceAce.xml", Text("LoadPath"));
		Assert.Equal("S01 - Opening", Text("SceneName"));
	}

	[Fact]
	public void DuplicatesKeepTheTypedNameNewActionsFollowTheLastAndTheLastSceneAndActionStay()
	{
		Open("SpaceAce");
		// The typed name reaches the list through duplication. Each further duplicate of the same
		// scene gets the next suffix, and the copies are inserted straight after it, ahead of
		// scene "2".
		play.Run("set SceneName 1x");
		Call("DuplicateCurrentScene", "DuplicateCurrentScene", "DuplicateCurrentScene");
		Assert.Equal(new[] { "1x", "1x (Duplicate)", "1x (Duplicate 1)", "1x (Duplicate 2)", "2" }, Maker.SceneList.Take(5).Select(s => s.name));
		// The expected start/end pairs on the next scene are (1,2), (2.2,3.5) and the new action's
		// (2,2).
		Call("GotoNextSceneData", "CreateNewAction", "UpdateClipData");
		Assert.Equal(new[] { 1f, 2f, 2.2f, 3.5f, 2f, 2f }, Maker.clipData.actions.SelectMany(a => new[] { a.startFrame, a.endFrame }));
		// After stepping back twice and deleting, the first row shown must be active and must
		// start at 2.2.
		Call("GotoPreviousActionData", "GotoPreviousActionData", "DeleteCurrentActionData");
		VideoQuestActionData shown = Maker.ActionDataList.GetChild(0).GetComponent<VideoQuestActionData>();
		Assert.True(shown.gameObject.activeSelf && shown.startTime.text == "2.2");
		// AddScene appends "Example_Scene_15" with a single action. Deleting that only action is
		// refused with the feedback checked below.
		Call("AddScene");
		Assert.Equal("Example_Scene_15", Maker.SceneList.Last().name);
		Assert.Single(Maker.SceneList.Last().actions);
		Call("DeleteCurrentActionData");
		Assert.Equal("Feedback: You must have at least 1 action ", Text("Feedback"));
		Call("CreateNewAction", "UpdateClipData");
		Assert.Equal(2, Maker.SceneList.Last().actions.Count);
		Call("DeleteCurrentActionData", "UpdateClipData");
		Assert.Single(Maker.SceneList.Last().actions);

		while (Maker.SceneList.Count > 1) Call("DeleteCurrentScene");
		Call("DeleteCurrentScene");
		Assert.Single(Maker.SceneList);
	}

	[Fact]
	public void TimesMoveByTheTypedValueForTheChosenActionsAndNeverBelowZero()
	{
		Open("SpaceAce");
		// Six steps forward reach scene "8".
		Call("GotoNextSceneData", "GotoNextSceneData", "GotoNextSceneData", "GotoNextSceneData", "GotoNextSceneData", "GotoNextSceneData");
		Assert.Equal("8", Text("SceneName"));
		play.Run("set AdjustTime 0.5");
		// The adjustment starts at the chosen (second) action: that action and every later one
		// move by 0.5, and the first stays as it was.
		Call("GotoNextActionData", "AdjustFutureTimes");
		Assert.Equal(new[] { 0.4, 1.5, 2.1, 2.8 }, Maker.clipData.actions.Select(a => Math.Round(a.startFrame, 3)));
		// A shift of -1 for every action would put the first start at 0.4 - 1 = -0.6. It is
		// clamped to 0, while the others drop by exactly 1, for example 1.5 to 0.5.
		play.Run("set AdjustTime -1");
		Call("AdjustAllTimes");
		Assert.Equal(new[] { 0, 0.5, 1.1, 1.8 }, Maker.clipData.actions.Select(a => Math.Round(a.startFrame, 3)));
		Assert.Equal(new[] { 0, 1, 1.6, 2.7 }, Maker.clipData.actions.Select(a => Math.Round(a.endFrame, 3)));
		// Back on the first action, AdjustCurrentTime with -1 moves its end from 1 to 0.
		Call("GotoPreviousActionData", "GotoPreviousActionData", "AdjustCurrentTime");
		Assert.Equal(0f, Maker.clipData.actions[0].endFrame);
	}

	[Fact]
	public void TheTestControllerPlaysTheSceneWithPauseAndStepAndDiesOnAWrongKey()
	{
		Open("SpaceAce");
		Call("LoadAndPlayCurrentSceneData");
		// UpArrow at 1.5 s is the right key for the first window, so no death clip should follow.
		play.Run("wait 1.5", "key UpArrow");
		VideoController clip = Maker.CurrentVideoClip.GetComponent<VideoController>();
		// A second play request while a clip is running is refused with feedback.
		Call("LoadAndPlayCurrentSceneData");
		Assert.Equal("Feedback: Please wait until the current clip has finished playing", Text("Feedback"));
		Call("TogglePause");
		// While paused, timePassed must not change across a one-second wait.
		float time = clip.timePassed;
		play.Run("wait 1");
		Assert.Equal(time, clip.timePassed);
		Assert.True(play.Object("PlayIcon").activeSelf && !play.Object("PausedIcon").activeSelf);
		// Stepping one frame while paused moves timePassed on by exactly one Time.deltaTime,
		// checked to 4 decimal places.
		play.Run("call \"UI Root\" TriggerMoveOverBy1Frame", "wait 0.05");
		Assert.Equal(time + Time.deltaTime, clip.timePassed, 4);
		Call("TogglePause");
		// After unpausing, the clip runs to its end and clears CurrentVideoClip, and no death clip
		// has played.
		play.Run("wait 2.5");
		Assert.True(Maker.CurrentVideoClip == null);
		Assert.DoesNotContain("S1D1", play.Output);

		Call("LoadAndPlayCurrentSceneData");
		// A wrong key in the same window plays the scene's death clip and sets
		// CurrentDeathVideoClip.
		play.Run("wait 1.5", "key DownArrow", "wait 0.1");
		Assert.Contains("[clip] SpaceAce/S1D1.mp4", play.Output);
		Assert.NotNull(Maker.CurrentDeathVideoClip);
	}

	[Fact]
	public void AutoPlayFollowsTheWindowsAndAMissedWindowDies()
	{
		Open("SpaceAce");
		play.Run("set AutoPlay on");
		Call("LoadAndPlayCurrentSceneData");
		// With AutoPlay on, 4.5 s pass with no death clip. With it off and no key pressed, the
		// missed window plays the death clip within 3.2 s.
		play.Run("wait 4.5");
		Assert.DoesNotContain("S1D1", play.Output);
		play.Run("set AutoPlay off");
		Call("LoadAndPlayCurrentSceneData");
		play.Run("wait 3.2");
		Assert.Contains("[clip] SpaceAce/S1D1.mp4", play.Output);
	}

	[Fact]
	public void ABackupGoesToTheDocumentsAndQuittingSavesOverTheResourceAfterCopyingIt()
	{
		string resource = Path.Combine(root, "src", "Resources", "xml", "SpaceAce.xml");
		Open("SpaceAce");
		// The arguments true and false send the copy to Documents rather than the Desktop. Its
		// name still starts with the same prefix as the copy in the first test.
		play.Run("set SceneName 1b", "call \"UI Root\" PrintXML true false");
		Assert.StartsWith("DragonsLair_1b_", Path.GetFileName(Directory.GetFiles(Path.Combine(root, "Documents")).Single()));
		// The resource text is read before quitting, so the backup can be compared with it.
		string before = File.ReadAllText(resource);
		// On quit the old resource is copied into Documents/xmlBackups/SpaceAce first, and only
		// then is the edited list written over it.
		play.Run("quit");
		Assert.Equal(before, File.ReadAllText(Directory.GetFiles(Path.Combine(root, "Documents", "xmlBackups", "SpaceAce")).Single()));
		Assert.Contains("<sceneName>1b</sceneName>", File.ReadAllText(resource));
	}

	[Fact]
	public void ATimingSheetIsImportedFromTheDocuments()
	{
		Directory.CreateDirectory(Path.Combine(root, "Documents", "Word Docs"));
		// The sheet has one scene row and two move rows with start, end, score, key and
		// per-direction death clips. The "Alternate Move" row adds RIGHT as a second correct key
		// to the move above it, and END closes the scene.
		File.WriteAllLines(Path.Combine(root, "Documents", "Word Docs", "build_timing_sheet_Test.csv"), new[]
		{
			"Scene,Move,,Start,End,Score,Key,Up,Down,Left,Right,Attack",
			"S50 Test Scene,,,,,,,,,,,",
			",a,,1.5,2.5,100,UP,,S50D1,,,",
			"Alternate Move,,,,,,RIGHT,,,,,",
			",b,,3,3.5,50,ATTACK,,,,,",
			"END,,,,,,,,,,,",
		});
		// Conversion replaces the whole list with the sheet's single scene.
		Call("ConvertToXML");
		VideoImporter.SceneData scene = Maker.SceneList.Single();
		Assert.Equal("S50 Test Scene", Text("SceneName"));
		// The main video is the part of the scene name before its first space, with the game's
		// folder and ".mp4" added.
		Assert.Equal("DragonsLair/S50.mp4", scene.mainVideo);
		Assert.Equal(new[] { Define.ActionKeyType.UP, Define.ActionKeyType.RIGHT }, scene.actions[0].correctKeys);
		// The Down column fills index 1 of deathKeyVideos.
		Assert.Equal("DragonsLair/S50D1.mp4", scene.actions[0].deathKeyVideos[1]);
		Assert.Equal(new[] { 3f, 3.5f }, new[] { scene.actions[1].startFrame, scene.actions[1].endFrame });
		Assert.All(scene.actions, a => Assert.Equal("END", a.GoToSceneOnComplete));
	}
}

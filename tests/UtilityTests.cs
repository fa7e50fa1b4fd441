/*
 * Exercises the expansion download scene and the developer utilities. Device.Folder scopes,
 * disposed by using, supply the device paths; Workspace supplies temporary folders and HOME;
 * LocalServer serves a built zip. Each test reads what the run left behind: files on disk, the
 * log, GUI_Debugger.output and the host's console output.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The expansion download screen and the developer utilities (J17, J19).</summary>
public class UtilityTests
{
	/// <summary>
	/// The path where the main expansion file is expected: the obb folder, then the android_obb
	/// name with ".obb".
	/// </summary>
	static readonly string MainObb = Define.androidObbPath + "/" + Define.android_obb + ".obb";

	[Fact]
	public void J17_WithoutTheMainFileTheScreenFadesInAndDownloadFetchesItLoadsItAndFadesToTheSplash()
	{
		using var workspace = new Workspace();
		using var device = Device.Folder(Define.androidSDCardPath);
		string store = Path.Combine(workspace.Root, "store");
		Directory.CreateDirectory(store);
		// The store folder holds a file named like the main expansion file, and StoreFolder points
		// the download there.
		File.WriteAllText(Path.Combine(store, Define.android_obb + ".obb"), "expansion");
		using var play = new Play(0, "Scene_1_Download", s => s.StoreFolder = store);
		play.Run("wait 2.1");
		Assert.Equal(1f, play.Get<UIPanel>("Download").alpha);
		Assert.Equal(Color.white, play.Get<Camera>("UI_Camera").backgroundColor);
		play.Run("click DownloadButton");
		Assert.True(play.Get<DownloadManager>("Download").downloading);
		Assert.False(play.Object("DownloadButton").activeSelf || play.Object("QuitButton").activeSelf);
		// The main file already holds the store copy's text as soon as the click returns.
		Assert.Equal("expansion", File.ReadAllText(MainObb));
		play.Run("wait 0.6");
		Assert.Equal("DownloadComplete", play.Get<I2.Loc.Localize>("Title").Term);
		play.Run("wait 1");
		Assert.InRange(play.Get<UIPanel>("Download").alpha, 0.1f, 0.9f);
		play.Run("wait 1.1");
		Assert.Equal(Scenes.Splash, Application.loadedLevelName);
	}

	[Fact]
	public void WithTheMainFileThereTheScreenGoesOnAtOnce()
	{
		using var device = Device.Folder(Define.androidObbPath);
		File.WriteAllText(MainObb, "expansion");
		using var play = new Play(1, "Scene_1_Download");
		play.Run("wait 0.1");
		// The output order shows the download scene passing through EmptyScene to game 1's main
		// menu within 0.1 seconds.
		Assert.Contains("[scene] Scene_1_Download\n> wait 0.1\n[scene] EmptyScene\n[scene] Scene_3_0_DragonsLair2_MainMenu", play.Output);
	}

	[Fact]
	public void WithoutStorageTheLabelSaysSo()
	{
		// This test needs the SD card path to be absent.
		Assert.False(Directory.Exists(Define.androidSDCardPath));
		using var play = new Play(0, "Scene_1_Download");
		play.Run("wait 0.1");
		Assert.Equal("External storage is not available!", play.Get<UILabel>("ProgressLabel").text);
		Assert.Equal("Scene_1_Download", Application.loadedLevelName);
	}

	[Fact]
	public void J19_TheDebugLogItsFileAndOverlaysTheDeviceListingAndFolders()
	{
		using var workspace = new Workspace();
		using var data = Device.Folder(Define.androidDataPath);
		using var movies = Device.Folder(Define.androidMoviesPath);
		using var play = new Play(0, Scenes.GamePlay(0), s => s.SrcDir = workspace.Src);
		play.Run("wait 0.2", "call Debugger ClearScreen", "call Debugger PrintError boom");
		// After ClearScreen the output holds only PrintError's lines: a header, a line ending in
		// ": boom", a separator, then the message.
		Assert.Matches(@"^======\n(.|\n)*: boom\n ======= \nboom\n$", GUI_Debugger.output);
		play.Run("call Debugger PrintAndroidPaths");
		string log = File.ReadAllText(Define.androidDataPath + "/DragonsLairLog.txt");
		Assert.Contains("****** current path: " + Define.androidMoviesPath + " ******", log);
		// SrcDir points at the workspace, so the logged video folder lies under its
		// StreamingAssets.
		Assert.Contains(Path.Combine(workspace.Src, "StreamingAssets", "Videos"), log);
		Assert.Contains("****** Printed ******", GUI_Debugger.output);

		// The second CreateFolder finds the folder and reports that it already exists instead.
		play.Run("call Debugger CreateFolder " + Define.androidDataPath + "/Saves", "call Debugger CreateFolder " + Define.androidDataPath + "/Saves");
		Assert.True(Directory.Exists(Define.androidDataPath + "/Saves"));
		Assert.EndsWith("Created new folder\nthe folder already exists\n", GUI_Debugger.output);
		play.Run("call VideoImporter DoubleCheckFileExists " + Define.androidDataPath + "/DragonsLairLog.txt");
		Assert.EndsWith("the file exists\n", GUI_Debugger.output);

		play.Run("call Debugger ToggleDebug", "wait 3", "show Debugger");
		Assert.Contains("gui \"", play.Output);
		// The "the file exists" line from the earlier call appears in the drawn overlay after the
		// show command.
		Assert.Contains("the file exists", play.Output.Split("> show Debugger")[1]);
		Assert.Contains("gui \"30 fps\"", play.Output);

		play.Run("key F2");
		Assert.True(GameManager.DoingAutoPlay);
		play.Run("call Debugger ToggleAutoPlay");
		Assert.False(GameManager.DoingAutoPlay);
		// The video test scene plays S1.mp4 full screen.
		Application.LoadLevel("Scene_VideoTest");
		play.Run("wait 0.1");
		Assert.Contains("[movie] S1.mp4 full screen, Full controls, AspectFit", play.Output);
	}

	[Fact]
	public void DownloadsGoThroughTheBaseUrlAndTheArchiveIsUnzippedIntoTheDataFolder()
	{
		using var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (var writer = new StreamWriter(archive.CreateEntry("DragonsLair/S99.mp4").Open())) writer.Write("clip");
		using var server = new LocalServer(zip.ToArray());
		using var data = Device.Folder(Define.androidDataPath);
		using var obb = Device.Folder(Define.androidObbPath);
		using var play = new Play(0, Scenes.GamePlay(0), s => s.BaseUrl = server.Url);
		play.Run("call VideoImporter ImportAllDLVideos", "wait 0.1");
		Assert.Equal("clip", File.ReadAllText(Define.androidDataPath + "/DragonsLair/S99.mp4"));
		Assert.True(Directory.Exists(Define.androidDataPath + "/SpaceAce"));
		Assert.Contains("download complete", File.ReadAllText(Define.androidDataPath + "/DragonsLairLog.txt"));

		play.Run("call Debugger DownloadFiles", "wait 0.1");
		Assert.Equal(zip.ToArray(), File.ReadAllBytes(MainObb));
		// Every request the server received used this one path and query.
		Assert.Equal(new[] { "/uc?authuser=0&id=YOUR_FILE_ID&export=download" }, server.Requests.Distinct());
	}
}

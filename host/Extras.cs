/*
 * The tutorial (game 0), the attract scenes that play a game's clips back to back, and the scene
 * galleries, with the gallery item prefab.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Scene name of the tutorial. Every LoadGameButton stores it as TutoiralScene, and game 0's
	/// menu sends its Tutorial button there.
	/// </summary>
	const string Tutorial = "Scene_2_3_DragonsLair_Tutorial";

	/// <summary>
	/// The prefab that each gallery cell is made from: a thumbnail, a localized label with its
	/// UILabel on the same object, and a child with key navigation.
	/// </summary>
	static void GalleryItem(GameObject go)
	{
		WatchGameItem item = go.AddComponent<WatchGameItem>();
		item.thumbnail = Go("Thumbnail", go).AddComponent<UITexture>();
		item.label = Go("Label", go).AddComponent<I2.Loc.Localize>();
		item.label.gameObject.AddComponent<UILabel>();
		Go("Nav", go).AddComponent<UIKeyNavigation>();
	}

	/// <summary>The object that runs GenericShowHideObject's fades in a scene.</summary>
	static void Fades(GameObject parent)
	{
		GenericShowHideObject fades = Go("Fades", parent).AddComponent<GenericShowHideObject>();
		fades.UseThisAsInstance = true;
		// Show and Hide share one empty array, so this object moves nothing by itself.
		fades.Show = fades.Hide = new GameObject[0];
	}

	static void BuildTutorial()
	{
		GameObject root = Go("UI_Root");
		GameObject cam = Go("UI_Camera", root);
		cam.AddComponent<Camera>();
		Fades(cam);
		// The tutorial reads its timing list from "xml/Tutorial" and puts its clips under Clips.
		TutorialManager tutorial = Go("Tutorial", cam).AddComponent<TutorialManager>();
		tutorial.xmlpath = "xml/Tutorial";
		tutorial.clipParent = Go("Clips", cam).transform;
		tutorial.subtitleLabel = Label("Subtitle", cam);
		tutorial.subtitleKey = tutorial.subtitleLabel.gameObject.AddComponent<I2.Loc.Localize>();
		tutorial.timer = Label("Timer", cam);
		tutorial._UpIcon = Sprite("UpIcon", cam, "Btn_Up");
		tutorial._DownIcon = Sprite("DownIcon", cam, "Btn_Down");
		tutorial._LeftIcon = Sprite("LeftIcon", cam, "Btn_Left");
		tutorial._RightIcon = Sprite("RightIcon", cam, "Btn_Right");
		tutorial._AttackIcon = Sprite("AttackIcon", cam, "Btn_Attack");
		// Reloading the tutorial goes through EmptyScene.
		tutorial._reloadScene = Loader(root, "Reload", "EmptyScene");
		// Leave hangs from the root, not the camera. When the tutorial video ends, it calls
		// StartLoadLevel on this game-0 LoadGame of TutorialManager type.
		LoadGame leave = LoadGameButton(Go("Leave", root), 0, LoadGame.LoadBtnType.TutorialManager);
		tutorial.OnVideoFinishedPlaying = new EventDelegate(leave, "StartLoadLevel");
		// A failed move calls the tutorial's own FinishedDeathClip instead of leaving.
		tutorial.OnPlayerFailed = new EventDelegate(tutorial, "FinishedDeathClip");

		// Pause and Resume form a pair. Pause pauses the video and swaps itself for the exit
		// screen. Resume sits inside that screen and does the reverse. Both are bound to Escape.
		GameObject pause = Go("Pause", cam);
		tutorial.exitScreen = Panel("ExitScreen", cam, false);
		GameObject resume = Go("Resume", tutorial.exitScreen);
		Button(pause, tutorial, "PauseVideo");
		ShowHide(pause, tutorial.exitScreen, pause);
		KeyBinding(pause, KeyCode.Escape, true);
		Button(resume, tutorial, "UnpauseVideo");
		ShowHide(resume, pause, tutorial.exitScreen);
		KeyBinding(resume, KeyCode.Escape, true);
		// Quit goes to game 0's main menu through its own loader on the root.
		Button(Go("Quit", tutorial.exitScreen), Loader(root, "ToMenu", MainMenu(0)), "StartLoadLevel");
		// No music is handed to the fade in this scene.
		FadeToBlack(cam, null);
	}

	static void BuildWatchGame(int game)
	{
		GameObject root = Go("UI_Root");
		GameObject cam = Go("UI_Camera", root);
		cam.AddComponent<Camera>();
		WatchGameManager watch = Go("WatchGame", cam).AddComponent<WatchGameManager>();
		// TimingList is indexed by game, and Settings.Parse keeps the game between 0 and 2.
		watch.xmlpath = TimingList[game];
		watch.clipParent = Go("Clips", cam).transform;
		// Each finished clip asks the manager for the next one, so the clips play back to back.
		watch.OnVideoFinishedPlaying = new EventDelegate(watch, "SpawnNextVideo");
		watch.SceneToLoadWhenCompleted = Loader(root, "ToMenu", MainMenu(game));
		// The Back button and the end of playback share one loader to the game's main menu.
		Button(Go("Back", cam), watch.SceneToLoadWhenCompleted, "StartLoadLevel");
		FadeToBlack(cam, null);
	}

	static void BuildGallery(int game)
	{
		GameObject root = Go("UI_Root");
		AudioSource music = Music(root);
		GameObject cam = Go("UI_Camera", root);
		cam.AddComponent<Camera>();
		Fades(cam);
		DL2WatchGameManager gallery = Go("Gallery", cam).AddComponent<DL2WatchGameManager>();
		// Game 1 lists eight scenes and the others list four.
		gallery.numScenes = game == 1 ? 8 : 4;
		gallery.watchGamePrefab = prefabs["GalleryItem"];
		gallery.backgroundMusic = music;
		gallery.backgroundObjects = Sprite("Background", cam, "Gallery_Background").gameObject;
		gallery.menuObject = Panel("Menu", cam);
		gallery.watchGameGrid = Go("Grid", gallery.menuObject).AddComponent<UIGrid>();
		gallery.watchGameGrid.gameObject.AddComponent<UIScrollView>();
		gallery.deathsToggle = Go("Deaths", gallery.menuObject).AddComponent<UIToggle>();
		gallery.backBtn = Go("Back", gallery.menuObject);
		gallery.backBtn.AddComponent<UIKeyNavigation>();
		Button(gallery.backBtn, Loader(root, "ToMenu", MainMenu(game)), "StartLoadLevel");
		gallery.playAllBtn = Go("PlayAll", gallery.menuObject);
		gallery.playAllBtn.AddComponent<UIKeyNavigation>();
		Button(gallery.playAllBtn, gallery, "PlayAll");

		// The pause panel is a plain inactive object with no UIPanel, while the exit screen is an
		// inactive panel.
		gallery.PausePanel = Go("PausePanel", cam, false);
		gallery.ExitScreen = Panel("ExitScreen", cam, false);
		// The first binding returned opens the exit screen and the second closes it; the gallery
		// keeps both.
		UIKeyBinding[] bindings = PauseAndResume(gallery.PausePanel, gallery.ExitScreen, gallery, "OpenExitScreen", "CloseExitScreen", KeyCode.Escape);
		gallery.openScreenBinding = bindings[0];
		gallery.closeScreenBinding = bindings[1];
		Button(Go("Stop", gallery.ExitScreen), gallery, "ReturnToMenu");
		// The gallery's music goes to the fade, unlike in the tutorial and watch scenes.
		FadeToBlack(cam, music);
	}
}

/*
 * The splash, download-free start scenes and each game's main menu: title, thorns and background,
 * the panels the menu buttons fade between, options, extras, credits, high scores, leaderboard and
 * achievements.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Scenes
{
	/// <summary>
	/// Handed to every SetAudioSettingsOnLaunch as its MasterMixer.
	/// </summary>
	static AudioMixer mixer;

	/// <summary>
	/// Panels are active unless told otherwise. Each carries a UIPanel, whose alpha Host's show
	/// command prints.
	/// </summary>
	static GameObject Panel(string name, GameObject parent, bool active = true)
	{
		GameObject go = Go(name, parent, active);
		go.AddComponent<UIPanel>();
		return go;
	}

	/// <summary>
	/// Pairs one object to show with one to hide; most menu buttons below use it to swap one panel
	/// for another.
	/// </summary>
	static GenericShowHideObject ShowHide(GameObject go, GameObject show, GameObject hide)
	{
		GenericShowHideObject sh = go.AddComponent<GenericShowHideObject>();
		sh.Show = new[] { show };
		sh.Hide = new[] { hide };
		return sh;
	}

	/// <summary>
	/// Fills every scene field whatever the type, so one LoadGame can go to the menu, the game or
	/// the tutorial as its type decides. The two-second delay applies in every case.
	/// </summary>
	static LoadGame LoadGameButton(GameObject go, int game, LoadGame.LoadBtnType type)
	{
		LoadGame load = go.AddComponent<LoadGame>();
		load.type = type;
		load.MenuScene = MainMenu(game);
		load.GamePlayScene = GamePlay(game);
		load.TutoiralScene = Tutorial;
		load.delay = 2;
		return load;
	}

	/// <summary>
	/// The music loops and starts playing at once.
	/// </summary>
	static AudioSource Music(GameObject parent)
	{
		AudioSource music = Audio("Music", parent, 60f);
		music.loop = true;
		music.Play();
		return music;
	}

	static void LaunchAudio(GameObject parent)
	{
		Go("AudioSettings", parent).AddComponent<SetAudioSettingsOnLaunch>().MasterMixer = mixer;
	}

	/// <summary>
	/// The black texture starts fully transparent and disabled. The music may be null, as in the
	/// tutorial and watch-game scenes.
	/// </summary>
	static FadeToBlackManager FadeToBlack(GameObject parent, AudioSource music)
	{
		FadeToBlackManager fade = Go("FadeToBlack", parent).AddComponent<FadeToBlackManager>();
		fade.texture = fade.gameObject.AddComponent<UITexture>();
		fade.texture.alpha = 0;
		fade.texture.enabled = false;
		fade.audioclip = music;
		return fade;
	}

	static void BuildSplash()
	{
		GameObject root = Go("UI_Root");
		GameObject cam = Go("UI_Camera", root);
		cam.AddComponent<Camera>();
		// Launch audio settings are applied in the splash as well as in each main menu.
		LaunchAudio(root);
		FadeToBlack(cam, Music(root));

		GameObject logo = Go("Logo", cam);
		FadeController fader = logo.AddComponent<FadeController>();
		GameObject picture = Go("LogoPicture", logo);
		picture.AddComponent<UITexture>().mainTexture = null;
		picture.AddComponent<Renderer>();
		// The fader works on the logo picture, whose texture is left empty, and on the logo text.
		fader.objs = new[] { picture, Sprite("LogoText", logo, "Logo_Text").gameObject };

		TriggerLevelLoadBasedOnBuild loader = Go("Loader", root).AddComponent<TriggerLevelLoadBasedOnBuild>();
		// One main menu per game, in game order 0, 1 and 2, followed by a fourth, empty entry. The
		// loader waits one second.
		loader.levelName = new[] { MainMenu(0), MainMenu(1), MainMenu(2), string.Empty };
		loader.delay = 1;
		// Continue starts inactive and is handed to DelayScriptOnFirstGameLoad. Once shown, it
		// loads on a click or on Return.
		GameObject next = Go("Continue", cam, false);
		Label("Label", next, "PRESS_START");
		Button(next, loader, "StartLoadLevel");
		KeyBinding(next, KeyCode.Return, true);
		DelayScriptOnFirstGameLoad delay = Go("ShowContinue", root).AddComponent<DelayScriptOnFirstGameLoad>();
		delay.obj = next;
	}

	static void BuildDownload()
	{
		// No root variable is kept in this scene; the camera is reached through
		// DownloadManager.mainCam.
		GameObject cam = Go("UI_Camera", Go("UI_Root"));
		DownloadManager download = Go("Download", cam).AddComponent<DownloadManager>();
		download.mainCam = cam.AddComponent<Camera>();
		download.uipanel = download.gameObject.AddComponent<UIPanel>();
		// The download panel starts invisible.
		download.uipanel.alpha = 0;
		download.DownloadProgressUI = Go("Progress", download.gameObject);
		download.progressLabel = Label("ProgressLabel", download.DownloadProgressUI);
		download.titleLabel = Go("Title", download.gameObject).AddComponent<I2.Loc.Localize>();
		download.titleLabel.gameObject.AddComponent<UILabel>();
		// The title shows the localized DownloadRequired term.
		download.titleLabel.SetTerm("DownloadRequired");
		GameObject fetch = Go("DownloadButton", download.gameObject);
		Button(fetch, download, "StartDownload");
		GameObject quit = Go("QuitButton", download.gameObject);
		// The quit button carries its own CloseGame.
		Button(quit, quit.AddComponent<CloseGame>(), "ExitGame");
		// The buttons are listed download first and quit second.
		download.btns = new[] { fetch, quit };
	}

	static void BuildMainMenu(int game)
	{
		GameObject root = Go("UI_Root");
		LaunchAudio(root);
		AudioSource music = Music(root);
		GameObject cam = Go("UI_Camera", root);
		cam.AddComponent<Camera>();

		// Background: thorns, wall, bats and embers.
		MainMenuBackgroundManager bg = Go("Background", cam).AddComponent<MainMenuBackgroundManager>();
		bg.MainBg = Go("MainBg", bg.gameObject);
		ReloadTextureOnStart reload = bg.MainBg.AddComponent<ReloadTextureOnStart>();
		reload.texture = bg.MainBg.AddComponent<UITexture>();
		// The texture path uses the game's entry in Folder, so each game loads its own background.
		reload.path = "Art/" + Folder[game] + "/MainMenuBackground";
		bg.LeftThorns = Sprite("LeftThorns", bg.gameObject, "Thorns_Left").gameObject;
		bg.RightThorns = Sprite("RightThorns", bg.gameObject, "Thorns_Right").gameObject;
		bg.WallofThorns = Sprite("WallOfThorns", bg.gameObject, "Thorns_Wall").gameObject;
		// Thorn movement eases in and out over a range from 0 to 1.
		bg.ThronsCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		Go("Bats", bg.gameObject).AddComponent<DragonsLairBatManager>();
		Go("Embers", bg.gameObject).AddComponent<MoveRightToLeft>();

		// The menu: the instance that runs every panel fade, and the strip of panels it shifts.
		GameObject menu = Go("Menu", cam);
		MainMenuBackgroundController controller = menu.AddComponent<MainMenuBackgroundController>();
		// Set up like Fades in the other scenes, except that Show and Hide get two separate empty
		// arrays.
		GenericShowHideObject fades = menu.AddComponent<GenericShowHideObject>();
		fades.UseThisAsInstance = true;
		fades.Show = new GameObject[0];
		fades.Hide = new GameObject[0];
		GameObject strip = Go("Panels", menu);
		GenericShiftBackground shift = strip.AddComponent<GenericShiftBackground>();
		GenericShiftBackground options = Go("OptionsUI", menu, false).AddComponent<GenericShiftBackground>();
		// Both shifters share one duration and the same stops: the middle stop is one 1920-wide
		// screen to the left and the end stop two.
		foreach (GenericShiftBackground s in new[] { shift, options })
		{
			s.ShiftDuration = 0.5f;
			s.middlePosition = new Vector3(-1920, 0, 0);
			s.endPosition = new Vector3(-3840, 0, 0);
		}
		// The controller drives both shifters, the panel strip first.
		controller.BackgroundObjects = new[] { shift, options };

		GameObject title = Panel("TitleScreen", strip);
		// Entering the title screen hides the thorn wall. Extras does the same, while options
		// shows it.
		title.AddComponent<MainMenuBackgroundController>().state = MainMenuBackgroundManager.ThornState.HideWall;
		GameObject titleUI = Panel("TitleUI", title);
		// The title's UI starts invisible, at alpha 0.
		titleUI.GetComponent<UIPanel>().alpha = 0;
		Label("Title", titleUI, "TITLE");
		// The other panels on the strip start inactive.
		GameObject main = Panel("MainMenu", strip, false);
		GameObject titleImage = Panel("TitleImage", strip, false);
		GameObject extras = Panel("Extras", strip, false);
		extras.AddComponent<MainMenuBackgroundController>().state = MainMenuBackgroundManager.ThornState.HideWall;

		GameObject start = Go("Start", title);
		// Start calls the background's GotoMainMenu and also swaps the title for the main menu.
		// Its fade is told about the extras panel and the title image.
		Button(start, bg, "GotoMainMenu");
		GenericShowHideObject startFade = ShowHide(start, main, title);
		startFade.extrasMenu = extras;
		startFade.titleImage = titleImage;
		controller.TitleScreen = title;
		controller.StartButton = startFade;
		// Beside the panels, so that it runs on every load, also when the high-score table hides the title.
		TitleScreenSkip skip = Go("TitleSkip", menu).AddComponent<TitleScreenSkip>();
		skip.TitleScreen = title;
		skip.TitleScreenUI = titleUI;
		// Relies on the UIButton that the Button call put on Start.
		skip.StartButton = start.GetComponent<UIButton>();

		// Play: a new game, the tutorial, or the continue shield when a game is saved.
		GameObject play = Panel("PlayMenu", strip, false);
		GameObject shield = Panel("ContinueShield", strip, false);
		controller.ContinueShield = shield;
		GameObject playButton = Go("Play", main);
		// For game 1, Play shifts the strip instead of fading. The play panel is already active
		// and sits one screen to the right, where a shift left brings it into view.
		if (game == 1)
		{
			Button(playButton, controller, "ShiftBackgroundLeft");
			play.SetActive(true);
			play.transform.localPosition = new Vector3(1920, 0, 0);
		}
		else ShowHide(playButton, play, main);
		// Game 1 chooses new or continued on the shield before the shift; the others choose here.
		GameObject newGame = Go(game == 1 ? "StartGame" : "NewGame", play);
		// The load is wired separately below, because game 1 and the other games trigger it in
		// different ways.
		LoadGame toPlay = LoadGameButton(newGame, game, LoadGame.LoadBtnType.PlayGame);
		// Game 0's new games also clear the checkpoint and arcade values left by an earlier game.
		ResetArcadeValuesBtn reset = game == 0 ? play.AddComponent<ResetArcadeValuesBtn>() : null;
		// Game 1's StartGame only loads. For the other games, NewGame clears the continue state,
		// and for game 0 the arcade values too, before this load is appended to the same click.
		if (game == 1) Button(newGame, toPlay, "StartLoadLevel");
		else NewGame(newGame, controller, reset).onClick.Add(new EventDelegate(toPlay, "StartLoadLevel"));
		if (game == 0)
		{
			// A TutorialManager-type button leaves for its MenuScene when no Play routed to the tutorial.
			GameObject tutorial = Go("Tutorial", play);
			LoadGame toTutorial = LoadGameButton(tutorial, game, LoadGame.LoadBtnType.TutorialManager);
			// Its menu scene is the tutorial itself, so this button goes to the tutorial either
			// way.
			toTutorial.MenuScene = toTutorial.TutoiralScene;
			Button(tutorial, toTutorial, "StartLoadLevel");
		}
		// Back mirrors Play: a shift right for game 1 and a fade back to the main menu for the
		// others.
		if (game == 1) Button(Go("PlayBack", play), controller, "ShiftBackgroundRight");
		else ShowHide(Go("Back", play), main, play);
		GameObject keep = Go("Continue", shield);
		GameObject fresh = Go("NewGame", shield);
		// Continue marks the game as continued. NewGame clears that mark and, for game 0, also
		// resets the arcade values.
		Button(keep, controller, "SetContinuing");
		NewGame(fresh, controller, reset);
		// Each shield button then either confirms the move, in game 1, or gets a PlayGame LoadGame
		// of its own on the same object and loads. These run after the state change added above.
		foreach (GameObject b in new[] { keep, fresh })
			b.GetComponent<UIButton>().onClick.Add(game == 1 ? new EventDelegate(controller, "ConfirmMove")
				: new EventDelegate(LoadGameButton(b, game, LoadGame.LoadBtnType.PlayGame), "StartLoadLevel"));

		// Options.
		GameObject optionsPanel = Panel("Options", strip, false);
		// Options shows the thorn wall.
		optionsPanel.AddComponent<MainMenuBackgroundController>().state = MainMenuBackgroundManager.ThornState.ShowWall;
		ShowHide(Go("Options", main), optionsPanel, main);
		OptionSettings settings = optionsPanel.AddComponent<OptionSettings>();
		// Each toggle is a sprite whose click calls the named OptionSettings method, so the
		// strings must match those methods exactly.
		settings.ModeSprite = Toggle("Mode", optionsPanel, settings, "ToggleMode");
		// Game 1 has no difficulty toggle, so DiffSprite stays unset there.
		if (game != 1) settings.DiffSprite = Toggle("Difficulty", optionsPanel, settings, "ToggleDifficulty");
		settings.MoveBeepsSprite = Toggle("MoveBeeps", optionsPanel, settings, "ToggleMoveBeeps");
		settings.ModeGuideSprite = Toggle("MoveGuide", optionsPanel, settings, "ToggleMoveGuide");
		settings.ArcadeCabSprite = Toggle("ArcadeCabinet", optionsPanel, settings, "ToggleArcadeCabient");
		// The lives label starts at 3, and the up and down buttons call OptionSettings.
		settings.CurrentMaxLivesCount = Label("Lives", optionsPanel, "3");
		Button(Go("LivesUp", optionsPanel), settings, "IncreaseLives");
		Button(Go("LivesDown", optionsPanel), settings, "DecreaseLives");
		ShowHide(Go("Back", optionsPanel), main, optionsPanel);

		// Extras: gallery, watch game, credits, leaderboard, achievements.
		ShowHide(Go("Extras", main), extras, main);
		// The leaderboard, achievements and high-score managers share this one object under the
		// camera.
		GameObject managers = Go("Managers", cam);
		// The gallery and watch-game loaders sit under the extras panel and each waits one second.
		Button(Go("Gallery", extras), Loader(extras, "GalleryLoader", Gallery(game)), "StartLoadLevel");
		Button(Go("WatchGame", extras), Loader(extras, "WatchGameLoader", WatchGame(game)), "StartLoadLevel");
		GameObject credits = Panel("Credits", strip, false);
		credits.AddComponent<CreditsManager>().credits = Label("CreditsText", credits);
		UIScrollView view = Go("ScrollView", credits).AddComponent<UIScrollView>();
		// Credits scroll at half the wheel speed and have a vertical scroll bar.
		view.scrollWheelFactor = 0.5f;
		view.verticalScrollBar = Go("ScrollBar", credits).AddComponent<UIScrollBar>();
		ShowHide(Go("Credits", extras), credits, extras);
		ShowHide(Go("Back", credits), extras, credits);
		GameObject board = Panel("Leaderboard", strip, false);
		LeaderboardManager leaders = managers.AddComponent<LeaderboardManager>();
		leaders.GridPanel = Go("Grid", board).transform;
		GameObject boardButton = Go("Leaderboard", extras);
		// One click on the leaderboard button refreshes the board and opens it; the achievements
		// button below works the same way.
		Button(boardButton, leaders, "TriggerRefreshLeaderBoard");
		ShowHide(boardButton, board, extras);
		ShowHide(Go("Back", board), extras, board);
		GameObject achievements = Panel("Achievements", strip, false);
		AchievementsMananger earned = managers.AddComponent<AchievementsMananger>();
		earned.GridPanel = Go("Grid", achievements).transform;
		earned.GridPanel.gameObject.AddComponent<UIScrollView>();
		// Achievements get their own back-button field with key navigation, as do the high scores.
		earned.backBtn = Go("Back", achievements);
		earned.backBtn.AddComponent<UIKeyNavigation>();
		ShowHide(earned.backBtn, extras, achievements);
		GameObject earnedButton = Go("Achievements", extras);
		Button(earnedButton, earned, "TriggerRefreshAchievements");
		ShowHide(earnedButton, achievements, extras);
		ShowHide(Go("Back", extras), main, extras);

		// High scores (the table that a new entry opens on the next load).
		GameObject table = Panel("HighScoreUI", strip, false);
		HighScoreManager scores = managers.AddComponent<HighScoreManager>();
		// The high-score manager holds both the title screen and the table.
		scores.TitleScreen = title;
		scores.HighScoreUI = table;
		scores.GridPanel = Go("Grid", table).transform;
		scores.GridPanel.gameObject.AddComponent<UIScrollView>();
		scores.backBtn = Go("Back", table);
		scores.backBtn.AddComponent<UIKeyNavigation>();
		ShowHide(scores.backBtn, main, table);
		Button(Go("DeleteScores", table), scores, "DeleteAllHighScores");
		// Only games 0 and 2 get a High Scores button on the main menu.
		if (game != 1) ShowHide(Go("HighScores", main), table, main);

		// Quit's CloseGame sits on the main panel, not on the button.
		Button(Go("Quit", main), main.AddComponent<CloseGame>(), "ExitGame");

		// Screen-wide pieces.
		UITexture glow = Go("Glow", cam).AddComponent<UITexture>();
		FadeInOutBaseOnObjectsShown follow = glow.gameObject.AddComponent<FadeInOutBaseOnObjectsShown>();
		follow.texture = glow;
		// The glow fades with the main and extras panels and shows while either of them is shown.
		follow.ShowWhenOneOfTheseAreShowing = new[] { main, extras };
		HideObjIfNotCorrectPlatform platform = Go("Platform", cam).AddComponent<HideObjIfNotCorrectPlatform>();
		// Touch and keyboard hints; the touch hint starts inactive, and the component keeps one
		// set or the other per platform.
		platform.MobileObjs = new[] { Label("TouchHint", platform.gameObject, "TAP_TO_SELECT").gameObject };
		platform.OtherObjs = new[] { Label("KeyboardHint", platform.gameObject, "PRESS_ENTER").gameObject };
		platform.MobileObjs[0].SetActive(false);
		// The dev-build label carries HideIfNotDevBuild.
		Label("DevBuild", cam, "DEV BUILD").gameObject.AddComponent<HideIfNotDevBuild>();
		// The menu's music goes to the fade.
		FadeToBlack(cam, music);
	}

	static UIButton NewGame(GameObject go, MainMenuBackgroundController controller, ResetArcadeValuesBtn reset)
	{
		// ResetContinuing runs first, then the arcade reset when one is given. Callers append
		// further delegates, which run after these.
		UIButton button = Button(go, controller, "ResetContinuing");
		if (reset != null) button.onClick.Add(new EventDelegate(reset, "ResetTheArcadeValues"));
		return button;
	}

	static UISprite Toggle(string name, GameObject parent, MonoBehaviour target, string method)
	{
		// Each toggle starts on the Toggle_Off sprite.
		UISprite sprite = Sprite(name, parent, "Toggle_Off");
		Button(sprite.gameObject, target, method);
		return sprite;
	}

	static TriggerLevelLoad Loader(GameObject parent, string name, string level)
	{
		TriggerLevelLoad load = Go(name, parent).AddComponent<TriggerLevelLoad>();
		// Every Loader waits one second, half the LoadGame delay.
		load.levelName = level;
		load.delay = 1;
		return load;
	}

	/// <summary>
	/// Both lists are indexed by game 0 to 2, and any other number throws.
	/// </summary>
	static string Gallery(int game) { return new[] { "Scene_2_5_DragonsLair_Gallery", "Scene_3_3_DragonsLair2_AttractVideo", "Scene_4_4_SpaceAce_Gallery" }[game]; }
	static string WatchGame(int game) { return new[] { "Scene_2_4_DragonsLair_AttractVideo", "Scene_3_4_DragonsLair2_WatchGame", "Scene_4_3_SpaceAce_AttractVideo" }[game]; }
}

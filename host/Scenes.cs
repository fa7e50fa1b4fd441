/*
 * The scenes and prefabs the scripts load, built as the engine's editor would have saved them: only
 * the objects and inspector fields the scripts use, wired to each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public const string Splash = "Scene_0_Splash";
	/// <summary>
	/// Indexed by game number 0, 1 or 2: Folder, Prefix and TimingList must stay in the same order,
	/// since each game's scenes and timing file are found by that one index.
	/// </summary>
	static readonly string[] Folder = { "DragonsLair", "DragonsLair2", "SpaceAce" };
	static readonly string[] Prefix = { "Scene_2_", "Scene_3_", "Scene_4_" };

	/// <summary>
	/// With game 1 this gives Prefix[1] + 0_ + Folder[1] + _MainMenu, that is
	/// Scene_3_0_DragonsLair2_MainMenu; GamePlay and GameOver differ only in the digit and the
	/// suffix.
	/// </summary>
	public static string MainMenu(int game) { return Prefix[game] + "0_" + Folder[game] + "_MainMenu"; }
	public static string GamePlay(int game) { return Prefix[game] + "1_" + Folder[game] + "_GamePlay"; }
	public static string GameOver(int game) { return Prefix[game] + "2_" + Folder[game] + "_GameOver"; }

	/// <summary>The build settings' scene list: every scene the scripts load, in build order.</summary>
	public static readonly List<string> BuildList = new List<string>
	{
		Splash, "Scene_1_Download", "EmptyScene", "Scene_1_Redirect",
		MainMenu(0), GamePlay(0), GameOver(0), Tutorial, "Scene_2_4_DragonsLair_AttractVideo", "Scene_2_5_DragonsLair_Gallery",
		MainMenu(1), GamePlay(1), GameOver(1), "Scene_3_3_DragonsLair2_AttractVideo", "Scene_3_4_DragonsLair2_WatchGame",
		MainMenu(2), GamePlay(2), GameOver(2), "Scene_4_3_SpaceAce_AttractVideo", "Scene_4_4_SpaceAce_Gallery",
		"Build_TimingListScene", "Scene_VideoTest",
	};

	/// <summary>
	/// Templates keyed by short name, built in prefab mode so they sit outside every scene, never
	/// run and outlive scene loads. RegisterPrefabs must run before Build, because BuildGamePlay
	/// and BuildGameOver index this dictionary and a missing key throws.
	/// </summary>
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static void RegisterPrefabs()
	{
		prefabs.Clear();
		prefabs["VideoScene"] = MakePrefab("VideoScenePrefab", VideoScene);
		prefabs["VideoClip"] = MakePrefab("VideoClipPrefab", VideoClip);
		// One VideoClip template serves as both the dictionary entry BuildGameOver reads and the
		// object registered under this resource path.
		Resources.Register("Prefabs/VideoClipPrefab", prefabs["VideoClip"]);
		mixer = new UnityEngine.Audio.AudioMixer { name = "MasterMixer" };
		Resources.Register("Prefabs/BatsPrefab", MakePrefab("BatsPrefab", go => go.AddComponent<UISprite>().spriteName = "Bats"));
		Resources.Register("Prefabs/ScorePrefab", MakePrefab("ScorePrefab", ScoreRow));
		Resources.Register("Prefabs/AchievementPrefab", MakePrefab("AchievementPrefab", AchievementRow));
		Resources.Register("Prefabs/HighScorePrompt", MakePrefab("HighScorePrompt", Prompt));
		prefabs["GalleryItem"] = MakePrefab("GalleryItem", GalleryItem);
		prefabs["ActionView"] = MakePrefab("ActionView", ActionView);
	}

	public static void Build(string name)
	{
		// FindIndex gives the first game whose prefix starts the name, or -1:
		// Scene_3_1_DragonsLair2_GamePlay gives 1, Scene_1_Download gives -1. Each game >= 0 test
		// below runs before the GamePlay(game)-style call beside it, so -1 never indexes Prefix.
		int game = Array.FindIndex(Prefix, p => name.StartsWith(p));
		// The Debugger object is made first in every scene, so its behaviours get the lowest
		// creation order, and the engine sends them Start and Update ahead of the scene's own
		// behaviours.
		GameObject debugger = Go("Debugger");
		debugger.AddComponent<GUI_Debugger>();
		debugger.AddComponent<FPSDisplay>();
		debugger.AddComponent<Define>();
		// The first matching branch builds the scene; a name that matches none leaves only the
		// Debugger object.
		if (game >= 0 && name == GamePlay(game)) BuildGamePlay(game);
		else if (game >= 0 && name == MainMenu(game)) BuildMainMenu(game);
		else if (game >= 0 && name == GameOver(game)) BuildGameOver(game);
		else if (name == Tutorial) BuildTutorial();
		else if (game >= 0 && name == WatchGame(game)) BuildWatchGame(game);
		else if (game >= 0 && name == Gallery(game)) BuildGallery(game);
		else if (name == "Build_TimingListScene") BuildTimingList();
		else if (name == "Scene_1_Download") BuildDownload();
		else if (name == "Scene_VideoTest") Go("VideoTest").AddComponent<VideoTest>();
		else if (name == Splash) BuildSplash();
		else if (name == "Scene_1_Redirect") Go("Redirect").AddComponent<Redirect>();
		else if (name == "EmptyScene") Go("Loader").AddComponent<LoadSceneOnStart>();
	}

	// ------------------------------------------------------------------ kit
	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		// Every object is created active and only then switched off; behaviours added to an
		// inactive one later are woken only once it and its parents are active.
		if (!active) go.SetActive(false);
		return go;
	}

	static GameObject MakePrefab(string name, Action<GameObject> build)
	{
		// Prefab mode makes every GameObject created inside build a prefab, including the children
		// from Go, Label and Sprite: none of them is listed among scene objects or woken. The
		// finally restores the earlier mode even if build throws, so later scene objects aren't
		// made prefabs.
		bool was = Engine.PrefabMode;
		Engine.PrefabMode = true;
		try { var go = new GameObject(name); build(go); return go; }
		finally { Engine.PrefabMode = was; }
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Go(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Go(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UIButton Button(GameObject go, MonoBehaviour target, string method)
	{
		UIButton button = go.AddComponent<UIButton>();
		// The handler is named by a method-name string on target and is not checked here.
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static UIKeyBinding KeyBinding(GameObject go, KeyCode key, bool enabled)
	{
		UIKeyBinding binding = go.AddComponent<UIKeyBinding>();
		binding.keyCode = key;
		binding.enabled = enabled;
		return binding;
	}

	/// <summary>A pause button that opens the exit screen and a resume button on it, each bound to the key; the resume binding starts off.</summary>
	static UIKeyBinding[] PauseAndResume(GameObject pauseParent, GameObject exitScreen, MonoBehaviour target, string open, string close, KeyCode key)
	{
		GameObject pause = Go("PauseButton", pauseParent);
		GameObject resume = Go("Resume", exitScreen);
		Button(pause, target, open);
		Button(resume, target, close);
		// The pause binding starts enabled and the resume binding disabled, so at first only pause
		// answers the shared key; callers index the result as pause first, resume second.
		return new[] { KeyBinding(pause, key, true), KeyBinding(resume, key, false) };
	}

	static AudioSource Audio(string name, GameObject parent, float seconds)
	{
		AudioSource source = Go(name, parent).AddComponent<AudioSource>();
		// Length in samples is seconds times 44100 at 44100 Hz mono, truncated: 0.25 s gives 11025
		// samples.
		source.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		return source;
	}

	static UISprite[] Digits(string name, GameObject parent, int count)
	{
		// Makes count sprites named name0, name1 and so on, each showing Score_0:
		// Digits("ScoreDigit", parent, 7) gives ScoreDigit0 to ScoreDigit6.
		return Enumerable.Range(0, count).Select(i => Sprite(name + i, parent, "Score_0")).ToArray();
	}

	// ------------------------------------------------------------------ prefabs
	static GameObject VideoPanel(GameObject parent)
	{
		GameObject panel = Go("VideoPanel", parent);
		panel.AddComponent<MediaPlayerCtrl>();
		panel.AddComponent<Renderer>();
		return panel;
	}

	/// <summary>The plain clip: a video that plays, with nothing to press.</summary>
	static void VideoClip(GameObject go)
	{
		go.AddComponent<GeneralPlayVideoClip>().videoPanelMobile = VideoPanel(go);
	}

	static void VideoScene(GameObject go)
	{
		VideoController vc = go.AddComponent<VideoController>();
		// This finds a GeneralPlayVideoClip only if adding VideoController created one, which
		// AddComponent does for each RequireComponent type on it; otherwise clip is null and the
		// next line throws.
		vc.clip = go.GetComponent<GeneralPlayVideoClip>();
		vc.clip.videoPanelMobile = VideoPanel(go);
		vc.clipData = new VideoImporter.SceneData
		{
			name = "", mainVideo = "", mainDeath = "", mainGameOverVideo = "", RespawnVideoClip = "",
			actions = new List<VideoImporter.ActionData>(),
		};
		vc.UpFeedbackSprite = Sprite("UpFeedback", go, "Btn_Up");
		vc.DownFeedbackSprite = Sprite("DownFeedback", go, "Btn_Down");
		vc.LeftFeedbackSprite = Sprite("LeftFeedback", go, "Btn_Left");
		vc.RightFeedbackSprite = Sprite("RightFeedback", go, "Btn_Right");
		vc.AttackFeedbackSprite = Sprite("AttackFeedback", go, "Btn_Attack");
		vc.AnyFeedbackSprite = Sprite("AnyFeedback", go, "Btn_Any");
		// Each feedback GameObject is the sprite's own object, so showing or hiding it shows or
		// hides that sprite; only AnyFeedback starts hidden.
		vc.UpFeedback = vc.UpFeedbackSprite.gameObject;
		vc.DownFeedback = vc.DownFeedbackSprite.gameObject;
		vc.LeftFeedback = vc.LeftFeedbackSprite.gameObject;
		vc.RightFeedback = vc.RightFeedbackSprite.gameObject;
		vc.AttackFeedback = vc.AttackFeedbackSprite.gameObject;
		vc.AnyFeedback = vc.AnyFeedbackSprite.gameObject;
		vc.AnyFeedback.SetActive(false);
	}

	// ------------------------------------------------------------------ gameplay
	static readonly string[] TimingList = { "xml/DragonsLair", "xml/DragonsLair2", "xml/SpaceAce" };

	static void BuildGamePlay(int game)
	{
		GameObject root = Go("UI_Root");
		GameObject cam = Go("UI_Camera", root);

		VideoImporter importer = Go("VideoImporter", root).AddComponent<VideoImporter>();
		importer.FileToBeLoaded = TimingList[game];
		importer.VideoScenePrefab = prefabs["VideoScene"];
		importer.VideoClipParent = Go("VideoClips", cam).transform;
		importer.CreateVideoWhenDone = true;
		importer.GameCompleteScene = MainMenu(game);

		GameManager gm = Go("GameManager", root).AddComponent<GameManager>();
		gm.GameOverScene = GameOver(game);
		gm.ExitToLevel = MainMenu(game);

		gm.NormalOverlay = Go("NormalOverlay", cam);
		gm.score = Label("Score", gm.NormalOverlay, "0");
		gm.lives = Label("Lives", gm.NormalOverlay, "0");
		// Seven score digits and two lives digits; the cabinet overlay gets the same counts under
		// its own object, which starts inactive.
		gm.scoreSprites = Digits("ScoreDigit", gm.NormalOverlay, 7);
		gm.liveSprites = Digits("LivesDigit", gm.NormalOverlay, 2);
		gm.CabinetOverlay = Go("CabinetOverlay", cam, false);
		gm.CabinetScoreSprites = Digits("CabinetScoreDigit", gm.CabinetOverlay, 7);
		gm.CabinetLiveSprites = Digits("CabinetLivesDigit", gm.CabinetOverlay, 2);

		gm.ExitScreen_Editor = Go("ExitScreen", cam, false);
		// Joystick button 7 opens the exit screen through the pause binding and closes it through
		// the resume binding.
		UIKeyBinding[] bindings = PauseAndResume(cam, gm.ExitScreen_Editor, gm, "OpenExitScreen_Editor", "CloseExitScreen_Editor", KeyCode.JoystickButton7);
		gm.OpenScreenBinding_Editor = bindings[0];
		gm.CloseScreenBinding_Editor = bindings[1];
		Button(Go("ExitGame", gm.ExitScreen_Editor), gm, "ExitGame");
		gm.PickupObjects_Editor = Go("PickupObjects", gm.ExitScreen_Editor, false);
		// Range(1, 11) gives PickupType values 1 to 11, so value 0 gets no icon. Each icon is
		// named after its enum value and shows the sprite Pickup_ plus that name plus _Base.
		gm.PickupIcons_Editor = Enumerable.Range(1, 11)
			.Select(i => Sprite(((Define.PickupType)i).ToString(), gm.PickupObjects_Editor, "Pickup_" + (Define.PickupType)i + "_Base")).ToArray();
		gm.PickupText_Editor = Go("PickupText", gm.ExitScreen_Editor, false);
		gm.PickupText_Editor.AddComponent<UILabel>();
		gm.PickupText_Editor.AddComponent<I2.Loc.Localize>().SetTerm("DL2_MISSED_ITEMS");

		// Touch and cabinet controls: on-screen buttons with icons, a joystick, cabinet feedback lights.
		GameObject controls = Go("Controls", cam);
		AdjustPositonBaseOnSwipeEnabled layout = controls.AddComponent<AdjustPositonBaseOnSwipeEnabled>();
		layout.BtnPosition = new Vector3(0, -420, 0);
		layout.SwipePosition = new Vector3(0, -300, 0);
		// Order matters here: the cabinet light for moves[i] gets ActionKeyType i, so Up is 0 and
		// Attack is 4, and reordering this array changes which action each light answers to.
		string[] moves = { "Up", "Down", "Left", "Right", "Attack" };
		// DisableBtnIcons receives the Icon child of each button, not the buttons themselves, in
		// the order Up, Down, Left, Right, Attack.
		controls.AddComponent<DisableBtnIcons>().Icons = moves.Select(move =>
		{
			UISprite button = Sprite(move + "Button", controls, "Btn_" + move);
			Button(button.gameObject, gm, "On" + move);
			return Sprite("Icon", button.gameObject, "Icon_" + move);
		}).ToArray();
		NGUIJoyStick stick = Go("Joystick", controls).AddComponent<NGUIJoyStick>();
		stick.target = Sprite("Knob", stick.gameObject, "Joystick_Knob").transform;
		// The joystick drives the four directions; Attack has no joystick event here.
		stick.On_Holding_Up.Add(new EventDelegate(gm, "OnUp"));
		stick.On_Holding_Down.Add(new EventDelegate(gm, "OnDown"));
		stick.On_Holding_Left.Add(new EventDelegate(gm, "OnLeft"));
		stick.On_Holding_Right.Add(new EventDelegate(gm, "OnRight"));
		for (int i = 0; i < moves.Length; i++)
		{
			CabinetOverlayFeedback light = Go("Cabinet" + moves[i], gm.CabinetOverlay).AddComponent<CabinetOverlayFeedback>();
			light.type = (Define.ActionKeyType)i;
			light.sprite = light.gameObject.AddComponent<UISprite>();
			light.sprite.spriteName = "Cabinet_" + moves[i];
		}

		gm.GoodMoveBeep = Audio("GoodMoveBeep", root, 0.25f);
		gm.BadMoveBeep = Audio("BadMoveBeep", root, 0.25f);
	}

	// ------------------------------------------------------------------ game over
	static void BuildGameOver(int game)
	{
		GameObject root = Go("UI_Root");
		GameObject cam = Go("UI_Camera", root);
		// Unlike the gameplay scene, the game-over camera object carries a Camera component.
		cam.AddComponent<Camera>();
		GameOverManager over = Go("GameOver", root).AddComponent<GameOverManager>();
		over.GameOverPrefab = prefabs["VideoClip"];
		over.clipParent = Go("Clips", cam).transform;
		over._event = new EventDelegate(over, "TriggerGameOverVideo");
		over.CabinetOverlay = Go("CabinetOverlay", cam, false);
		// Both scene fields point at Scene_1_Redirect, which Build fills with just a Redirect
		// behaviour.
		over.gamePlayScene = over.mainMenuScene = "Scene_1_Redirect";
		over.ButtonsUI = Go("Buttons", cam);
		GameObject resume = Panel("Continue", over.ButtonsUI, false);
		GameObject quit = Panel("Quit", over.ButtonsUI, false);
		Button(resume, over, "ContinuePlaying");
		Button(quit, over, "QuitToMainMenu");
		over.Btns = new[] { resume, quit };
	}
}

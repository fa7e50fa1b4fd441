/*
 * Checks options, credits, the continue shield, menu navigation, on-screen and joystick controls
 * and fades through Play sessions, reading UI component state by object name. Menu(game) starts at
 * a game's main menu and clicks past the title, so most tests begin on the main menu. Settings
 * changed in options are checked in GameManager's statics, and again in the options screen after a
 * trip through gameplay and back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Options, credits, menus and navigation, touch and cabinet controls, fades (J11, J12, J13, J20, J21).</summary>
public class MenuTests
{
	/// <summary>
	/// Run returns the session, so callers can chain more commands onto Menu's result and dispose
	/// of it with using.
	/// </summary>
	static Play Menu(int game) { return new Play(game, Scenes.MainMenu(game)).Run("wait 0.5", "click Start", "wait 2.2"); }
	static string Sprite(Play play, string name) { return play.Get<UISprite>(name).spriteName; }

	[Fact]
	public void J11_OptionsFlipEachSettingAndItsSpriteAndReachPlay()
	{
		using Play play = Menu(0).Run("click Options", "wait 2.2");
		// Mode starts on. One click each then turns the four toggles off and the cabinet on.
		Assert.Equal("Toggle_On", Sprite(play, "Mode"));
		play.Run("click Mode", "click Difficulty", "click MoveBeeps", "click MoveGuide", "click ArcadeCabinet", "click LivesUp");
		Assert.Equal(GameManager.GameMode.Home, GameManager.CurrentGameMode);
		Assert.Equal(GameManager.Diffculty.Hard, GameManager.CurrentDiffculty);
		Assert.False(GameManager.DoingMoveBeeps || GameManager.ShowingMoveGuide);
		Assert.True(GameManager.ShowingArcadeCabient);
		foreach (string toggle in new[] { "Mode", "Difficulty", "MoveBeeps", "MoveGuide" })
			Assert.Equal("Toggle_Off", play.Get<UIButton>(toggle).normalSprite);
		Assert.Equal("Toggle_On", Sprite(play, "ArcadeCabinet"));
		// The lives label shows startingLives plus one: 4 shows "5" and 2 shows "3", as the next
		// test checks.
		Assert.Equal("5", play.Get<UILabel>("Lives").text);

		PlayerPrefsX.SetBool("DRAGONS_LAIR_HasCompletedTutorial", true);
		play.Run("click Back", "wait 2.2", "click Play", "wait 2.2", "click NewGame", "wait 2.6");
		// The cabinet overlay shows in gameplay, and Home mode's first scene is playing.
		Assert.True(play.Object("CabinetOverlay").activeSelf);
		Assert.Equal("Score_Cabinet_4", Sprite(play, "CabinetLivesDigit0"));
		Assert.Equal("S01Home - Opening", GameManager.ActiveVideoController.clipData.name);
		play.Run("wait 1", "key UpArrow");
		// With beeps off, a right key plays no good-move beep.
		Assert.False(GameManager.instance.GoodMoveBeep.isPlaying);

		// After exiting to the menu, the options screen still shows the changed settings.
		play.Run("key Escape", "click ExitGame", "wait 0.1", "wait 2.2", "click Options", "wait 2.2");
		Assert.Equal("Toggle_Off", Sprite(play, "Mode"));
		Assert.Equal("Toggle_On", Sprite(play, "ArcadeCabinet"));
		Assert.Equal("5", play.Get<UILabel>("Lives").text);
	}

	[Fact]
	public void LivesStepBetweenThreeAndFiveAndClamp()
	{
		using Play play = Menu(0).Run("click Options", "wait 2.2", "click LivesUp", "click LivesUp");
		// Two clicks up end at 4 and two clicks down end at 2, the ends of the range.
		Assert.Equal(4, GameManager.startingLives);
		Assert.Equal("5", play.Get<UILabel>("Lives").text);
		play.Run("click LivesDown", "click LivesDown");
		Assert.Equal(2, GameManager.startingLives);
		Assert.Equal("3", play.Get<UILabel>("Lives").text);
	}

	[Theory]
	[InlineData(0, "Dragon's Lair Creators\nAlan Marsh")]
	[InlineData(2, "Space Ace Creators\nAlan Marsh")]
	public void J12_CreditsShowTheGamesTextScrollAndRewind(int game, string text)
	{
		using Play play = Menu(game).Run("click Extras", "wait 2.2", "click Credits", "wait 2.2");
		Assert.StartsWith(text, play.Get<UILabel>("CreditsText").text);
		// Two DownArrow presses move the scrollbar to 0.4. Leaving and reopening the credits
		// resets it to 0.
		play.Run("key DownArrow", "key DownArrow");
		Assert.Equal(0.4f, play.Get<UIScrollBar>("ScrollBar").value, 3);
		play.Run("show ScrollBar");
		Assert.Contains("ScrollBar: scroll 0.4", play.Output);
		play.Run("click Back", "wait 2.2", "click Credits", "wait 1.1");
		Assert.Equal(0f, play.Get<UIScrollBar>("ScrollBar").value);
	}

	[Fact]
	public void J13_SplashWaitsThenOpensTheBuildsMenuWhoseTitleThornsAndPanelsAnimate()
	{
		using var play = new Play(1, Scenes.Splash);
		play.Run("wait 1");
		// Continue stays hidden on the splash screen within the first second.
		Assert.False(play.Object("Continue").activeSelf);
		play.Run("wait 1.1", "key Return", "wait 1.2");
		Assert.Equal(Scenes.MainMenu(1), Application.loadedLevelName);
		// The left thorns start near -2000, slide in while the title fades up, and settle at -960.
		Assert.InRange(play.Object("LeftThorns").transform.localPosition.x, -2000, -1900);
		play.Run("wait 1");
		Assert.Equal(1f, play.Get<UIPanel>("TitleUI").alpha);
		Assert.InRange(play.Object("LeftThorns").transform.localPosition.x, -1999, -961);
		play.Run("wait 1.1");
		Assert.Equal(new Vector3(-960, 0, 0), play.Object("LeftThorns").transform.localPosition);

		// Start fades the title panel out and moves the thorns to -1210 once the main menu is
		// fully shown.
		play.Run("click Start", "wait 0.5");
		Assert.InRange(play.Get<UIPanel>("TitleScreen").alpha, 0.01f, 0.99f);
		play.Run("wait 2");
		Assert.False(play.Object("TitleScreen").activeSelf);
		Assert.Equal(1f, play.Get<UIPanel>("MainMenu").alpha);
		Assert.Equal(new Vector3(-1210, 0, 0), play.Object("LeftThorns").transform.localPosition);

		// Play slides Panels one screen width to the left, to -1920, showing the options;
		// StartGame fades to black, then loads gameplay.
		play.Run("click Play", "wait 0.6");
		Assert.Equal(new Vector3(-1920, 0, 0), play.Object("Panels").transform.localPosition);
		Assert.True(play.Object("OptionsUI").activeSelf);
		play.Run("click StartGame", "wait 0.5");
		Assert.InRange(play.Get<UITexture>("FadeToBlack").alpha, 0.1f, 0.9f);
		play.Run("wait 1.6");
		Assert.Equal(Scenes.GamePlay(1), Application.loadedLevelName);
	}

	[Fact]
	public void TheMenuLaunchesTheSavedVolumesFliesBatsAndQuits()
	{
		using var play = new Play(0, Scenes.Splash);
		// The saved SFX level of -40 reaches the mixer at launch, and GetCurrentSFXVol reports it
		// as 0.5 while the background volume stays at 1.
		PlayerPrefs.SetFloat("SFX_Vol", -40);
		play.Run("wait 2.1", "key Return", "wait 1.3");
		Assert.True(play.Get<SetAudioSettingsOnLaunch>("AudioSettings").MasterMixer.GetFloat("SFX_Vol", out float sfx));
		Assert.Equal(-40f, sfx);
		Assert.Equal(0.5f, Define.GetCurrentSFXVol());
		Assert.Equal(1f, Define.GetCurrentBGVol());

		// One bat is flying 3 s in, within ±1600 on x, and it is gone 6.2 s later.
		play.Run("wait 3");
		Transform bats = play.Object("Bats").transform;
		Assert.Equal(1, bats.childCount);
		Assert.InRange(bats.GetChild(0).localPosition.x, -1600, 1600);
		play.Run("wait 6.2");
		Assert.Equal(0, bats.childCount);

		// Quit asks the engine to quit and first writes the high-score table to prefs.
		HighScoreManager.HighScores[0] = 777;
		play.Run("click Start", "wait 2.2", "click Quit");
		Assert.True(Engine.QuitRequested);
		Assert.Equal(777, PlayerPrefsX.GetIntArray("DRAGONS_LAIR_HighScores")[0]);
	}

	[Fact]
	public void GameOnesPlayOpensTheContinueShieldWhenASaveExistsConfirmMovesOnAndItsOwnBackReturns()
	{
		using Play play = Menu(1);
		// For game 1, a saved pickups array is enough for Play to show the continue shield.
		PlayerPrefsX.SetBoolArray("DL2_Pickups_PickedUp", new[] { false });
		play.Run("click Play", "wait 0.6");
		// While the shield shows, the panels stay put. Continue sets Continuing and slides them
		// on, and PlayBack slides them back.
		Assert.True(play.Object("ContinueShield").activeSelf);
		Assert.Equal(Vector3.zero, play.Object("Panels").transform.localPosition);
		play.Run("click Continue", "wait 0.6");
		Assert.True(Define.Continuing);
		Assert.Equal(new Vector3(-1920, 0, 0), play.Object("Panels").transform.localPosition);
		play.Run("click PlayBack", "wait 0.6");
		Assert.Equal(Vector3.zero, play.Object("Panels").transform.localPosition);
		play.Run("click Extras", "wait 2.2", "click Back", "wait 2.2");
		Assert.True(play.Object("MainMenu").activeSelf);
	}

	[Theory]
	[InlineData(0, "CurrentScene", "S05 - Ropes", "ContinueShield")]
	[InlineData(2, "SA_CurrentScene", "5", "ContinueShield")]
	[InlineData(2, "SA_CurrentScene", "1", "PlayMenu")]
	public void PlayOpensTheContinueShieldOnlyWhenAGameIsSaved(int game, string key, string scene, string shown)
	{
		using Play play = Menu(game);
		// The saved scene is written under each game's own key. For game 2, a saved scene of "1"
		// shows the play menu rather than the shield.
		PlayerPrefs.SetString(key, scene);
		play.Run("click Play", "wait 2.2");
		Assert.True(play.Object(shown).activeInHierarchy);
		Assert.Equal(1f, play.Get<UIPanel>(shown).alpha);
	}

	[Theory]
	[InlineData(-1, "MainMenu")]
	[InlineData(9, "Extras")]
	public void ALaterLoadSkipsTheTitleToTheMenuOrBackToExtras(int lastScene, string shown)
	{
		using var play = new Play(0, Scenes.MainMenu(0));
		play.Run("wait 0.5");
		Assert.True(play.Object("TitleScreen").activeSelf);
		// Startup is false after the first load, so loading the menu again skips the title screen.
		// lastSceneIndex -1 leads to the main menu, and 9 leads back to Extras.
		Assert.False(Define.Startup);
		Define.lastSceneIndex = lastScene;
		Application.LoadLevel(Scenes.MainMenu(0));
		play.Run("wait 2.3");
		Assert.False(play.Object("TitleScreen").activeSelf);
		Assert.True(play.Object(shown).activeSelf);
	}

	[Fact]
	public void J20_OnScreenButtonsAndTheJoystickActAsKeysAndTheCabinetLightsCopyTheGuide()
	{
		using var play = new Play(0, Scenes.GamePlay(0), s => { GameManager.ShowingArcadeCabient = true; GameManager.IgnoringSwipeActions = false; });
		play.Run("wait 1.5");
		// The touch controls are placed at y -300, and the guide Icon is hidden. The cabinet
		// lights copy the guide: Up is lit yellow while Right stays inactive.
		Assert.Equal(new Vector3(0, -300, 0), play.Object("Controls").transform.localPosition);
		Assert.False(play.Get<UISprite>("Icon").enabled);
		Assert.Equal(Color.yellow, play.Get<UISprite>("CabinetUp").color);
		Assert.Equal(Define.InactiveColor, play.Get<UISprite>("CabinetRight").color);
		// The on-screen Up button scores like the UpArrow key.
		play.Run("click UpButton");
		Assert.Equal(100, GameManager.currentScore);
		// Pressing and dragging by (8,1), mostly to the right, holds Right, and the later window
		// counts it as a key press.
		play.Run("wait 1.8", "call Joystick OnPress true", "call Joystick OnDrag 8,1");
		Assert.True(play.Get<NGUIJoyStick>("Joystick").Holding_Right);
		play.Run("call Joystick OnPress false", "wait 0.8");
		Assert.Equal(249, GameManager.currentScore);
	}

	[Fact]
	public void TheJoystickKnobStaysInRangeAndOnlyANearAxisDragHolds()
	{
		using var play = new Play(0, Scenes.GamePlay(0));
		NGUIJoyStick stick = play.Get<NGUIJoyStick>("Joystick");
		play.Run("call Joystick OnPress true");
		// Ten drags of (0,3) would move the knob to y 30. It stays at (0,30), and holds only Up.
		for (int i = 0; i < 10; i++) play.Run("call Joystick OnDrag 0,3");
		Assert.Equal(new Vector3(0, 30, 0), stick.target.localPosition);
		Assert.True(stick.Holding_Up && !stick.Holding_Left && !stick.Holding_Right && !stick.Holding_Down);
		// A diagonal drag of (-1,1) holds neither Up nor Left. Releasing recentres the knob.
		play.Run("call Joystick OnDrag -1,1");
		Assert.False(stick.Holding_Up || stick.Holding_Left);
		play.Run("call Joystick OnPress false");
		Assert.Equal(Vector3.zero, stick.target.localPosition);
	}

	[Fact]
	public void J21_FadesRunTheirCourseAndRemoveThemselves()
	{
		using var play = new Play(0, Scenes.Splash);
		// TriggerFadeOuts attaches a FadeManager; 0.5 s in, the text is part-faded.
		play.Run("call Logo TriggerFadeOuts", "wait 0.5");
		Assert.NotNull(play.Object("LogoText").GetComponent<FadeManager>());
		Assert.InRange(play.Get<UISprite>("LogoText").color.r, 0.1f, 0.9f);
		// Once the fade is done, the picture has reached FadedOut and the text's FadeManager has
		// removed itself.
		play.Run("wait 0.7");
		Assert.Equal(Define.FadedOut, play.Get<UITexture>("LogoPicture").color);
		Assert.Null(play.Object("LogoText").GetComponent<FadeManager>());
		// A 0.5 s fade-in takes the renderer's _Alpha to 1, while the black fade ends fully opaque
		// with the music silent.
		FadeManager.TriggerFadeIn(play.Object("LogoPicture"), play.Get<Renderer>("LogoPicture"), 0.5f);
		play.Run("call FadeToBlack TriggerFade", "wait 1.1");
		Assert.Equal(1f, play.Get<Renderer>("LogoPicture").material.GetFloat("_Alpha"), 1);
		Assert.Equal(1f, play.Get<UITexture>("FadeToBlack").alpha);
		Assert.Equal(0f, play.Get<AudioSource>("Music").volume);

		// After Start, the menu's glow is mid-fade at 1.5 s and fully shown a second later.
		play.Run("wait 1", "key Return", "wait 1.2", "click Start", "wait 1.5");
		Assert.InRange(play.Get<UITexture>("Glow").alpha, 0.1f, 0.9f);
		play.Run("wait 1");
		Assert.Equal(1f, play.Get<UITexture>("Glow").alpha);
	}
}

/*
 * Drives the options screen: each toggle flips a GameManager setting and repaints its switch
 * sprite. The lives buttons step through a fixed list of starting lives. Start repaints every
 * switch from current GameManager values, so the screen reflects earlier choices. Lives are stored
 * one below what is shown, so the label adds one.
 */
using UnityEngine;

public class OptionSettings : MonoBehaviour {
	public UISprite MoveBeepsSprite;
	public UISprite ModeGuideSprite;
	public UISprite ArcadeCabSprite;
	public UISprite ModeSprite;
	public UISprite DiffSprite;
	
	
	
	public UILabel CurrentMaxLivesCount;
	/// <summary>
	/// Starting lives choices, shown on screen as 3 and 5.
	/// </summary>
	public static int[] LivesOptions = new int[]{2, 4}; // make sure to do +1 when showing on screen
	/// <summary>
	/// Static, so the chosen index persists when the screen is reloaded in the same session.
	/// </summary>
	public static int CurrentLiveOptionsIndex = 0; // index



	// Use this for initialization
	public void Start () {
		
		UpdateAllButtons();
	}


	public void UpdateAllButtons()
	{
		ModeSprite.spriteName = GameManager.CurrentGameMode == GameManager.GameMode.Arcade ? "Toggle_On" : "Toggle_Off";
		// Setting normalSprite too keeps the button from switching back to its old sprite when it
		// returns to its normal state.
		ModeSprite.GetComponent<UIButton>().normalSprite = ModeSprite.spriteName;
		
		
		// The difficulty switch is optional here; screens without DiffSprite skip it.
		if(DiffSprite != null) {
			
			DiffSprite.spriteName = GameManager.CurrentDiffculty == GameManager.Diffculty.Easy ? "Toggle_On" : "Toggle_Off";
			DiffSprite.GetComponent<UIButton>().normalSprite = DiffSprite.spriteName;
		}
		
		
		MoveBeepsSprite.spriteName = GameManager.DoingMoveBeeps ? "Toggle_On" : "Toggle_Off";
		MoveBeepsSprite.GetComponent<UIButton>().normalSprite = MoveBeepsSprite.spriteName;
		
		
		ModeGuideSprite.spriteName = GameManager.ShowingMoveGuide ? "Toggle_On" : "Toggle_Off";
		ModeGuideSprite.GetComponent<UIButton>().normalSprite = ModeGuideSprite.spriteName;
		
		
		ArcadeCabSprite.spriteName = GameManager.ShowingArcadeCabient ? "Toggle_On" : "Toggle_Off";
		ArcadeCabSprite.GetComponent<UIButton>().normalSprite = ArcadeCabSprite.spriteName;

		CurrentMaxLivesCount.text = (GameManager.startingLives + 1).ToString();
	}
	
	
	public void ToggleMode()
	{
		
		// Arcade shows as Toggle_On and Home as Toggle_Off.
		if(GameManager.CurrentGameMode == GameManager.GameMode.Arcade)
		{
			GameManager.CurrentGameMode = GameManager.GameMode.Home;
		}
		else
		{
			GameManager.CurrentGameMode = GameManager.GameMode.Arcade;
		}
		
		ModeSprite.spriteName = GameManager.CurrentGameMode == GameManager.GameMode.Arcade ? "Toggle_On" : "Toggle_Off";
		ModeSprite.GetComponent<UIButton>().normalSprite = ModeSprite.spriteName;
		
	}
	public void ToggleDifficulty()
	{
		// Easy shows as Toggle_On and Hard as Toggle_Off.
		if(GameManager.CurrentDiffculty == GameManager.Diffculty.Easy)
		{
			GameManager.CurrentDiffculty = GameManager.Diffculty.Hard;
		}
		else
		{
			GameManager.CurrentDiffculty = GameManager.Diffculty.Easy;
		}
		DiffSprite.spriteName = GameManager.CurrentDiffculty == GameManager.Diffculty.Easy ? "Toggle_On" : "Toggle_Off";
		DiffSprite.GetComponent<UIButton>().normalSprite = DiffSprite.spriteName;
		
	}
	public void ToggleMoveBeeps()
	{
		
		GameManager.DoingMoveBeeps = !GameManager.DoingMoveBeeps;
		MoveBeepsSprite.spriteName = GameManager.DoingMoveBeeps ? "Toggle_On" : "Toggle_Off";
		MoveBeepsSprite.GetComponent<UIButton>().normalSprite = MoveBeepsSprite.spriteName;
		
	}
	public void ToggleMoveGuide()
	{
		
		GameManager.ShowingMoveGuide = !GameManager.ShowingMoveGuide;
		ModeGuideSprite.spriteName = GameManager.ShowingMoveGuide ? "Toggle_On" : "Toggle_Off";
		ModeGuideSprite.GetComponent<UIButton>().normalSprite = ModeGuideSprite.spriteName;
		
	}
	public void ToggleArcadeCabient()
	{
		
		GameManager.ShowingArcadeCabient = !GameManager.ShowingArcadeCabient;
		ArcadeCabSprite.spriteName = GameManager.ShowingArcadeCabient ? "Toggle_On" : "Toggle_Off";
		ArcadeCabSprite.GetComponent<UIButton>().normalSprite = ArcadeCabSprite.spriteName;
		
	}

	public void IncreaseLives()
	{
		CurrentLiveOptionsIndex++;


		// Clamped at the last entry: from index 1, another press keeps 4 lives, shown as 5.
		if (CurrentLiveOptionsIndex >= LivesOptions.Length) {
			CurrentLiveOptionsIndex = LivesOptions.Length-1;	
		}


		// From index 0, one press moves to index 1, giving 4 starting lives and the label 5.
		GameManager.startingLives = LivesOptions [CurrentLiveOptionsIndex];



		CurrentMaxLivesCount.text = (GameManager.startingLives+1).ToString();
	}

	public void DecreaseLives()
	{


		CurrentLiveOptionsIndex-- ;

		// Clamped at index 0: a press there keeps 2 lives, shown as 3.
		if(CurrentLiveOptionsIndex < 0)
		{
			CurrentLiveOptionsIndex = 0;	
		}
		
		
		GameManager.startingLives = LivesOptions [CurrentLiveOptionsIndex];



		CurrentMaxLivesCount.text = (GameManager.startingLives+1).ToString();

	}
}

/*
 * Loads one VideoImporter.ActionData record into a set of editor widgets, and lets the record's
 * start and end times be shifted together. SetData writes text fields through the UIInput on each
 * label's object, selects the popup values, and switches on the toggle whose array index equals
 * each listed key's enum value. Which extra key lists are applied depends on Define.CurrentGame.
 * AdjustTime reads the label text back, so it works on whatever value was last loaded or typed.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideoQuestActionData : MonoBehaviour {
	
	// INPUT FIELDS
	public UIPopupList flags;
	public UIPopupList difficulty;
	public UIPopupList pickupType;
	public UILabel startTime;
	public UILabel endTime;
	public UILabel score;
	public UILabel goToSceneOnComplete;
	public UILabel GoToSceneOnDeath;
	public UILabel GoToSceneOnPickup;
	public UILabel GoToSceneOnMiss;
	public UILabel CheckPointScene;
	public UILabel DeathClip;
	public UILabel GameOverClip;
	public UILabel PickupClip;
	public UILabel jumpPointTime;
	public UILabel[] deathKeyVideos;
	
	public UIToggle[] displayMoves;
	public UIToggle[] CorrectMoves;
	public UIToggle[] pickupMoves;
	public UIToggle[] altSceneMoves;
	public UIToggle[] deathOnKeys;
	
	/// <summary>
	/// Only SetData sets this, and only when the current game is SPACE_ACE; for any other game it
	/// keeps its previous value.
	/// </summary>
	[HideInInspector]
	public bool ignoreOnReverse;
	
	public void SetData( VideoImporter.ActionData temp_action )
	{
		flags.value = temp_action.flags;
		// Text goes through the UIInput component on each label's object, so every label used here
		// needs a UIInput beside it.
		startTime.gameObject.GetComponent<UIInput>().value = temp_action.startFrame.ToString();
		endTime.gameObject.GetComponent<UIInput>().value = temp_action.endFrame.ToString();
		score.gameObject.GetComponent<UIInput>().value = temp_action.score.ToString();
		goToSceneOnComplete.gameObject.GetComponent<UIInput>().value = temp_action.GoToSceneOnComplete;
		GoToSceneOnDeath.gameObject.GetComponent<UIInput>().value = temp_action.GoToSceneOnDeath;
		GoToSceneOnPickup.gameObject.GetComponent<UIInput>().value = temp_action.GoToSceneOnPickup;
		GoToSceneOnMiss.gameObject.GetComponent<UIInput>().value = temp_action.GoToSceneOnMiss;
		CheckPointScene.gameObject.GetComponent<UIInput>().value = temp_action.checkpt;
		DeathClip.gameObject.GetComponent<UIInput>().value = temp_action.deathClip;
		GameOverClip.gameObject.GetComponent<UIInput>().value = temp_action.GameOverClip;
		PickupClip.gameObject.GetComponent<UIInput>().value = temp_action.PickupClip;
		pickupType.value = temp_action.pickupType.ToString();
		
		if( Define.CurrentGame == Define.CurrentGameType.SPACE_ACE )
		{
			ignoreOnReverse = temp_action.ignoreOnReverse;
		}
		
		
		// The item list is rebuilt before the value is set, so the enum's ToString result, such as
		// "HARD", matches an entry.
		difficulty.items = new List<string>(new string[] { "EASY", "HARD", "ALL" });
		difficulty.value = temp_action.difficulty.ToString();


		// A key's enum value is used as the toggle index, so a key whose value is 2 turns on
		// displayMoves[2]. NONE is skipped, and toggles are only switched on here, never cleared.
		for(int i = 0; i < temp_action.displayMoves.Count; i++)
		{

			if( temp_action.displayMoves[ i ] != Define.ActionKeyType.NONE )
				displayMoves[ (int)temp_action.displayMoves[ i ] ].value = true;
			
		}

		for(int i = 0; i < temp_action.correctKeys.Count; i++)
		{
			if( temp_action.correctKeys[ i ] != Define.ActionKeyType.NONE )
				CorrectMoves[ (int)temp_action.correctKeys[ i ] ].value = true;
		}

		// Pickup toggles apply only for DRAGONS_LAIR_2 and alternate-scene toggles only for
		// SPACE_ACE. Any other game type skips both lists.
		if( Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2 )
		{		
			for(int i = 0; i < temp_action.pickupKeys.Count; i++)
			{
				if( temp_action.pickupKeys[ i ] != Define.ActionKeyType.NONE )
					pickupMoves[ (int)temp_action.pickupKeys[ i ] ].value = true;
			}
		}
		else if( Define.CurrentGame == Define.CurrentGameType.SPACE_ACE )
		{
		
			for(int i = 0; i < temp_action.altSceneKeys.Count; i++)
			{
				if( temp_action.altSceneKeys[ i ] != Define.ActionKeyType.NONE )
					altSceneMoves[ (int)temp_action.altSceneKeys[ i ] ].value = true;
			}
		
		}
		
		for(int i = 0; i < temp_action.deathKeys.Count; i++)
		{
			if( temp_action.deathKeys[ i ] != Define.ActionKeyType.NONE )
				deathOnKeys[ (int)temp_action.deathKeys[ i ] ].value = true;
		}
		// Videos are matched by list position, not by key value, so the record must not hold more
		// entries than deathKeyVideos has labels.
		for(int i = 0; i < temp_action.deathKeyVideos.Count; i++)
		{
			deathKeyVideos[ i ].gameObject.GetComponent<UIInput>().value = temp_action.deathKeyVideos[ i ];
		}
		
	}
	
	/// <summary>
	/// Shifts start and end by the same amount and clamps each one to zero on its own. For example,
	/// start 1.5 and end 4 shifted by -2 give start 0 and end 2. Both values are parsed first, so
	/// non-numeric text throws before either field changes.
	/// </summary>
	public void AdjustTime( float timeToAdjust )
	{
		float tempStart = float.Parse( startTime.text );
		float tempEnd = float.Parse( endTime.text );
		
		
		if( ( tempStart + timeToAdjust ) < 0.0f  )
		{
			startTime.GetComponent<UIInput>().value = "0";
		}
		else
		{
			startTime.GetComponent<UIInput>().value = ( tempStart + timeToAdjust ).ToString();
		}
		
		if( ( tempEnd + timeToAdjust ) < 0.0f  )
		{
			endTime.GetComponent<UIInput>().value = "0";
		}
		else
		{
			endTime.GetComponent<UIInput>().value = ( tempEnd + timeToAdjust ).ToString();
		}
	}
}

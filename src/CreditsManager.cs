/*
 * Each time the panel is enabled, fills the credits label with a heading chosen by the current
 * game plus a fixed name list. It then waits for the scroll view to become active and rewinds it.
 * Vertical input scrolls it every frame.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : MonoBehaviour {
	public UILabel credits;
 

	public void OnEnable()
	{

		if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE) {
			credits.text = "Space Ace Creators";
		
		 
		} else {
			credits.text = "Dragon's Lair Creators";
		}
		credits.text += "\nAlan Marsh\nBetty Crane\nCarl Denton\nDiana Reyes\n\nDevelopment Team:\nEvan Holt\nFiona Lark\nGreg Mills\nHana Quist\nIvan Rowe\nJune Sato\nKarl Tepper\nLena Voss\nMarc Wylie\nNora Yates\nOwen Zane \n\n Vr 2.0.0";
		
    	StartCoroutine(TriggerResetPanel());
	}
    
	public void ResetGridPanel()
	{
		GetComponentInChildren<UIScrollView>().ResetPosition();

	}

    public IEnumerator TriggerResetPanel()
	{
		while(!NGUITools.GetActive(GetComponentInChildren<UIScrollView>()))
		{
			yield return 0;
		}
		ResetGridPanel();
	}
	


	// Update is called once per frame
	public void Update () {
		float axis = 0;
		if( (axis = Input.GetAxis("Vertical")) != 0 )
		{
			// Up input lowers the scrollbar value; with axis 1 and a scroll wheel factor of 0.5 it
			// drops by 0.2 per frame.
			GetComponentInChildren<UIScrollBar>().value -= axis / (10 * GetComponentInChildren<UIScrollView>().scrollWheelFactor);
		}

	}
}

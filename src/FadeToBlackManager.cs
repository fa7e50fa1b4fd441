/*
 * Fades a full-screen texture from transparent to opaque while lowering the audio volume to zero.
 * It runs through the static instance set in Start, and TriggerFade does nothing before that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeToBlackManager : MonoBehaviour {

	public static FadeToBlackManager _instance;

	public AudioSource audioclip;

	public UITexture texture;

	public float duration = 1.0f;

	public void Start ()
	{
		_instance = this;
	}
	public static void TriggerFade ()
	{
		if (_instance != null)
		{
			_instance.StartCoroutine (_instance.FadeToBlack());
		}
	}
	
	public IEnumerator FadeToBlack()
	{
		float t = 0.0f;
		
		texture.alpha = 0;
		texture.enabled = true;
		
		while (t < 1.0f)
		{
			t += Time.deltaTime / duration;
			// SmoothStep eases both ends of the fade. The texture stays opaque afterwards, because
			// nothing here turns it back off.
			texture.alpha = Mathf.SmoothStep(0, 1, t);
			if(audioclip)	audioclip.volume = Mathf.SmoothStep(1f,0f,t);
			yield return 0;
		}
		yield return 0;
	}
}

/*
 * Reads the saved SFX and background volumes, using 0 when a key is missing. It stores them in
 * Define and applies them to the mixer parameters with the same names.
 */
using UnityEngine;

public class SetAudioSettingsOnLaunch : MonoBehaviour {
	
	public UnityEngine.Audio.AudioMixer MasterMixer;
	
	public void Start () 
	{
		Define.SFX_VolumeLevel = (PlayerPrefs.HasKey("SFX_Vol")) ? PlayerPrefs.GetFloat("SFX_Vol") : 0;
		Define.BG_VolumeLevel = (PlayerPrefs.HasKey ("Background_Vol")) ? PlayerPrefs.GetFloat("Background_Vol") : 0;
		
		MasterMixer.SetFloat("SFX_Vol", Define.SFX_VolumeLevel);
		MasterMixer.SetFloat("Background_Vol",Define.BG_VolumeLevel);
	}
}

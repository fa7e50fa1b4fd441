using UnityEngine;

using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(AudioSource))]
public class GeneralPlayVideoClip : MonoBehaviour
{
	// A Texture object reference.
	public UITexture		_texture;

	// The AudioSource object reference.
	public AudioSource		audio;

	public enum LoadingProcess
	{
		StreamFromFile,
		File,
		Web,
		Resource
	}

	public bool DoFadeOut = false;
	public bool DoFadeIn = false;
	Renderer renderer = null;
	
	public bool 			playOnStart		= false;
	public bool 			loop			= false;
	
	public LoadingProcess 	loadProcess		= LoadingProcess.StreamFromFile;
	public 	bool 			PreLoadStream	= true;
	bool 					streamReady		= false;
	public string 			url				= string.Empty;
	public string 			MP4_Path = string.Empty;
	private bool			StartedPlaying  = false;

	public GameObject videoPanel;
	
	public bool 	NeedsToReload				= false;

	// The Game Object containing the Media Player for mobile devices
	public GameObject videoPanelMobile;
	
	private bool RespawnToSceneWhenClipFinishes = false;
	private string NextScene = null;

	// The Event to trigger after
	public List<EventDelegate> onFinishedPlayingVideoClip = new List<EventDelegate>();

	/*
	 DeathClip: The video responsible for the ultimate death of the Bumblimg character.
	 RespawnScene: Similiar to respawn but loads the respawn scene instead of triggering a video
	*/
	public bool isDeathClip = false;
	public bool isRespawnScene = false;

	public float FadeOutDur		= 1.0f;
	public float FadeOutOffset	= 0.35f;

	MediaPlayerCtrl		MobileVideo		= null;

	public static bool useSDCardPath = true;
	
	// Flip Video Clips to account for LA settings
	[HideInInspector]
	public bool flip = false;
	
	bool PlayedTheClip = false;

	public float elapsed_time = 0;
	public bool GameOverClip = false;

	// Offset for making videos pause before they actually end (keeping them from switching videos too early)
	public const float pauseOffset = 0.25f; // added evenly on each side
	
	public const float GameOverPauseOffset = 0.25f;

	// Flag to trigger the finish callback event before we pause the video
	public bool TriggerOnFinishwhenPaused = false;
	
	// Equivilent to pausewhencompleted, Bumbling usually needs this when the user pauses the game 
	// Forces the game to pause the video so the next thing can happen (Mostly applicable to lost ball in bumbling)
	[HideInInspector]
	public bool ForcePaused = false;

	// Flag to make the video clip delete itself after fully playing
	public bool KillWhenDonePlaying = false;
	// Flag used to mark when the video has been watched fully (used for tutorials)
	public bool HasFinishedPlaying = false;
	
	// Flag to stop double destruction of the clip
	bool beingDestroyed = false;
	
	/*
	 This function called once when video starts, gets references to all assets and prepares clip
	 to be played later on 
	*/
	public void Start()
	{
		InitVideo();
	}

	public void InitVideo()
	{
		if (_texture == null)
		{
			_texture = gameObject.GetComponent<UITexture>();
		}
		if (audio == null)
		{
			audio = gameObject.GetComponent<AudioSource>();
		}

		if (!Define.DoingFromStreamedAssetsFolder)
		{
			GUI_Debugger.PrintScreenNoExtraData("==== Found File: " + System.IO.File.Exists(Define.androidDataPath + "/" + MP4_Path) + " ====");
			MP4_Path = "file://" + Define.androidDataPath + "/" + MP4_Path;
		}
		else
		{
			GUI_Debugger.PrintScreen("Play Video: " + MP4_Path);
		}

		renderer = videoPanelMobile.GetComponent<Renderer>();
		renderer.material.SetFloat("_Alpha", (DoFadeIn) ? 0.0f : 1.0f);

		MobileVideo = videoPanelMobile.GetComponent<MediaPlayerCtrl>();
		MobileVideo.m_strFileName = MP4_Path;
		MobileVideo.m_bAutoPlay = playOnStart;
		MobileVideo.m_bLoop = loop;
		MobileVideo.OnEnd = new MediaPlayerCtrl.VideoEnd(this.OnFinishedPlayingVideoClip);

		MobileVideo.flip = flip;
		if (PreLoadStream)
		{
			LoadStream();
		}
	}
	
	/*
	 This function resettings variables on the reusable video (so next time we ask
	 for this script, its fresh
	*/
	public void ClearVideo()
	{
		// Clear the texture
		_texture.mainTexture = null;
		
		// Remove the audio clip
		audio.clip = null;
		
		MobileVideo.UnLoad();
	}
	
	public void OnDestroy()
	{
		ClearVideo();
	}
	
	public void OnApplicationQuit()
	{
		ClearVideo();
	}
	
	public void Update()
	{
		if(StartedPlaying && !ForcePaused)
		{
			if(pauseOnComplete)
			{
				PauseWhenCompeleted();
			}
			else if(!Playing())
			{
				OnFinishedPlayingVideoClip();
				StartedPlaying = false;
			}
		}
	}
	
	// Function to load the clip from file so we can play it no delay later
	public bool LoadStream(bool playWhenDone = false)
	{
		GUI_Debugger.PrintScreenNoExtraData("Loading Stream");
		LoadVideoFromFile(playWhenDone);
		return streamReady;
	}
	
	public void LoadVideoFromFile(bool playWhenDone = false)
	{
		MobileVideo.Stop();
		MobileVideo.UnLoad();
		MobileVideo.Load(MP4_Path);
		
		streamReady = true;
		
		if (playWhenDone || playOnStart)
		{
			PlayClip();
		}
	}
	
	bool PlayClip()
	{
		StartedPlaying = true;
		_texture.enabled = true;

		if (DoFadeIn)
		{
			TriggerFadeIn();
		}

		videoPanelMobile.SetActive(true);
		
		MobileVideo.Play();
		GUI_Debugger.PrintScreen("PLAYING THE FILE: " + MP4_Path);
		return true;
	}

	// Function to play the loaded video. 
	public bool	pauseOnComplete = true;
	public bool PlayVideoClip()
	{
		System.GC.Collect();
		
		if(!streamReady)
		{
			PlayedTheClip = LoadStream(_texture.enabled = true);
		}
		else
		{
			PlayedTheClip = PlayClip();
		}
		
		return PlayedTheClip;
	}

	public float GetClipDuration()
	{
		return MobileVideo.GetDuration();
	}

	public void JumpVideo(int position)
	{
		MobileVideo.SeekTo(position);
	}
	
	public void PauseWhenCompeleted()
	{
		HasFinishedPlaying = true;
	}
	
	public void PauseVideo()
	{
		videoPanelMobile.SetActive(false);
		
		MobileVideo.Pause();
		
		if(TriggerOnFinishwhenPaused)
		{
			pauseOnComplete = false;
		}
	}
	
	public void ForcePauseVideo()
	{
		MobileVideo.Pause();
		ForcePaused = true;
	}
	
	public void ForceUnPauseVideo()
	{
		MobileVideo.Play();
		ForcePaused = false;
	}
	
	public bool Playing()
	{
		return (MobileVideo.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED);
	}

	public void TriggerFadeIn()
	{
		if (Define.IsPlatformPC())
		{
			FadeManager.TriggerFadeIn(gameObject, _texture, FadeOutDur);
		}
		else
		{
			FadeManager.TriggerFadeIn(gameObject, renderer, FadeOutDur);
		}
	}

	public void TriggerFadeOut()
	{
		if (Define.IsPlatformPC())
		{
			FadeManager.TriggerFadeOut(gameObject, _texture, FadeOutDur);
		}
		else
		{
			FadeManager.TriggerFadeOut(gameObject, renderer, FadeOutDur);
		}
	}

	public void SetupNextScene(string _scene)
	{
		NextScene = _scene;
		RespawnToSceneWhenClipFinishes = true;
	}

	// Function to notify when the video is finished playing (loop order handled by the VideoImportmanager)
	public void OnFinishedPlayingVideoClip()
	{
		HasFinishedPlaying = true;

		// Destroy the the clip if it needs to be
		if (KillWhenDonePlaying)
		{
			StartCoroutine(WaitingToBeDestroyed());
		}
		else
		{
			if (isDeathClip)
			{
				// If we die, load death scene, reset level
				GameManager.DoingGameOver = false;//reset check bool

				//Arcade
				Application.LoadLevel(GameManager.instance.GameOverScene);
				if(Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)//just to make sure
				{
					//Achievement for losing all lives playing the Arcade
					if(Define.bumblingIntact)
					{
						AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLairAchievement.ACH02_BUMBLINGKNIGHT);
					}

					//Achievement for viewing the Lair on Arcade's XML
					if (name == "CurrentVideoClip_DragonsLair/S22D2.mp4")
					{
						AchievementsMananger.CompletedAchievement((int)AchievementsMananger.DragonsLairAchievement.ACH12_EATME);
					}
				}
				StartCoroutine(WaitingToBeDestroyed());
			}
			else
			{
				// Else, play our next series of videos, and if there are any events related to this video clip, fire them off
				for (int i = 0; i < onFinishedPlayingVideoClip.Count; i++)
				{
					onFinishedPlayingVideoClip[i].Execute();
				}

				// if we due for a respawn, trigger the function immediately, so this should be at the end of execution
				if (RespawnToSceneWhenClipFinishes)
				{
					if (isRespawnScene)
					{
						string root = VideoImporter.GetSceneRoot(NextScene);
						VideoImporter.CreateNextScene(NextScene, false, (GameManager.FlippedScenes.ContainsKey(root)) ? GameManager.FlippedScenes[root] : false);
					}
					else
					{
						if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR)
						{
							// Plays next scene either attached to the arcade or by file
							GameManager.CurrentSceneName = (GameManager.CurrentGameMode == GameManager.GameMode.Arcade && VideoImporter.DoingXMLSceneList) ? NextScene : GameManager.GetNextArcadeScene();

							VideoImporter.CreateNextScene(GameManager.CurrentSceneName, false, false);
							GameManager.SaveGame();
						}
						else if (Define.CurrentGame == Define.CurrentGameType.DRAGONS_LAIR_2)
						{
							string root = VideoImporter.GetSceneRoot(NextScene);
							VideoImporter.CreateNextScene(NextScene, false, (root != "4" && GameManager.FlippedScenes.ContainsKey(root)) ? GameManager.FlippedScenes[root] : false);
						}
						else if (Define.CurrentGame == Define.CurrentGameType.SPACE_ACE)
						{
							VideoImporter.CreateNextScene(NextScene, false, false);
						}
					}

					// We're obviously don't need the respawner anymore..kill our self
					Destroy(gameObject);
				}
			}
		}
	}
	
	/*
	 Void to return and to avoid call order issues when destroying objects
	*/
	public IEnumerator WaitingToBeDestroyed()
	{
		if (!beingDestroyed)
		{
			beingDestroyed = true;
			Destroy(gameObject);
			yield return 0;
		}
		else
		{
			yield return 0;
		}
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// Runs a timed tutorial over a video. It loads subtitle keyframes from an XML resource, counts
/// video play time, and checks directional or attack input against the current keyframe's window. A
/// correct input marks the keyframe passed. A wrong input, or a window that ends unpassed, swaps
/// the video for that keyframe's death clip. Subtitle text, alpha and prompt icons follow the
/// current keyframe every frame, and after FinishedDeathClip the tutorial scene is reloaded.
/// </summary>
public class TutorialManager : MonoBehaviour {
	
	
	//STATIC
	public static bool HasCompletedTutorial = false;	
	
	
	//publics
	public int 						subtitle_Index = 0;
	/// <summary>
	/// Keyframes in file order; subtitle_Index points at the one being checked, and startTime and
	/// endTime are seconds compared against TimePased.
	/// </summary>
	public List<SubTitle> 			current_subtitles = new List<SubTitle>();
	
	public I2.Loc.Localize			subtitleKey;
	public UILabel					subtitleLabel;
	
	public string 					xmlpath = string.Empty;
	public Transform 				clipParent;
	public string 					TutoiralClip = "DragonsLair/Tutorial.mp4";
	[HideInInspector]
	public GameObject 				clipObj;
	
	public EventDelegate 			OnVideoFinishedPlaying;
	public EventDelegate 			OnPlayerFailed;
	
	public GameObject 				exitScreen;
	/// <summary>
	/// Seconds of video played; it advances only while the clip reports Playing, so pauses do not
	/// use up a keyframe window.
	/// </summary>
	public float 					TimePased = 0f;
	public bool 					keyframeActive = false;
	public bool 					keyframePassed = false;
	public bool 					doingDeathClip = false;
	public bool 					failedAction = false;
	public bool 					showingSubtitles = false;
	public UISprite					_UpIcon;
	public UISprite					_DownIcon;
	public UISprite					_LeftIcon;
	public UISprite					_RightIcon;
	public UISprite					_AttackIcon;
	
	public UILabel timer;
	
	public TriggerLevelLoad _reloadScene;
	
	/// <summary>
	/// Subtitle fade level from 0 to 1; with _alpha_dur at 0.35, a full fade takes 0.35 seconds.
	/// </summary>
	private float _alpha_t = 0f;
	private float _alpha_dur = 0.35f;
	
	/// <summary>
	/// Set by FinishedDeathClip so that the next CreateTutorialClip reloads the scene instead of
	/// creating a clip.
	/// </summary>
	private bool restartscene = false;
	
	[System.Serializable]
	public struct SubTitle
	{
		public string 						key;
		public float 						startTime;
		public float 						endTime;
		public Define.ActionKeyType 		action;
		public string 						DeathClip;
		public bool							Fade;
	}
	
	public void Start () {
		ResetClip();
		
		HasCompletedTutorial = PlayerPrefsX.GetBool(Define.CurrentGame.ToString()+"_HasCompletedTutorial");
		
		LoadTutorialData ();
		CreateTutorialClip ();
		
	}
	
	public void LoadTutorialData ()
	{
		XmlDocument xDoc = new XmlDocument();

        TextAsset txt = (TextAsset)Resources.Load(xmlpath, typeof(TextAsset));
        xDoc.LoadXml(txt.text);
		
		current_subtitles = new List<SubTitle>();

		// Each child of the root element becomes one SubTitle; the action text must match a
		// Define.ActionKeyType name, and a time that fails to parse is left at 0.
		foreach(XmlNode node in xDoc.DocumentElement.ChildNodes)
		{
				SubTitle subT = new SubTitle();

				subT.key = node.SelectSingleNode("key").InnerText;
				float.TryParse(node.SelectSingleNode("startTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out subT.startTime); 
				float.TryParse(node.SelectSingleNode("endTime").InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out subT.endTime);
				subT.action = (Define.ActionKeyType)System.Enum.Parse(typeof(Define.ActionKeyType),node.SelectSingleNode("action").InnerText);
				subT.DeathClip = node.SelectSingleNode("DeathClip").InnerText;
				
				// Only the exact text true turns fading on.
				subT.Fade = node.SelectSingleNode("Fade").InnerText == "true"?true:false;
                
                current_subtitles.Add(subT);
		}
	}
	
		
	public void Update () {
		
		// All input and timing stop while the exit screen is active.
		if(NGUITools.GetActive(exitScreen))
			return;
		
		// Held inputs repeat every frame; once a keyframe is passed, DidAction ignores them.
		if(Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Vertical_DPAD") > 0)
		{
			OnUp();
		}
		if(Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetAxis("Vertical_DPAD") < 0)
		{
			OnDown();
		}
		
		if(Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Horizontal_DPAD") < 0)
		{
			OnLeft();
		}
		if(Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Horizontal_DPAD") > 0)
		{
			OnRight();
		}
		if(Input.GetKey(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button0))
		{
			OnAttack();
		}
		
		timer.text = TimePased.ToString();
		
		if(clipObj != null && clipObj.GetComponent<GeneralPlayVideoClip>().Playing()){
			TimePased += Time.deltaTime;
		}
	
		// A wrong input flagged by DidAction replaces the video with the current keyframe's death
		// clip.
		if(failedAction)
		{
			Destroy(clipObj);
			CreateDeathClip();
		}
		
		
		// Example: a keyframe with startTime 3 and endTime 5 is active while TimePased is from 3
		// to 5 inclusive.
		if(subtitle_Index < current_subtitles.Count){
			keyframeActive = TimePased >= current_subtitles[subtitle_Index].startTime && TimePased <= current_subtitles[subtitle_Index].endTime;
		}else{
			keyframeActive = false;
		}

		UpdateSubtitleAlpha();
		
		UpdateSubTitleText();
		
		UpdateFeedback();
		
		if(subtitle_Index < current_subtitles.Count){
           // Keyframes with action NONE need no input and pass on their own.
           if(current_subtitles[subtitle_Index].action == Define.ActionKeyType.NONE){
               keyframePassed = true;
           }      
			// Example: with endTime 5 and no correct input, the first frame where TimePased
			// exceeds 5 starts the death clip; if the keyframe was passed, the index moves on
			// instead.
			if(TimePased > current_subtitles[subtitle_Index].endTime){
				if(keyframePassed){
					subtitle_Index += 1;
					keyframePassed = false;
				}else{
					Destroy(clipObj);
					CreateDeathClip();
				}

			}
		}
	}
	
	public void UpdateSubtitleAlpha()
	{
		if(keyframeActive){
			_alpha_t += Time.deltaTime/_alpha_dur;
			_alpha_t = Mathf.Min(1f,_alpha_t);
		}else{
			_alpha_t -= Time.deltaTime/_alpha_dur;
			_alpha_t = Mathf.Max(0f,_alpha_t);
		}
		
		subtitleLabel.alpha = _alpha_t;
	}
	
	public void UpdateSubTitleText()
	{
		if(subtitle_Index < current_subtitles.Count)
		{			
			// With Fade set, the term changes only once the label has faded to 0, so visible text
			// is never swapped mid-display.
			if(current_subtitles[subtitle_Index].Fade)
			{
				if(subtitleLabel.alpha == 0f)
				{
					if(subtitleKey.Term != current_subtitles[subtitle_Index].key)
						subtitleKey.SetTerm(current_subtitles[subtitle_Index].key);
				
					if(current_subtitles[subtitle_Index].key == string.Empty && subtitleLabel.text != string.Empty){
						subtitleLabel.text = string.Empty;
					}
				}
			}
			else
			{
				if(subtitleKey.Term != current_subtitles[subtitle_Index].key)
					subtitleKey.SetTerm(current_subtitles[subtitle_Index].key);
				
				if(current_subtitles[subtitle_Index].key == string.Empty && subtitleLabel.text != string.Empty){
					subtitleLabel.text = string.Empty;
				}
			}
		}
	}
	
	

	
	
	public void OnUp()
	{
		DidAction(Define.ActionKeyType.UP);
	}
	
	public void OnDown()
	{
		DidAction(Define.ActionKeyType.DOWN);
	}
	
	public void OnLeft()
	{
		DidAction(Define.ActionKeyType.LEFT);
	}
	
	public void OnRight()
	{
		DidAction(Define.ActionKeyType.RIGHT);
	}
	
	public void OnAttack()
	{
		DidAction(Define.ActionKeyType.ATTACK);
	}
	
	public void DidAction(Define.ActionKeyType action)
	{
		if(keyframeActive)
		{
			// Input outside an active window, on a NONE keyframe, or after passing is ignored;
			// only a mismatched input inside an unpassed window fails.
			if(current_subtitles[subtitle_Index].action != Define.ActionKeyType.NONE)
			{
				if(!keyframePassed)
				{
					if(current_subtitles[subtitle_Index].action == action)
					{
						keyframePassed = true;
					}
					else
					{
						failedAction =  true;
					}
				}
			}
		}
	}
	
	public void PauseVideo()
	{
		clipObj.GetComponent<GeneralPlayVideoClip>().ForcePauseVideo();
	}
	
	public void UnpauseVideo()
	{
		clipObj.GetComponent<GeneralPlayVideoClip>().ForceUnPauseVideo();
	}
	
	public void UpdateFeedback()
	{
		// The icon for the required action turns yellow during an unpassed window; otherwise every
		// icon returns to Define.InactiveColor. Colors are compared first, so they are assigned
		// only when they change.
		if(keyframeActive && !keyframePassed)
		{
			if(current_subtitles[subtitle_Index].action == Define.ActionKeyType.UP && _UpIcon.color != Color.yellow)
			{
				_UpIcon.color = Color.yellow;
			}
			
			if(current_subtitles[subtitle_Index].action == Define.ActionKeyType.DOWN && _DownIcon.color != Color.yellow)
			{
				_DownIcon.color = Color.yellow;
			}
			
			if(current_subtitles[subtitle_Index].action == Define.ActionKeyType.LEFT && _LeftIcon.color != Color.yellow)
			{
				_LeftIcon.color = Color.yellow;
			}
			
			if(current_subtitles[subtitle_Index].action == Define.ActionKeyType.RIGHT && _RightIcon.color != Color.yellow)
			{
				_RightIcon.color = Color.yellow;
			}
			
			if(current_subtitles[subtitle_Index].action == Define.ActionKeyType.ATTACK && _AttackIcon.color != Color.yellow)
			{
				_AttackIcon.color = Color.yellow;
			}
		}
		else
		{
			if(_UpIcon.color != Define.InactiveColor)
			{
				_UpIcon.color = Define.InactiveColor;
			}
			
			if(_DownIcon.color != Define.InactiveColor)
			{
				_DownIcon.color = Define.InactiveColor;
			}
			
			if(_LeftIcon.color != Define.InactiveColor)
			{
				_LeftIcon.color = Define.InactiveColor;
			}
			
			if(_RightIcon.color != Define.InactiveColor)
			{
				_RightIcon.color = Define.InactiveColor;
			}
			
			if(_AttackIcon.color != Define.InactiveColor)
			{
				_AttackIcon.color = Define.InactiveColor;
			}
			
			
			
		}
		
	}
	
	public void CreateClip(string path, bool isDeathClip)
	{
		// Only one clip object exists at a time; the previous one is destroyed before the prefab
		// is instantiated.
		if(clipObj != null){
			Destroy(clipObj);
		}

		clipObj = Instantiate(Resources.Load("Prefabs/VideoClipPrefab")) as GameObject;
		clipObj.transform.parent = clipParent;
		clipObj.transform.localPosition = Define.DragonsLairDefaultPos;
		clipObj.transform.localScale = Define.DragonsLairDefaultScale;
		clipObj.name = path;
				
		clipObj.GetComponent<GeneralPlayVideoClip>().MP4_Path = path;
		clipObj.GetComponent<GeneralPlayVideoClip>().PreLoadStream = true;
		clipObj.GetComponent<GeneralPlayVideoClip>().playOnStart = true;
		clipObj.GetComponent<GeneralPlayVideoClip>().pauseOnComplete = true;
		clipObj.GetComponent<GeneralPlayVideoClip>().TriggerOnFinishwhenPaused = true;
		clipObj.GetComponent<GeneralPlayVideoClip>().DoFadeOut = true;
		// The finish callback decides what follows: OnPlayerFailed after a death clip,
		// OnVideoFinishedPlaying after the tutorial video.
		if(isDeathClip){
			clipObj.GetComponent<GeneralPlayVideoClip>().onFinishedPlayingVideoClip.Add(OnPlayerFailed);
		}else{
			clipObj.GetComponent<GeneralPlayVideoClip>().onFinishedPlayingVideoClip.Add(OnVideoFinishedPlaying);
		}
	}
	
	public void CreateTutorialClip()
	{
		// After a death clip, the scene is reloaded through _reloadScene and this component
		// removes itself rather than replaying the clip.
		if(restartscene){
			Destroy(clipObj);		
				
			LoadSceneOnStart.newScene = "Scene_2_3_DragonsLair_Tutorial";
			
			_reloadScene.StartLoadLevel();
			
			Destroy(this);
			
		}else{
			CreateClip(TutoiralClip, false);
			ResetClip();
		}
	}
	
	public void CreateDeathClip()
	{
		// The death clip path is read before ResetClip zeroes the index; the index is then set to
		// the last keyframe, so only that window applies while the death clip plays from TimePased
		// 0.
		CreateClip(current_subtitles[subtitle_Index].DeathClip, true);
		failedAction = false;
		ResetClip();
		doingDeathClip = true;
		subtitle_Index =  current_subtitles.Count-1;
	}
	
	public void FinishedDeathClip()
	{
		doingDeathClip = false;
		restartscene = true;
		CreateTutorialClip();
	}
	
	/// <summary>
	/// Returns all per-run state to the start of the keyframe list; it is called at start, after
	/// each new tutorial clip, and from CreateDeathClip.
	/// </summary>
	public void ResetClip()
	{
		subtitle_Index = 0;
		subtitleLabel.alpha = 0;
		TimePased = 0f;
		keyframeActive = false;
		keyframePassed = false;
		doingDeathClip = false;
		failedAction = false;
		showingSubtitles = false;
	}
}

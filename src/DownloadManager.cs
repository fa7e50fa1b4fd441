/*
 * At launch, checks whether the main expansion file is already in the obb folder and loads the
 * empty scene at once if so; otherwise it fades in a download screen. StartDownload asks the
 * Google Play downloader to fetch the file, hides the buttons and starts loadLevel. loadLevel
 * waits for the file path and loads it once, then fades to black and opens the splash scene; it
 * relies on the expPath that Start sets.
 */
using System;
using UnityEngine;
using System.Collections;
using I2.Loc;

public class DownloadManager : MonoBehaviour
{

	public GameObject DownloadProgressUI;
    public bool downloading;
	public UILabel progressLabel;
	

	public Localize titleLabel;
	public Camera mainCam;

	public UIPanel uipanel;

	private string expPath;
	
    private string logtxt;
    private bool alreadyLogged;
    private bool downloadStarted;
	
	// Use this for initialization
	void Start ()
	{
		GUI_Debugger.PrintScreen(Application.streamingAssetsPath);
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		// A null path means external storage can't be used, so only the message shows; the obb
		// check below still runs.
		if (expPath == null)
		{
			progressLabel.text = "External storage is not available!";
		}
		else
		{
			
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			if (!alreadyLogged && mainPath != null)
			{
				alreadyLogged = true;
				
				GUI_Debugger.PrintScreen("MYLOG: expPath = " + expPath);
				GUI_Debugger.PrintScreen("MYLOG: Main = " + mainPath);
				GUI_Debugger.PrintScreen("MYLOG: Main = " + mainPath.Substring(expPath.Length));

			}
		}
		
	
		string fileName = Define.android_obb;
		
		string fullPath = Define.androidObbPath +"/" + fileName + ".obb";
		
	// When the main expansion file already exists, the download screen is skipped entirely.
	if(System.IO.File.Exists(fullPath))
		{
			Application.LoadLevel("EmptyScene");
			
		}else{
			StartCoroutine(FadeInAnimation());
		}
		
	} 
	
	public void StartDownload()
	{
		if(!downloading)
		{
			downloading = true;
			GooglePlayDownloader.FetchOBB();
			StartCoroutine(loadLevel());
			// Hides every button in btns so the download can't be started again from the screen.
			for(int i = 0; i < btns.Length; i++)
			{
				btns[i].SetActive(false);
			}


		}
    }

	public IEnumerator FadeInAnimation()
	{
		float t = 0;
		float d = 2;
		while(t < 1)
		{
			t += Time.deltaTime/d;
			
			// Clamping makes the last frame land at exactly full alpha and white; t gains
			// deltaTime/2 per frame, so the fade takes about two seconds.
			t = Math.Min(t, 1);
			
			uipanel.alpha = t;
			mainCam.backgroundColor = Color.Lerp(Color.black, Color.white, t);
			yield return 0;
		}

	}
	public IEnumerator FadeOutAnimation()
	{
		float t = 0;
		float d = 2;
		while(t < 1)
		{
			t += Time.deltaTime/d;
			t = Math.Min(t, 1);
			uipanel.alpha = 1 -t;
			
			mainCam.backgroundColor = Color.Lerp(Color.white, Color.black, t);
			yield return 0;
		}
		
		Application.LoadLevel("Scene_0_Splash");
	}
	
	
		
	protected IEnumerator loadLevel()
	{
		
		string mainPath;
		do
		{
			// Polls every half second until the downloader reports a main expansion path.
			yield return new WaitForSeconds(.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			GUI_Debugger.PrintScreen("MYLOG: waiting mainPath " + mainPath);
		}while(mainPath == null);
		
		if (!downloadStarted)
		{
	        downloadStarted = true;
			titleLabel.SetTerm("DownloadComplete");
	        string uri = "file://" + mainPath;
	        GUI_Debugger.PrintScreen("MYLOG: downloading " + uri);

	        // Loads the fetched file through its file URI with cache version 0; an error is only
	        // logged, and the fade to the splash scene runs either way.
	        WWW www = WWW.LoadFromCacheOrDownload( uri, 0);
	        yield return www;
	        if (www.error != null)
	        {
				GUI_Debugger.PrintScreen("MYLOG: wwww error " + www.error);
	        }
            StartCoroutine(FadeOutAnimation());
		}
	}
	
	public Texture2D background;
	public GUISkin mySkin;
	public GameObject[] btns;
}

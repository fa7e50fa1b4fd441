/*
 * Holds shared static state for the whole session: which of the three games runs, scene redirect
 * targets, fade colors, video overlay placement, achievement flags, volume levels and fixed
 * Android storage paths. Other screens write these fields and later scenes read them. It also
 * offers path listing, folder creation, volume conversion and a download coroutine.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Define : MonoBehaviour {

	public enum CurrentGameType{
		DRAGONS_LAIR = 0,
		DRAGONS_LAIR_2 = 1,
		SPACE_ACE = 2,
	}

	public static Color FadedIn = new Color(1,1,1,1);
	public static Color FadedOut = new Color(0,0,0,1);
	public static CurrentGameType CurrentGame = CurrentGameType.DRAGONS_LAIR;


	public static Vector3 DragonsLairDefaultScale = Vector3.one;
	public static Vector3 DragonsLairDefaultPos = new Vector3(0, 0, 50);
	/// <summary>
	/// Position and scale for video clips while the arcade cabinet overlay is shown;
	/// GameOverManager picks these over the default pair.
	/// </summary>
	public static Vector3 DragonsLairCabientOverlayPos = new Vector3(0, -35, 50);
	public static Vector3 DragonsLairCabientOverlayScale = new Vector3(0.75f, 0.75f, 1);

	public static Color InactiveColor = new Color (0, 0, 0, .35f);


	/// <summary>
	/// Set true when the player continues from the game-over screen, false when they quit to the
	/// main menu.
	/// </summary>
	public static bool Continuing = false;

	public static bool Startup = true;

	public enum ActionDifficulty
	{
		EASY,
		HARD,
		ALL,
	}

	public enum ActionKeyType{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		ATTACK,
		/// <summary>
		/// JUMP takes ATTACK's value, so both equal 4, and the count continues from there: NONE is
		/// 5 and ANY is 6.
		/// </summary>
		JUMP = ATTACK,
		NONE,
		ANY,
	}

	public enum PickupType
	{
		NONE,
		ARROW,
		BOW,
		KEY,
		EGG,
		CARD,
		APPLE,
		APPLE2,
		HAMMER,
		BUTTERFLY,
		SWORD,
		HOURGLASS,
	}

	public static bool flawlessIntact = true;
	public static bool bumblingIntact = true;
	public static bool butterflyIntact = true;
	public static bool infantalizedIntact = true;
	public static bool goGoAceIntact = true;
	
	public static int missedTreasuresCount = 0;

	/// <summary>
	/// Scene name that GameOverManager sets before loading its gameplay or main menu scene.
	/// </summary>
	public static string redirectScene = "Scene_0_Splash";
	public static int lastSceneIndex = -1;
	public static float SFX_VolumeLevel = 0;
	public static float BG_VolumeLevel = 0;

	/// <summary>
	/// Range used by GetCurrentSFXVol and GetCurrentBGVol to turn a level into a fraction.
	/// </summary>
	public const float MaxVol = 0;
	public const float MinVol = -80; // unity min score : -80;

	public static bool DoingFromStreamedAssetsFolder = true;



	public const string android_vr = "30";
	/// <summary>
	/// Gives the main expansion file name as main.&lt;android_vr&gt;.&lt;package&gt;;
	/// DownloadManager adds the obb folder and the .obb extension to test for the file.
	/// </summary>
	public static string android_obb
	{
		get
		{
			return "main."+android_vr+ ".com.belbevex.dragonslair2";
		}
	}
	public static string android_DragonsLair_Vr
	{
		get
		{
			return android_vr + ".com.belbevex.dragonslair2";
		}
	}
	
	public static  string androidRootPath
	{
		get
		{
			return "/";
		}
	}
	
	public static  string androidSDCardPath
	{
		get
		{
			return "/sdcard";
		}
	}
	
	public static  string androidMoviesPath
	{
		get
		{
			return "/sdcard/Movies";
		}
	}
	public static string androidDownloadsPath
	{
		get
		{
			return "/sdcard/Downloads";
		}
	}
	public static string androidMusicPath
	{
		get
		{
			return "/sdcard/Music";
		}
	}
	public static  string androidPicturesPath
	{
		get
		{
			return "/sdcard/Pictures";
		}
	}
	public static  string androidObbPath
	{
		get
		{
			return "/sdcard/Android/obb/com.belbevex.dragonslair2";
		}
	}
	public static string androidDataPath
	{
		get
		{
			return "/sdcard/Android/data/com.belbevex.dragonslair2/files";
		}
	}

	/// <summary>
	/// Lists the subdirectories of each fixed path and of streaming assets through GUI_Debugger,
	/// then writes the log; Directory.GetDirectories throws on a missing path, which stops the
	/// listing there.
	/// </summary>
	public static void PrintAndroidPaths()
	{
		
		
		var path = androidRootPath;
		
		GUI_Debugger.PrintScreen("current path: " + path,true);
		foreach(var s in Directory.GetDirectories(path))
		{
			GUI_Debugger.PrintScreen(s,false);
		}
		path = androidSDCardPath;
		
		GUI_Debugger.PrintScreen("current path: " + path,true);
		foreach(var s in Directory.GetDirectories(path))
		{
			GUI_Debugger.PrintScreen(s,false);
		}
		
		path = androidMoviesPath;
		
		GUI_Debugger.PrintScreen("current path: " + path,true);
		foreach(var s in Directory.GetDirectories(path))
		{
			GUI_Debugger.PrintScreen(s,false);
		}
		path = androidDataPath;
		GUI_Debugger.PrintScreen("current path: " + path,true);
		foreach(var s in Directory.GetDirectories(path))
		{
			GUI_Debugger.PrintScreen(s,false);
		}
		
		path = Application.streamingAssetsPath;
		
		GUI_Debugger.PrintScreen("current path: " + path,true);
		foreach(var s in Directory.GetDirectories(path))
		{
			GUI_Debugger.PrintScreen(s,false);
		}
		
		GUI_Debugger.PrintLog();
	}	

	public static bool IsPlatformPC()
	{
		// Always reports false.
		return false;
	}
	
	public static void CreateFolder(string path)
	{
		// Returns early when the folder exists; CreateDirectory also makes any missing parent
		// folders.
		if(Directory.Exists(path))
		{
			GUI_Debugger.PrintScreen("the folder already exists");
			return;
		}
		GUI_Debugger.PrintScreen("Created new folder");
		Directory.CreateDirectory(path);
	}


	public static float GetCurrentSFXVol()
	{
		// Maps a level in MinVol..0 to 0..1: -40 gives 1 - (-40 / -80) = 0.5, 0 gives 1, and -80
		// gives 0.
		return 1- (SFX_VolumeLevel / MinVol);
	}
	
	public static float GetCurrentBGVol()
	{
		return 1- (BG_VolumeLevel / MinVol);
	}
	
	public IEnumerator DownloadFiles()
		{
			string googlefileName = android_obb;
			
			string googleFiles = androidObbPath +"/" + googlefileName + ".obb";
			
			
			string downloadLink = "https://docs.google.com/uc?authuser=0&id=YOUR_FILE_ID&export=download";
 
			WWW www = new WWW(downloadLink);
			yield return www;
			while(!www.isDone || www.progress < 1)
			{
				float current = www.bytesDownloaded;
				float size = www.bytes.Length;
				float percent = (current / size)*100;
				yield return 0;
			}
			
			File.WriteAllBytes(googleFiles, www.bytes);
			
			
			// Idles about five seconds, since t gains deltaTime/5 each frame until it reaches 1.
			float t = 0;
			float dur = 5;
			while(t < 1)
			{
				t += Time.deltaTime/dur;
				yield return 0;
			}
			
		}
}

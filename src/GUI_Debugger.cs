/*
 * Keeps debug text in a static string, with stack-traced error entries and standout entries set
 * apart, shows it in a scroll view while debugging is on, and can write it out as a log file. One
 * instance is kept across scene loads.
 */
using UnityEngine;

public class GUI_Debugger : MonoBehaviour {

	public static string output = string.Empty;
	static public GUI_Debugger instance = null;
	public static bool ShowingDebug = false;
	public static Vector2 scrollPosition = Vector2.zero;

	public const bool PrintErrorDebug = false;

	public static void PrintScreen(string val, bool standout = false) {
		output += standout ? "\n****** " + val + " ******\n\n" : val + "\n";
	}

	public static void PrintError(string val) {
		
		output += "======\n" + UnityEngine.StackTraceUtility.ExtractStackTrace() + ": " + val + "\n ======= \n";
		
		PrintScreenNoExtraData (val);
	}

	public static void PrintScreenNoExtraData(string val) {
		output += val + "\n";
	}

	public static void PrintLog() {
		PrintScreen("Printing Log File", true);

		
		var lines = output.Split('\n');
		
		
		// Writes one line per entry to the log file in Define.androidDataPath, replacing any
		// earlier file.
		System.IO.File.WriteAllLines(Define.androidDataPath+ "/DragonsLairLog.txt", lines);


		PrintScreen("Printed", true);
	}
	
	public void OnGUI () {	
		if (!ShowingDebug) return;

		Rect view = new Rect(0, 0, Screen.width - 20, 20 * output.Split('\n').Length);
		scrollPosition = GUI.BeginScrollView(new Rect(0, 0, Screen.width, Screen.height), scrollPosition, view);
		GUI.Label(view, output);
		GUI.EndScrollView();
	}
	public void Start()
	{
		// The first instance survives scene loads; any later copy destroys itself, so only one
		// exists.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
	}
	public static void ClearScreen()
	{
		output = string.Empty;
	
	}

	public static void ToggleDebug()
	{
		GUI_Debugger.ShowingDebug = !GUI_Debugger.ShowingDebug;
	}
	public static void ToggleAutoPlay()
	{
		GameManager.DoingAutoPlay = !GameManager.DoingAutoPlay;
		GUI_Debugger.PrintScreen("Doing Autoplay: " + GameManager.DoingAutoPlay.ToString());	
	}
	
	public void OnApplicationQuit() {
	}
}

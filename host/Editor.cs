/*
 * The timing-list editor scene: VideoQuestXMLMaker on "UI Root" with its scene fields, action views,
 * prompts and test clips.
 */
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Names of Define.ActionKeyType in Enum.GetValues order, which sorts by underlying value.
	/// Distinct drops repeated values, so aliases that share one number give a single name. Every
	/// key row and the death-video list follow this order, so index i means the same key in each of
	/// them.
	/// </summary>
	static readonly string[] KeyNames = Enum.GetValues(typeof(Define.ActionKeyType)).Cast<Define.ActionKeyType>().Distinct().Select(k => k.ToString()).ToArray();

	/// <summary>A label with the input that edits it.</summary>
	static UILabel Field(string name, GameObject parent)
	{
		// The input is added to the label's own object and pointed back at that label, so
		// Host.Set, which looks for a UIInput on the named object, reaches this field under the
		// same name.
		UILabel label = Label(name, parent);
		label.gameObject.AddComponent<UIInput>().label = label;
		return label;
	}

	/// <summary>
	/// The first string after the parent is the starting value and the rest are the items;
	/// BuildTimingList passes null as the starting value for the mode list.
	/// </summary>
	static UIPopupList Popup(string name, GameObject parent, string value, params string[] items)
	{
		UIPopupList popup = Go(name, parent).AddComponent<UIPopupList>();
		popup.items = items.ToList();
		popup.value = value;
		return popup;
	}

	static UIToggle[] KeyRow(string name, GameObject parent)
	{
		GameObject row = Go(name, parent);
		// Each row is a parent object holding one toggle per KeyNames entry, named like
		// Correct_<key>, and the returned array keeps KeyNames order.
		return KeyNames.Select(k => Go(name + "_" + k, row).AddComponent<UIToggle>()).ToArray();
	}

	static void ActionView(GameObject go)
	{
		VideoQuestActionData view = go.AddComponent<VideoQuestActionData>();
		// Each popup starts on a value taken from its own list: "none" for flags and "ALL" for
		// difficulty.
		view.flags = Popup("Flags", go, "none", "none", "optional", "AltScene", "gotoNextScene", "AutoKill", "skip", "respawn");
		view.difficulty = Popup("Difficulty", go, "ALL", "EASY", "HARD", "ALL");
		// The pickup choices are the PickupType enum's names, so a new enum member becomes a new
		// choice here.
		view.pickupType = Popup("PickupType", go, "NONE", Enum.GetNames(typeof(Define.PickupType)));
		view.startTime = Field("StartTime", go);
		view.endTime = Field("EndTime", go);
		view.score = Field("Score", go);
		view.goToSceneOnComplete = Field("OnComplete", go);
		view.GoToSceneOnDeath = Field("OnDeath", go);
		view.GoToSceneOnPickup = Field("OnPickup", go);
		view.GoToSceneOnMiss = Field("OnMiss", go);
		view.CheckPointScene = Field("CheckPoint", go);
		view.DeathClip = Field("DeathClip", go);
		view.GameOverClip = Field("GameOverClip", go);
		view.PickupClip = Field("PickupClip", go);
		view.jumpPointTime = Field("JumpPoint", go);
		// Only the first five key names get a death-video field; Take gives fewer fields when the
		// enum has fewer distinct values.
		view.deathKeyVideos = KeyNames.Take(5).Select(k => Field("DeathVideo_" + k, go)).ToArray();
		// Five toggle rows follow, each with as many toggles as KeyNames has entries.
		view.displayMoves = KeyRow("Display", go);
		view.CorrectMoves = KeyRow("Correct", go);
		view.pickupMoves = KeyRow("Pickup", go);
		view.altSceneMoves = KeyRow("Alt", go);
		view.deathOnKeys = KeyRow("Death", go);
	}

	static void BuildTimingList()
	{
		// This root is named "UI Root" with a space, unlike the "UI_Root" of the other scenes, so
		// host commands must use that spelling.
		GameObject root = Go("UI Root");
		Go("UI_Camera", root).AddComponent<Camera>();
		VideoQuestXMLMaker maker = root.AddComponent<VideoQuestXMLMaker>();
		// The editor starts from an unnamed scene whose action list is empty but not null.
		maker.clipData = new VideoImporter.SceneData { name = "", actions = new System.Collections.Generic.List<VideoImporter.ActionData>() };
		maker.sceneName = Field("SceneName", root);
		maker.mainVideo = Field("MainVideo", root);
		maker.mainDeath = Field("MainDeath", root);
		maker.MainGameGameVideo = Field("GameOverVideo", root);
		maker.RespawnVideoClip = Field("RespawnVideo", root);
		maker.ClipDuration = Field("ClipDuration", root);
		maker.SceneIndexLabel = Label("SceneIndex", root, "0");
		maker.FlippedScene = Go("Flipped", root).AddComponent<UIToggle>();
		// The mode list has no starting value. Choosing one calls SetMode on the maker, which
		// EventDelegate finds by name, so the string must match a method of VideoQuestXMLMaker.
		maker.ModeList = Popup("Mode", root, null, "Dragons Lair", "Dragons Lair 2", "SpaceAce");
		maker.ModeList.onChange.Add(new EventDelegate(maker, "SetMode"));
		maker.ModeLabel = Label("ModeLabel", root);
		maker.LoadXMLPath = Field("LoadPath", root);
		maker.adjustTimeValue = Field("AdjustTime", root);
		maker.AutoPlayToggle = Go("AutoPlay", root).AddComponent<UIToggle>();
		maker.AutoPlayToggle.onChange.Add(new EventDelegate(maker, "UpdateAutoPlay"));
		maker.TimeDisplayer = Label("Time", root);
		maker.PausedIcon = Sprite("PausedIcon", root, "Icon_Paused").gameObject;
		maker.PlayIcon = Sprite("PlayIcon", root, "Icon_Play").gameObject;
		// All six prompts start inactive.
		maker.ExitPromptUI = Panel("ExitPrompt", root, false);
		maker.DeleteActionPromptUI = Panel("DeleteActionPrompt", root, false);
		maker.LoadXMLPromptUI = Panel("LoadXMLPrompt", root, false);
		maker.OverWriteXMLPromptUI = Panel("OverWriteXMLPrompt", root, false);
		maker.AdjustTimesPromptUI = Panel("AdjustTimesPrompt", root, false);
		maker.DeleteScenePrompt = Panel("DeleteScenePrompt", root, false);
		maker.feedbackLabel = Label("Feedback", root);
		maker.CurrenActionFrameDisplay = Label("ActionFrame", root, "0");
		maker.ActionTitleSprite = Sprite("ActionTitle", root, "Action_Title");
		maker.ActionDataList = Go("ActionDataList", root).transform;
		// The three prefabs are looked up by key, so RegisterPrefabs must run first; Host.Start
		// calls it before it loads any scene.
		maker.ActionDataPrefab = prefabs["ActionView"];
		maker.VideoScenePrefab = prefabs["VideoScene"];
		maker.DeathVideoScenePrefab = prefabs["VideoClip"];
		maker.VideoClipParent = Go("Clips", root).transform;
	}
}

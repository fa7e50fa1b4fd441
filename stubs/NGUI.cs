/*
 * Stand-in for the UI plug-in: widgets that hold the values the scripts set and read, buttons and
 * key bindings that send OnClick, tweens that move a value over their duration, EventDelegate calls
 * by method name, and the NGUITools helpers the scripts call. Nothing is drawn; the host prints the
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Calls the target's method of that name, whatever its visibility.</summary>
	public bool Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		Engine.FindMethod(mTarget.GetType(), mMethodName, 0).Invoke(mTarget, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToList()) del?.Execute();
	}
}

public static class Localization
{
	/// <summary>
	/// Every key comes back unchanged as its own text in this stub, while NGUI's Localization looks
	/// the key up in the loaded language data and falls back to the key only when it is missing.
	/// </summary>
	public static string Get(string key) { return key; }
}

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value
	{
		get { return mValue; }
		set { if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); }
	}
}

public class UIPopupList : MonoBehaviour
{
	[SerializeField] string mSelectedItem;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public string value
	{
		get { return mSelectedItem; }
		set { if (mSelectedItem == value) return; mSelectedItem = value; EventDelegate.Execute(onChange); }
	}

	/// <summary>Sends the selection on start: the first item when none is chosen, else the chosen one again.</summary>
	void Start()
	{
		string chosen = string.IsNullOrEmpty(mSelectedItem) && items.Count > 0 ? items[0] : mSelectedItem;
		mSelectedItem = null;
		value = chosen;
	}
}

/// <summary>A text input: its value is shown on its label.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? string.Empty;
			UILabel target = label != null ? label : GetComponent<UILabel>();
			if (target != null) target.text = mValue;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public float scrollWheelFactor = 0.25f;
	public UIScrollBar verticalScrollBar;

	/// <summary>Back to the start: the content at its origin and the scroll bar at 0.</summary>
	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public Transform GetChild(int index) { return transform.GetChild(index); }

	/// <summary>Lays the children out in one column, cellHeight apart.</summary>
	public void Reposition()
	{
		// Every child goes into a single column at y = -i × cellHeight (child 2 lands at -400 with
		// the default 200). NGUI's UIGrid also applies its arrangement, items per line and
		// sorting.
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

public class UIKeyNavigation : MonoBehaviour
{
	public GameObject onUp, onDown, onLeft, onRight;
	public bool startsSelected;
}

/// <summary>Sends OnClick to its object when its key, pressed while the binding is enabled, is released.</summary>
public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode = KeyCode.None;
	bool mPress;

	void Update()
	{
		if (Input.GetKeyDown(keyCode)) mPress = true;
		else if (mPress && Input.GetKeyUp(keyCode))
		{
			mPress = false;
			gameObject.SendMessage("OnClick");
		}
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public enum ClickNotification { None, Always, BasedOnDelta }
	public class MouseOrTouch { public ClickNotification clickNotification = ClickNotification.Always; }

	public static GameObject hoveredObject;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static ControlScheme currentScheme = ControlScheme.Mouse;
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	protected abstract void OnUpdate(float factor);

	/// <summary>
	/// With a duration of 0, the end value lands only at the tween's next Update. NGUI's Begin
	/// helpers apply the end value at once and disable the tween.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIRect rect = go.GetComponent<UIRect>();
		comp.from = rect != null ? rect.alpha : 1f;
		comp.to = alpha;
		return comp;
	}
}

public static class NGUITools
{
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	/// <summary>Takes every child off the transform and destroys it.</summary>
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

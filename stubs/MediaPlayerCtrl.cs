/*
 * Stand-in for the mobile video player component: no picture, but a clip "plays" in game time for
 * the clip length the host sets, reports its state, restarts when looping and calls OnEnd at each
 * end. Each file it starts is printed.
 */
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
	public delegate void VideoEnd();

	/// <summary>Seconds every clip lasts (a host setting).</summary>
	public static float ClipLength = 4f;

	public string m_strFileName = string.Empty;
	public bool m_bAutoPlay;
	public bool m_bLoop;
	public bool flip;
	public VideoEnd OnEnd;

	MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	float position;

	public MEDIAPLAYER_STATE GetCurrentState() { return state; }
	public float GetDuration() { return ClipLength; }
	public float Position { get { return position; } }

	public void Load(string strFileName)
	{
		m_strFileName = strFileName;
		position = 0f;
		state = MEDIAPLAYER_STATE.READY;
	}

	public void Play()
	{
		if (state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.NOT_READY) return;
		if (state != MEDIAPLAYER_STATE.PAUSED)
		{
			position = 0f;
			Engine.Log("[clip] " + m_strFileName + (flip ? " (flipped)" : ""));
		}
		state = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Pause() { if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED; }
	public void Stop() { if (state != MEDIAPLAYER_STATE.NOT_READY) state = MEDIAPLAYER_STATE.STOPPED; position = 0f; }
	public void UnLoad() { state = MEDIAPLAYER_STATE.STOPPED; position = 0f; }
	public void SeekTo(int iSeek) { position = Mathf.Min(iSeek, ClipLength); }

	void Update()
	{
		if (state != MEDIAPLAYER_STATE.PLAYING) return;
		position += Time.deltaTime;
		if (position < ClipLength) return;
		if (m_bLoop) position -= ClipLength;
		else { position = ClipLength; state = MEDIAPLAYER_STATE.END; }
		if (OnEnd != null) OnEnd();
	}
}

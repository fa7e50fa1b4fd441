/*
 * Fades a UITexture, a UISprite or a material's _Alpha float by attaching a temporary FadeManager
 * to the target object. Each single-target Trigger method adds the component only when the object
 * has none, stores the target and duration through SetValues, and starts the matching coroutine.
 * Every coroutine raises t by deltaTime / _dur each frame, so a fade lasts about _dur seconds. It
 * then clears fading, waits one frame and removes the component, so the next trigger can attach a
 * new one. A trigger that arrives while a fade runs on the same object does nothing.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour {

	public Renderer _renderer;
	public UITexture _texture;
	public UISprite _sprite;

	/// <summary>
	/// True while a fade coroutine of this component is running.
	/// </summary>
	public bool fading = false;

	public float _dur = 1;

	public void SetValues(UITexture texture, Renderer renderer, UISprite sprite, float dur) 
	{
		_renderer = renderer;
		_texture = texture;
		_sprite = sprite;
		_dur = dur;
	}

	/// <summary>
	/// The first matching call attaches the component, so the later calls find it and return. Only
	/// the first non-null target, in texture, renderer, sprite order, is faded.
	/// </summary>
	public static void TriggerFadeOut (GameObject obj, UITexture texture, Renderer renderer, UISprite sprite, float dur = 1)
	{
		if(texture != null)
		{
			TriggerFadeOut(obj, texture, dur);
		}
		if(renderer != null)
		{
			TriggerFadeOut(obj, renderer, dur);
		}
		if(sprite != null)
		{
			TriggerFadeOut(obj, sprite, dur);
		}
	}

	//fade out texture
	public static void TriggerFadeOut (GameObject obj, UITexture texture, float dur = 1)
	{
		if (obj.GetComponent<FadeManager> () == null)
		{
			obj.AddComponent<FadeManager>().SetValues(texture, null, null, dur);
			obj.GetComponent<FadeManager>().StartCoroutine (obj.GetComponent<FadeManager>().FadeOut());
		}
	}

	public static void TriggerFadeOut (GameObject obj, UISprite sprite, float dur = 1)
	{
		if (obj.GetComponent<FadeManager> () == null)
		{
			obj.AddComponent<FadeManager>().SetValues(null, null, sprite, dur);
			obj.GetComponent<FadeManager>().StartCoroutine (obj.GetComponent<FadeManager>().FadeOutSprite());
		}
	}

	public static void TriggerFadeOut (GameObject obj, Renderer renderer, float dur = 1)
	{
		if (obj.GetComponent<FadeManager> () == null)
		{
			obj.AddComponent<FadeManager>().SetValues(null, renderer, null, dur);
			obj.GetComponent<FadeManager>().StartCoroutine (obj.GetComponent<FadeManager>().FadeOutRenderer());
		}
	}

	//FADE IN
	public static void TriggerFadeIn(GameObject obj, UITexture texture, Renderer renderer, UISprite sprite, float dur = 1)
	{
		if(texture != null)
		{
			TriggerFadeIn(obj, texture, dur);
		}
		if(renderer != null)
		{
			TriggerFadeIn(obj, renderer, dur);
		}
		if(sprite != null)
		{
			TriggerFadeIn(obj, sprite, dur);
		}
	}

	public static void TriggerFadeIn (GameObject obj, UITexture texture, float dur = 1)
	{
		if (obj.GetComponent<FadeManager> () == null)
		{
			obj.AddComponent<FadeManager>().SetValues(texture, null, null, dur);
			obj.GetComponent<FadeManager>().StartCoroutine (obj.GetComponent<FadeManager>().FadeIn());
		}
	}
	
	public static void TriggerFadeIn (GameObject obj, UISprite sprite, float dur = 1)
	{
		if (obj.GetComponent<FadeManager> () == null)
		{
			obj.AddComponent<FadeManager>().SetValues(null, null, sprite, dur);
			obj.GetComponent<FadeManager>().StartCoroutine (obj.GetComponent<FadeManager>().FadeInSprite());
		}
	}
	
	public static void TriggerFadeIn (GameObject obj, Renderer renderer, float dur = 1)
	{
		if (obj.GetComponent<FadeManager> () == null)
		{
			obj.AddComponent<FadeManager>().SetValues(null, renderer, null, dur);
			obj.GetComponent<FadeManager>().StartCoroutine (obj.GetComponent<FadeManager>().FadeInRenderer());
		}
	}

	public IEnumerator FadeOut ()
	{
		fading = true;
		float t = 0;
		while (t<1)
		{
			// Color.Lerp clamps t, so the last step lands on Define.FadedOut even when t passes 1.
			_texture.color = Color.Lerp(Define.FadedIn, Define.FadedOut, t += Time.deltaTime/_dur);
			yield return 0;
		}
		fading = false;
		yield return 0;
		// Removing the component clears the guard that the Trigger methods check on this object.
		Destroy (this);
	}

	public IEnumerator FadeOutSprite ()
	{
		fading = true;
		float t = 0;
		while (t<1)
		{
			_sprite.color = Color.Lerp(Define.FadedIn, Define.FadedOut, t += Time.deltaTime/_dur);
			yield return 0;
		}
		fading = false;
		yield return 0;
		Destroy (this);
	}

	public IEnumerator FadeOutRenderer ()
	{
		fading = true;
		float t = 0;
		while (t<1)
		{
			// Renderer fades write 1 - t into the shader's _Alpha float instead of a colour, e.g.
			// 0.75 at t = 0.25.
			_renderer.material.SetFloat("_Alpha",1-(t += Time.deltaTime/_dur));
			yield return 0;
		}
		fading = false;
		yield return 0;
		Destroy (this);
	}

	public IEnumerator FadeIn ()
	{
		fading = true;
		float t = 0;
		while (t<1)
		{
			_texture.color = Color.Lerp(Define.FadedOut, Define.FadedIn, t += Time.deltaTime/_dur);
			yield return 0;
		}
		fading = false;
		yield return 0;
		Destroy (this);
	}
	
	public IEnumerator FadeInSprite ()
	{
		fading = true;
		float t = 0;
		while (t<1)
		{
			_sprite.color = Color.Lerp(Define.FadedOut, Define.FadedIn, t += Time.deltaTime/_dur);
			yield return 0;
		}
		fading = false;
		yield return 0;
		Destroy (this);
	}
	
	public IEnumerator FadeInRenderer ()
	{
		fading = true;
		float t = 0;
		while (t<1)
		{
			_renderer.material.SetFloat("_Alpha",t += Time.deltaTime/_dur);
			yield return 0;
		}
		fading = false;
		yield return 0;
		Destroy (this);
	}
}

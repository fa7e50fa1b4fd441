/*
 * Fades a set of objects in or out together through FadeManager, passing each object's UITexture,
 * Renderer and UISprite with one shared duration.
 */
using UnityEngine;

public class FadeController : MonoBehaviour {
	
	public GameObject[] objs;
	
	public float dur = 1f;
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, which fills objs with
	/// the direct children.
	/// </summary>
	public void Reset()
	{
		var list = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < this.transform.childCount; i++)
		{
		    list.Add(this.transform.GetChild(i).gameObject);
		}
		objs = list.ToArray();
	}
	
	public void TriggerFadeIns()
	{
		for(int i = 0; i < objs.Length; i++)
			FadeManager.TriggerFadeIn(objs[i],objs[i].GetComponent<UITexture>(),objs[i].GetComponent<Renderer>(), objs[i].GetComponent<UISprite>(),dur);
	}
	
	public void TriggerFadeOuts()
	{
		for(int i = 0; i < objs.Length; i++)
			FadeManager.TriggerFadeOut(objs[i],objs[i].GetComponent<UITexture>(),objs[i].GetComponent<Renderer>(), objs[i].GetComponent<UISprite>(),dur);
	}
	
}

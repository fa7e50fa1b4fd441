/*
 * Loads the Resources texture at path into texture on Start. The editor's Reset fills texture from
 * this object.
 */
using UnityEngine;

public class ReloadTextureOnStart : MonoBehaviour {

	public UITexture texture;
	public string path;

	public void Reset()
	{
		if(gameObject.GetComponent<UITexture>() != null)
		{
			texture = gameObject.GetComponent<UITexture>();
		}
	}

	// Use this for initialization
	public void Start () {
		texture.mainTexture = Resources.Load (path) as Texture;
	}
}

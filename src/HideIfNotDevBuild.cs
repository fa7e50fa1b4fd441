using UnityEngine;

public class HideIfNotDevBuild : MonoBehaviour {
	void Start () 
	{
#if !DEVBUILD
		gameObject.SetActive(false);
#endif
	}
}

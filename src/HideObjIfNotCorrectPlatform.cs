using UnityEngine;

public class HideObjIfNotCorrectPlatform : MonoBehaviour {

	public GameObject[] MobileObjs;
	public GameObject[] OtherObjs;

	void Start () 
	{
#if UNITY_IOS || UNITY_ANDROID
	for(int i = 0; i < MobileObjs.Length; i++)
	{
		MobileObjs[i].SetActive(true);
	}
#endif
		for(int i = 0; i < OtherObjs.Length; i++)
		{
			OtherObjs[i].SetActive(false);
		}
	}
}

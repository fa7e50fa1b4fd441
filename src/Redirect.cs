/*
 * Loads the scene named by Define.redirectScene as soon as this component starts.
 */
using UnityEngine;

public class Redirect : MonoBehaviour
{
    public void Start()
    {
        Application.LoadLevel(Define.redirectScene);
    }

    void Update()
    {
    }
}

/*
 * Spawns one flock of bats at a time under this object and tweens it from x -1600 to 1600 at a
 * random height and a scale between 0.25 and 1. The timer only advances while no flock exists.
 * With SpawnEvery 3, the next flock comes about three seconds after the last one is destroyed.
 */
using UnityEngine;

public class DragonsLairBatManager : MonoBehaviour {

    private GameObject currentbats;
    public string batPrefab = "Prefabs/BatsPrefab";
    public float SpawnEvery = 3;
    public float travelDuration = 6;
    private float t;

    public void Update()
    {
        if (currentbats == null)
        {
            t += Time.deltaTime/SpawnEvery;
            if (t>=1)
            {
                t = 0;
                currentbats = Instantiate(Resources.Load(batPrefab)) as GameObject;
                currentbats.transform.parent = transform;
                float scale = Random.Range(.25f,1);
                currentbats.transform.localScale = new Vector3(scale,scale, scale);

                Vector3 newPos = new Vector3(-1600, Random.Range(375f, -375f), 0);
                currentbats.transform.localPosition = newPos;

                TweenPosition tween = currentbats.AddComponent<TweenPosition>();
                tween.duration = travelDuration;
                tween.from = newPos;
                tween.to = new Vector3(1600, newPos.y, 0);
                // After the timed Destroy, currentbats compares equal to null, which restarts the
                // spawn timer.
                Destroy(currentbats, travelDuration);
            }
        }
    }
}

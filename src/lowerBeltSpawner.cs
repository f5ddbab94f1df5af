/*
 * Spawns a random one of the first eight boxes here, waits timeToSpawnNextBox, then restarts
 * itself; setting panicMode ends the chain, which queueManager restarts after panic.
 */
using UnityEngine;
using System.Collections;

public class lowerBeltSpawner : MonoBehaviour
{
    public GameObject[] boxes;
    public float timeToSpawnNextBox;
    public bool panicMode;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("spawnBox");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator spawnBox()
    {
        if (!panicMode)
        {
            Instantiate(boxes[Random.Range(0, 8)], transform.position, transform.rotation);
            yield return new WaitForSeconds(timeToSpawnNextBox);
            StartCoroutine("spawnBox");
        }
    }
}

/*
 * Moves a lower-belt box each frame and tracks it in queueManager.lowerStartLane from Start until
 * it hits a lowerBoxHurdle, when it is removed and destroyed. Speed is step × deltaTime × 4: step
 * 1.5 at 0.02 s moves 0.12 × moveVector per frame.
 */
using UnityEngine;

public class lowerBoxMovement : MonoBehaviour
{
    public float moveSpeed, step;
    bool move;
    public float moveConstant;
    public Vector3 moveVector;
    public queueManager qManager;
    // Use this for initialization
    void Start()
    {
        qManager = GameObject.FindGameObjectWithTag("queueManager").GetComponent<queueManager>();
        moveConstant = 4;
        name = name.Replace("(Clone)", string.Empty);
        qManager.lowerStartLane.Add(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        moveSpeed = step * Time.deltaTime * moveConstant;
        transform.position -= moveVector * moveSpeed;
    }

    void OnCollisionEnter(Collision colObj)
    {
        if (colObj.gameObject.tag == "lowerBoxHurdle")
        {
            qManager.lowerStartLane.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}

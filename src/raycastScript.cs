using UnityEngine;

public class raycastScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Casts 20 units along the object's local up axis every frame.
        Vector3 fwd = transform.TransformDirection(Vector3.up);

        if (Physics.Raycast(transform.position, fwd, 20))
            print("There is something in front of the object!");
    }
}

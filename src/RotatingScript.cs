using UnityEngine;

public class RotatingScript : MonoBehaviour
{
    public float xRotation;
    public float yRotation;
    public float zRotation;

    public float SpeedRotation = 5f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Turns SpeedRotation degrees per frame about the given axis, so speed follows frame rate.
        transform.Rotate(new Vector3(xRotation, yRotation, zRotation), SpeedRotation);

    }



}

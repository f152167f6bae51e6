/*
 * Spins an object without stopping at rotationSpeed degrees per second about one local axis,
 * chosen by the enum.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour
{
    public RotateDirection rotationDirection;
    public float rotationSpeed = 15.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (rotationDirection == RotateDirection.x)
        {
            // The enum names differ from the axes turned: x spins about up, y about forward, and z
            // about left (negative x).
            transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
        } else if (rotationDirection == RotateDirection.y)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
        } else if (rotationDirection == RotateDirection.z)
        {
            transform.Rotate(Vector3.left * Time.deltaTime * rotationSpeed);
        }
    }

    public enum RotateDirection
    {
        x,
        y,
        z,
    }
}

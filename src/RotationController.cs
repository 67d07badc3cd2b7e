/*
 * Adds +1, -1 or 0 degrees to the object's z angle each physics step, depending on which band
 * currentRotation falls in; currentRotation is never written here and must be set from outside.
 */
using UnityEngine;

public class RotationController : MonoBehaviour
{
    public float[] targetAngles;
    public float rotationSpeed = 2f;
    public float attractionThreshold = 5f;
    public float newRotation;
    public float currentRotation;

    void FixedUpdate()
    {

        
        // Example: 92 gives +1 per step (50 degrees per second at 0.02 s steps) and 88 gives -1.
        // Exactly 85, 80, anything from 89.4 to 90.6, and anything outside 75–95 give 0.
        if (currentRotation > 90.6 && currentRotation < 95f)
        {
            newRotation = 1;
        }
        else if (currentRotation < 89.4 && currentRotation > 85f)
        {
                newRotation = -1;
            
        }
        else if (currentRotation > 80.6 && currentRotation < 85f)
        {
            newRotation = 1;
        }
        else if (currentRotation < 79.4 && currentRotation > 75f)
        {
            newRotation = -1;

        }
        else
        { newRotation = 0; }
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + newRotation);



    }
}

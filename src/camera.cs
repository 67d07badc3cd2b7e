/*
 * Runs an orbiting follow camera. Mouse input builds up yaw and pitch, with pitch clamped to ±90,
 * and the same yaw change turns playerBody. The camera then eases toward a point distance units
 * behind the target along its view and height units up. Update keeps the cursor lock matching
 * lockCursor, although Start always locks it first.
 */
using UnityEngine;

public class camera : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float smoothSpeed = 0.125f;

    public bool lockCursor;
    public float mouseSensitivity = 100f;
    public Transform playerBody;

    public float xRotation = 0f;
    private float yRotation = 0f;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void LateUpdate()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Subtracting mouse Y makes moving the mouse up tilt the view upward.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        yRotation += mouseX;

        transform.localRotation = Quaternion.Euler(xRotation, yRotation, 0f);
        playerBody.Rotate(Vector3.up * mouseX);

        Vector3 desiredPosition = target.position - transform.forward * distance + Vector3.up * height;
        // A fixed fraction of the remaining gap is closed per frame, so with 0.125 a gap of 8
        // shrinks to 7; the catch-up speed depends on frame rate.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
        transform.position = smoothedPosition;
    }

    private void Update()
    {
        if (lockCursor)
        {
            if (Cursor.lockState != CursorLockMode.Locked)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
        else if (Cursor.lockState != CursorLockMode.None)
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }
}

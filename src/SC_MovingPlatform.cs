/*
 * Carries the player along with the moving object he stands on, such as the train: each frame a
 * short ray down finds that object, and when it is the one found on the last frame the player is
 * moved by as much as it has moved since then.
 */
using UnityEngine;

public class SC_MovingPlatform : MonoBehaviour
{
    public float groundDistance = 1.2f;

    private Transform _platform;
    private Vector3 _lastPosition;

    private void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, groundDistance))
        {
            if (hit.transform == _platform)
            {
                transform.position += _platform.position - _lastPosition;
            }
            _platform = hit.transform;
            _lastPosition = _platform.position;
        }
        else
        {
            _platform = null;
        }
    }
}

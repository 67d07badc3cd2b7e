/*
 * Parents any colliding object to this transform and sets its parent to null on exit, so riders
 * move with the platform and are then detached to the scene root, whatever parent they had before.
 */
using UnityEngine;

public class Platforma : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        collision.transform.parent = transform;
    }
    private void OnCollisionExit(Collision collision)
    {
        collision.transform.parent = null;
    }
}

/*
 * Picks up, carries and throws rigidbodies with the mouse, as configured by the grab classes in
 * PlayerController.cs. Holding the left button picks up the Rigidbody under the screen centre whose
 * tag is one of Tags, within that kind's pickup range, and keeps it at that kind's distance in
 * front of the camera. Releasing the button, or the object ending up farther than that kind's max
 * grab distance, drops it; the right button throws it with that kind's throw strength.
 */
using UnityEngine;

public class DragRigidbodyUse : MonoBehaviour
{
    public GrabObjectClass ObjectGrab = new GrabObjectClass();
    public ItemGrabClass ItemGrab = new ItemGrabClass();
    public DoorGrabClass DoorGrab = new DoorGrabClass();
    public TagsClass Tags = new TagsClass();

    private Camera _camera;
    private Rigidbody _held;
    private float _distance;
    private float _maxGrab;
    private float _throw;

    private void Start()
    {
        _camera = GetComponentInChildren<Camera>();
    }

    private void Update()
    {
        if (_held == null)
        {
            if (Input.GetMouseButton(0))
            {
                Pick();
            }
            return;
        }

        Transform view = _camera.transform;
        if (!Input.GetMouseButton(0) || Vector3.Distance(_held.position, view.position) > _maxGrab)
        {
            Drop();
            return;
        }

        // The object is pulled a fifth of the way to the hold point on each physics step.
        _held.velocity = (view.position + view.forward * _distance - _held.position) * 10f;

        if (Input.GetMouseButtonDown(1))
        {
            _held.AddForce(view.forward * _throw, ForceMode.Impulse);
            Drop();
        }
    }

    private void Pick()
    {
        Ray ray = _camera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        float range = Mathf.Max(ObjectGrab.m_PickupRange, Mathf.Max(ItemGrab.m_ItemPickupRange, DoorGrab.m_DoorPickupRange));
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, range) || hit.rigidbody == null)
        {
            return;
        }

        string tag = hit.transform.tag;
        if (tag == Tags.m_InteractTag && hit.distance <= ObjectGrab.m_PickupRange)
        {
            Hold(hit.rigidbody, ObjectGrab.m_distance, ObjectGrab.m_maxDistanceGrab, ObjectGrab.m_ThrowStrength, ObjectGrab.m_FreezeRotation);
        }
        else if (tag == Tags.m_InteractItemsTag && hit.distance <= ItemGrab.m_ItemPickupRange)
        {
            Hold(hit.rigidbody, ItemGrab.m_ItemDistance, ItemGrab.m_ItemMaxGrab, ItemGrab.m_ItemThrow, ItemGrab.m_FreezeRotation);
        }
        else if (tag == Tags.m_DoorsTag && hit.distance <= DoorGrab.m_DoorPickupRange)
        {
            Hold(hit.rigidbody, DoorGrab.m_DoorDistance, DoorGrab.m_DoorMaxGrab, DoorGrab.m_DoorThrow, false);
        }
    }

    private void Hold(Rigidbody body, float distance, float maxGrab, float throwStrength, bool freezeRotation)
    {
        _held = body;
        _distance = distance;
        _maxGrab = maxGrab;
        _throw = throwStrength;
        _held.useGravity = false;
        _held.freezeRotation = freezeRotation;
    }

    private void Drop()
    {
        _held.useGravity = true;
        _held.freezeRotation = false;
        _held = null;
    }
}

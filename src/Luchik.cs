/*
 * Each frame aims a ray from the screen centre through fpcCamera, limited to maxDistanceRay, and
 * opens a Door1 it hits when F is pressed.
 */
using UnityEngine;

public class Luchik : MonoBehaviour
{

Ray ray;
RaycastHit hit;
public float maxDistanceRay;
public Camera fpcCamera;
    // Update is called once per frame
    void Update()
    {
        Ray();
        Interact();
        Debug.DrawRay(ray.origin,ray.direction*maxDistanceRay,Color.green);
    }
    void Ray()
    {
        ray = fpcCamera.ScreenPointToRay(new Vector2(Screen.width/2,Screen.height/2));
    }
    void Interact()
    {
        if(Physics.Raycast(ray,out hit,maxDistanceRay)&&hit.transform.GetComponent<Door1>())
        {
            Debug.DrawRay(ray.origin,ray.direction*maxDistanceRay,Color.green);
            // True only on the frame the key goes down, so holding F toggles once.
            if(Input.GetKeyDown(KeyCode.F))
            {
                hit.transform.GetComponent<Door1>().Open();
            }
        }
    }
}

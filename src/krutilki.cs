/*
 * Spins its object about local z at 1000 degrees per second, writing only z of the local Euler
 * angles each frame and keeping x and y.
 */
using UnityEngine;

public class krutilki : MonoBehaviour
{
    float speedd = 1000;
    float angle = 1;


    void Update()
    {
        angle += Time.deltaTime * speedd;

        Vector3 euler = transform.localEulerAngles;
        euler.z = angle;

        transform.localRotation = Quaternion.Euler(euler);
    }
}

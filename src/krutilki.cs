using UnityEngine;

public class krutilki : MonoBehaviour
{
    float speedd = 1000;
    float angle = 1;


    void Update()
    {
        angle += Time.deltaTime * speedd;

        Vector3 euler = transform.eulerAngles;
        euler.z = angle;

        transform.localRotation = Quaternion.Euler(euler);
    }
}

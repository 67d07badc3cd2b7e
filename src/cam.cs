using UnityEngine;

/// <summary>
/// Places this object at the player's x and z, raised b units above the player.
/// </summary>
public class cam : MonoBehaviour
{
    public Transform player;

    public float a;
    public float b;
   
    void Update()
    {
        transform.position = player.position;
        a = player.position.y + b;

        transform.position = new Vector3 (player.position.x, a, player.position.z);
    }
}

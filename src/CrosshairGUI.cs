/*
 * Draws a crosshair at the centre of the screen on every GUI pass while the component is enabled.
 */
using UnityEngine;

public class CrosshairGUI : MonoBehaviour
{
    public float size = 20f;

    private void OnGUI()
    {
        GUI.Label(new Rect((Screen.width - size) / 2, (Screen.height - size) / 2, size, size), "+");
    }
}

/*
 * Sets a 1920×1080 windowed resolution once, when this component starts.
 */
using UnityEngine;

public class ForceResolution : MonoBehaviour
{
    void Start()
    {
        int width = 1920;
        int height = 1080;
        bool fullscreen = false;

        Screen.SetResolution(width, height, fullscreen);
    }
}

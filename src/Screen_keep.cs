/*
 * Keeps the window at a 16:9 aspect by resizing it in windowed mode at start and whenever Update
 * sees the screen size change.
 */
using UnityEngine;

public class Screen_keep : MonoBehaviour
{
    int lastWidth;
    int lastHeight;

    void Start()
    {
        lastWidth = Screen.width;
        lastHeight = Screen.height;

        EnforceAspect();
    }

    void Update()
    {
        if (Screen.width != lastWidth || Screen.height != lastHeight)
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;

            EnforceAspect();
        }
    }

    void EnforceAspect()
    {
        float target = 16f / 9f;

        float current =
            (float)Screen.width / Screen.height;

        // A window that is too wide keeps its height, e.g. 2560×1080 becomes 1920×1080; otherwise
        // the width is kept, e.g. 1280×1024 becomes 1280×720.
        if (current > target)
        {
            Screen.SetResolution(
                Mathf.RoundToInt(Screen.height * target),
                Screen.height,
                false
            );
        }
        else
        {
            int h =
                Mathf.RoundToInt(Screen.width / target);

            Screen.SetResolution(
                Screen.width,
                h,
                false
            );
        }
    }
}

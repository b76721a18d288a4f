using UnityEngine;

public class MultiPlatForm
{
    /// <summary>
    /// Half of how much wider the screen is than a 3:2 screen of its height, so that the joystick
    /// keeps its distance from the screen's edge. For example, 568x320 gives (568 - 480) / 2 = 44.
    /// </summary>
    public static int DeviceOffset
    {
        get
        {
            return (Screen.width - Screen.height * 3 / 2) / 2;
        }
    }
}

using UnityEngine;

public class ScreenHeightAdjustment
{
    /// <summary>
    /// Screens below 640 pixels high are size 1, from 640 size 2, and from 1080 size 3.
    /// </summary>
    public static int deviceSize
    {
        get
        {
            if (Screen.height >= 1080)
            {
                return 3;
            }
            if (Screen.height >= 640)
            {
                return 2;
            }
            return 1;
        }
    }
}

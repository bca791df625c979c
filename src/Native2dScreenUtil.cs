using UnityEngine;

/// <summary>
/// World points of the screen's corners, through the main camera.
/// </summary>
public static class Native2dScreenUtil
{
    public static Vector3 GetScreenBottomLeft()
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
    }

    public static Vector3 GetScreenBottomRight()
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
    }
}

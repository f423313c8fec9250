/*
 * Works out the main orthographic camera's view size in world units once, in Awake. Example:
 * orthographic size 5 on a 1920x1080 screen gives height 10 and width about 17.78.
 */
using UnityEngine;

public class ScreenParams : SingletonNotPersistent<ScreenParams> 
{
    public float ScreenWorldHeight { get; private set; }
    public float ScreenWorldWidth { get; private set; }

    private void Awake()
    {
        ScreenWorldHeight = Camera.main.orthographicSize * 2;
        ScreenWorldWidth = ScreenWorldHeight / Screen.height * Screen.width;
    }
}

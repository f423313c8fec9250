/*
 * Recomputes the allowed camera centre in Awake and in every Update, from the current frame's
 * corners, the screen's world size and MinX; each axis can be switched off.
 * SmoothChangeMinXAfterBackgroundMapChangeBottomScreen tweens MinX, which LimitCamera reads each
 * frame, so the left bound slides instead of jumping.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Clamps the camera inside the current frame's corners, and never left of MinX, every frame; there
/// is no right-hand limit.
/// </summary>
public class CameraLimitMovements : SingletonNotPersistent<CameraLimitMovements>
{
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;

    private bool _usingYLimits = true;
    private bool _usingXLimits = true;

    private void Awake()
    {
        LimitCamera();
    }

    private void Update()
    {
        LimitCamera();
    }

    private void LimitCamera()
    {
        var y = transform.position.y;
        var x = transform.position.x;

        var worldHeight = SingletonNotPersistent<ScreenParams>.Instance.ScreenWorldHeight;
        var worldWidth = SingletonNotPersistent<ScreenParams>.Instance.ScreenWorldWidth;

        var frame = SingletonNotPersistent<FramesManager>.Instance.GetCurrentFrame();

        // The bounds apply to the camera centre, so half the screen height is kept from each
        // corner; corners at y 0 and 20 with a screen 10 units high allow a centre y from 5 to 15.
        var minY = frame.BottomCorner.transform.position.y + worldHeight / 2;
        var maxY = frame.TopCorner.transform.position.y - worldHeight / 2;

        var minX = Mathf.Max(frame.LeftCorner.transform.position.x + worldWidth / 2, MinX);

        if (_usingYLimits) y = Mathf.Clamp(transform.position.y, minY, maxY);
        if (_usingXLimits) x = Mathf.Clamp(transform.position.x, minX, float.MaxValue);

        transform.position = new Vector3(x, y, transform.position.z);
    }

    public void TurnXLimits(bool isOn)
    {
        _usingXLimits = isOn;
    }

    public void TurnYLimits(bool isOn)
    {
        _usingYLimits = isOn;
    }

    public void SmoothChangeMinXAfterBackgroundMapChangeBottomScreen()
    {
        var mapBottomMinX = SingletonNotPersistent<BackgroundMapChangeManager>.Instance.BackgroundBottomGo.transform
                                .position.x +
                            SingletonNotPersistent<BackgroundMapChangeManager>.Instance
                                .GetWorldSpriteSizeBackgroundMapChangeBottom().x / 2 +
                            SingletonNotPersistent<ScreenParams>.Instance.ScreenWorldWidth / 2;
        // The tween starts at the player's x and slides over 1.5 s to the point where the view's
        // left edge meets the right edge of the bottom map-change sprite.
        MinX = PlayerMovement.Instance.transform.position.x;
        DOTween.To(() => MinX,
                x => MinX = x,
                mapBottomMinX, 1.5f)
            .SetUpdate(UpdateType.Fixed);
    }
}

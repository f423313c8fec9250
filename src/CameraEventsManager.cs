/*
 * Once armed, checks each frame whether the top edge of the main camera's view has dropped below
 * the bottom edge of the top map-change background. When it has, it disarms and raises
 * OnTopScreenLowerBackgroundMapChangeTop, so the event fires a single time for each call to
 * WaitToLowerBackgroundMapChangeTop.
 */
using System;
using UnityEngine;

public class CameraEventsManager : SingletonNotPersistent<CameraEventsManager>
{
    public Action OnTopScreenLowerBackgroundMapChangeTop = delegate { };
    private bool _waitToLowerBackgroundMapChangeTop;
    private GameObject _backgroundMapChangeTop;
    private SpriteRenderer _backgroundMapChangeTopSpriteRenderer;
    private Camera _camera;

    private void Awake()
    {
        _backgroundMapChangeTop = SingletonNotPersistent<BackgroundMapChangeManager>.Instance.BackgroundTopGo;
        _backgroundMapChangeTopSpriteRenderer = _backgroundMapChangeTop.GetComponent<SpriteRenderer>();
        _camera = Camera.main;
    }

    private void Update()
    {
        if (!_waitToLowerBackgroundMapChangeTop) return;

        // Viewport (1,1) is the top-right corner, and only its world y is used, compared against
        // the object's y minus half the sprite height.
        var topScreenPosition = _camera.ViewportToWorldPoint(new Vector2(1, 1));
        var passed = topScreenPosition.y <
                     _backgroundMapChangeTop.transform.position.y - _backgroundMapChangeTopSpriteRenderer.bounds.size.y / 2;
        if (_waitToLowerBackgroundMapChangeTop && passed)
        {
            _waitToLowerBackgroundMapChangeTop = false;
            OnTopScreenLowerBackgroundMapChangeTop();
        }
    }

    public void WaitToLowerBackgroundMapChangeTop()
    {
        _waitToLowerBackgroundMapChangeTop = true;
    }
}

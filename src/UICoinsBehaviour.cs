/*
 * Slides the coin counter off screen to the left and back. Hide stores the current position before
 * moving, so Show returns to wherever the last Hide started. Both slide durations depend on the
 * player's horizontal speed.
 */
using UnityEngine;
using DG.Tweening;

public class UICoinsBehaviour : SingletonNotPersistent<UICoinsBehaviour>
{
    RectTransform _rectTransform;

    Vector3 _storedPosScreen;

    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    public void Show()
    {
        // Duration is 100 / (10v + 100) for horizontal velocity v: at v = 0 it takes 1 second, at
        // v = 10 it takes 0.5 seconds.
        _rectTransform.DOMove(new Vector3(_storedPosScreen.x, _rectTransform.position.y, _rectTransform.position.z), 100f / (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x * 10f + 100f));
    }

    public void Hide()
    {
        _storedPosScreen = transform.position;
        _rectTransform.DOMove(new Vector3(Camera.main.ViewportToScreenPoint(new Vector2(0, 1)).x - 300, _rectTransform.position.y, _rectTransform.position.z), 100f / (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x * 10f + 100f));
    }
}

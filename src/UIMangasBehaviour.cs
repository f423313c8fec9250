/*
 * Slides the manga counter off screen to the left and back. Hide stores the current position
 * before moving, so Show returns to wherever the last Hide started. Both slide durations depend on
 * the player's horizontal speed.
 */
using UnityEngine;
using DG.Tweening;

public class UIMangasBehaviour : SingletonNotPersistent<UIMangasBehaviour>
{
    RectTransform _rectTransform;

    Vector3 _storedPosScreen;

    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    public void Show()
    {
        // Duration is 100 / (10v + 100) for horizontal velocity v: at v = 5 it takes about 0.67
        // seconds, at v = 0 one second.
        _rectTransform.DOMove(new Vector3(_storedPosScreen.x, _rectTransform.position.y, _rectTransform.position.z), 100f / (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x * 10f + 100f));
    }

    public void Hide()
    {
        _storedPosScreen = transform.position;
        _rectTransform.DOMove(new Vector3(Camera.main.ViewportToScreenPoint(new Vector2(0, 1)).x - 300, _rectTransform.position.y, _rectTransform.position.z), 100f / (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x * 10f + 100f));
    }
}

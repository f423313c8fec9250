/*
 * Slides the score panel sideways. Hide saves the panel's current position and moves it to x =
 * -200, left of the screen's left edge, and Show moves it back to the saved x. Calling Show before
 * any Hide targets x = 0.
 */
using DG.Tweening;
using UnityEngine;

public class UIScoreBehaviour : SingletonNotPersistent<UIScoreBehaviour>
{
    private RectTransform _rectTransform;
    private Vector3 _storedPosScreen;

    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    public void Show()
    {
        // Duration is 100 / (vx * 10 + 100) seconds: 1 s at vx 0 and 0.5 s at vx 10, so a faster
        // player gives a shorter slide.
        _rectTransform.DOMove(new Vector3(_storedPosScreen.x, _rectTransform.position.y, _rectTransform.position.z), 100 / (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x * 10 + 100));
    }

    public void Hide()
    {
        _storedPosScreen = transform.position;

        _rectTransform.DOMove(new Vector3(Camera.main.ViewportToScreenPoint(new Vector2(0, 1)).x - 200, _rectTransform.position.y, _rectTransform.position.z), 100 / (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x * 10 + 100));
    }
}

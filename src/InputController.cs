/*
 * Turns LeanTouch gestures and on-screen buttons into control events. Swipes that start in the
 * left quarter of the screen become right or up events, drags that start to the right of that area
 * become attack drags, and the jump button reports held time every frame until it is released.
 * ToggleInput blocks swipes only.
 */
using System;
using Lean;
using UnityEngine;

public class InputController : SingletonNotPersistent<InputController>
{
    public Action OnSwipeToRightControl = delegate { };
    public Action OnSwipeToUpControl = delegate { }; //SWIPE to up event action
    public Action OnSwipeToDownControl = delegate { }; //SWIPE to down event action
    public Action<float> OnFingerHeldSetControl = delegate { }; //if you held your finger on the screen
    public Action OnFingerHeldUpControl = delegate { };
    public Action<LeanFinger> OnFingerAttackDrag = delegate { };
    public Action OnFingerAttackUp = delegate { };

    private bool _disableInput;

    private float _jumpTimePressed;
    private bool _jumpPressed;

    [HideInInspector]
    public float ControlXScreenSize;

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerDrag += OnFingerDrag;
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerDrag -= OnFingerDrag;
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    private void Awake()
    {
        // The swipe zone is the left quarter of the screen width in pixels, which is 270 on a
        // screen 1080 pixels wide.
        ControlXScreenSize = Screen.width / 4f;
    }

    private void Update()
    {
        if (_jumpPressed)
        {
            _jumpTimePressed += Time.deltaTime;
            // Listeners receive the total time held so far, about 0.1 after six frames at 60 fps,
            // not the time of one frame.
            OnFingerHeldSetControl(_jumpTimePressed);
        }
        else if (Math.Abs(_jumpTimePressed) > 0)
        {
            // The reset happens on the frame after release, so the next press counts from zero.
            _jumpTimePressed = 0;
        }
    }

    public void ToggleInput(bool isOn)
    {
        _disableInput = !isOn;
    }

    public void OnJumpButtonDown()
    {
        _jumpPressed = true;
    }

    public void OnJumpButtonUp()
    {
        _jumpPressed = false;
        OnFingerHeldUpControl();
    }

    public void OnSlideButtonClicked()
    {
        OnSwipeToDownControl();
    }

    private void OnFingerDrag(LeanFinger leanFinger)
    {
        if (leanFinger.StartScreenPosition.x > ControlXScreenSize &&
            leanFinger.StartScreenPosition.x < Screen.width)
        {
            OnFingerAttackDrag(leanFinger);
        }
    }

    public void OnFingerSwipe(LeanFinger leanFinger)
    {
        if (_disableInput) return;

        //Block swipe if start touch finger is outside the left side of the screen
        if (leanFinger.StartScreenPosition.x > ControlXScreenSize)
            return;

        var swipeDelta = leanFinger.SwipeDelta;
        // A swipe counts as right only if its x is larger than the size of its y, so the right and
        // up checks can never both pass; left, down and exact-diagonal swipes raise no event.
        if (swipeDelta.x > Mathf.Abs(swipeDelta.y))
        {
            OnSwipeToRightControl();
        }

        // SWIPE up.
        if (swipeDelta.y > Mathf.Abs(swipeDelta.x))
        {
            OnSwipeToUpControl();
        }
    }
}

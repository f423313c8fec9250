/*
 * Moves the player right with a rigidbody and handles jump and slide input. Each Update, unless
 * the player is dead or the game is paused, it does three things. It passes the vertical speed to
 * the animator. After WaitToVelocityYZero, it fires OnVelocityYZero once when that speed drops
 * below 0.5. It pushes forward while the horizontal speed is under the target and moving is
 * enabled. Holding a finger jumps and releasing ends the hold. A downward swipe either drops the
 * player through a platform or starts a timed slide. The target speed starts at the configured
 * minimum and grows per style up to the maximum.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Перемещение игрока.
/// </summary>
public class PlayerMovement : SingletonNotPersistent<PlayerMovement>
{
    [HideInInspector]
    public bool Sliding;
    [HideInInspector]
    public Rigidbody2D Rigidbody2D;
    private PlayerAnimatorController _animatorController;
    private bool _moving = true;
    /// <summary>
    /// Velocity saved when a slide starts and restored when it ends.
    /// </summary>
    private Vector2 _storedVelocity;
    private bool _waitToVelocityYZero;
    private float _moovingSpeed;
    /// <summary>
    /// Set by the first accepted jump call of a hold, so later held calls can keep lifting the
    /// player after leaving the ground. Cleared on release.
    /// </summary>
    private bool _jumpStarted;

    public System.Action OnVelocityYZero = () => { };

    private void Awake()
    {
        Rigidbody2D = GetComponent<Rigidbody2D>();
        _animatorController = GetComponent<PlayerAnimatorController>();
        _moovingSpeed = Config.MinMoovingSpeed;
    }

    private void OnEnable()
    {
        SingletonNotPersistent<InputController>.Instance.OnFingerHeldSetControl += OnHeldJump;
        SingletonNotPersistent<InputController>.Instance.OnFingerHeldUpControl += OnHeldUpJump;
        SingletonNotPersistent<InputController>.Instance.OnSwipeToDownControl += OnSwipeToDown;
    }

    private void OnDisable()
    {
        if (SingletonNotPersistent<InputController>.Instance != null)
        {
            SingletonNotPersistent<InputController>.Instance.OnFingerHeldSetControl -= OnHeldJump;
            SingletonNotPersistent<InputController>.Instance.OnFingerHeldUpControl -= OnHeldUpJump;
            SingletonNotPersistent<InputController>.Instance.OnSwipeToDownControl -= OnSwipeToDown;
        }
    }

    private void Update()
    {
        if (SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead ||
            Singleton<PauseGameManager>.Instance.Paused)
        {
            return;
        }
        SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeVerticalVelocity(Rigidbody2D.velocity.y);
        if (_waitToVelocityYZero)
        {
            if (Mathf.Abs(Rigidbody2D.velocity.y) < 0.5f)
            {
                _waitToVelocityYZero = false;
                OnVelocityYZero();
            }
        }
        if (Rigidbody2D.velocity.x < _moovingSpeed && _moving)
        {
            Move();
        }
    }

    public void WaitToVelocityYZero()
    {
        _waitToVelocityYZero = true;
    }

    public void SetDefaultSpeed()
    {
        // The tween lasts 2 divided by the current horizontal speed. For example, a speed of 8
        // gives 0.25 s to reach the target speed with zero vertical speed.
        DOTween.To(() => Rigidbody2D.velocity, x => Rigidbody2D.velocity = x,
            new Vector2(_moovingSpeed, 0), 2 / Rigidbody2D.velocity.x);
    }

    public void ChangeSpeedForSlashAttack()
    {
        // Turns off the forward push in Update. It stays off until Moving(true) is called.
        Moving(false);
        DOTween.To(() => Rigidbody2D.velocity, x => Rigidbody2D.velocity = x,
            new Vector2(11, 0), 0.5f);
    }

    public void Moving(bool move)
    {
        _moving = move;
    }

    public void AddMoovingSpeed()
    {
        // Adds the per-style step, but clamps the result at the maximum.
        if (_moovingSpeed + Config.AddMoovingSpeedPerStyle <= Config.MaxMoovingSpeed)
        {
            _moovingSpeed += Config.AddMoovingSpeedPerStyle;
        }
        else
        {
            _moovingSpeed = Config.MaxMoovingSpeed;
        }
    }

    private void OnHeldJump(float time)
    {
        if (Sliding)
        {
            return;
        }
        Jump(time);
    }

    private void OnHeldUpJump()
    {
        _jumpStarted = false;
    }

    /// <summary>
    /// Событие нажатия на кнопку призгнуть 
    /// </summary>
    private void OnSwipeToDown()
    {
        // On a platform, a swipe down turns its triggers on and no slide starts.
        if (CheckOnPlatform())
        {
            return;
        }
        // A slide needs a vertical speed near zero, no slide already running, and contact with
        // ground or a platform.
        if (Mathf.Abs(Rigidbody2D.velocity.y) > 0.3f
            || Sliding
            || !SingletonNotPersistent<PlayerCollisionManager>.Instance.IsOnGroundOrPlatform())
        {
            return;
        }

        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Slide);
        SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeState(
            PlayerAnimatorController.AnimationState.Slide);
        StartCoroutine(Slide());
    }

    private bool CheckOnPlatform()
    {
        var isOnPlatform = (bool)SingletonNotPersistent<PlayerCollisionManager>.Instance.IsOnPlatform()[0];
        if (!isOnPlatform)
        {
            return false;
        }
        List<GameObject> platforms =
            (List<GameObject>)SingletonNotPersistent<PlayerCollisionManager>.Instance.IsOnPlatform()[1];
        for (int i = 0; i < platforms.Count; i++)
        {
            if (platforms[i].GetComponentInParent<PlatformBehaviour>() != null)
            {
                platforms[i].GetComponentInParent<PlatformBehaviour>().ToggleTrigger(true, true);
            }
        }
        return true;
    }

    private IEnumerator Slide()
    {
        Sliding = true;
        _storedVelocity = Rigidbody2D.velocity;
        var slidingSpeed = _moovingSpeed + Config.SlidingAddSpeed;
        float timePassed = 0;
        // The clamp yields exactly slidingSpeed for any non-negative horizontal speed, and less
        // only when moving left.
        Rigidbody2D.AddForce(new Vector2(Mathf.Clamp(Rigidbody2D.velocity.x + slidingSpeed,
            0f, slidingSpeed), 0), ForceMode2D.Impulse);
        while (Sliding)
        {
            // Death stops all coroutines on this component. This loop ends at its next yield and
            // EndSlide is not run.
            if (SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead)
            {
                StopAllCoroutines();
            }
            // Time is summed from deltaTime until Config.SlidingTime is reached, and then the
            // saved velocity is restored.
            if (timePassed < Config.SlidingTime)
            {
                timePassed += Time.deltaTime;
            }
            else
            {
                EndSlide();
                break;
            }
            yield return null;
        }
        yield return null;
    }

    private void EndSlide()
    {
        Rigidbody2D.velocity = _storedVelocity;
        Sliding = false;
    }

    /// <summary>
    /// Перемещение игрока
    /// </summary>
    private void Move()
    {
        // Example: with a target of 8, a horizontal speed of 3 still clamps to a full push of 8.
        Rigidbody2D.AddForce(new Vector2(Mathf.Clamp(Rigidbody2D.velocity.x + _moovingSpeed,
            0f, _moovingSpeed), 0f));
    }

    /// <summary>
    /// Прыжок игрока
    /// </summary>
    private void Jump(float timeHeld)
    {
        // A call in mid-air is accepted only while a hold that began on the ground is still
        // active.
        if (!SingletonNotPersistent<PlayerCollisionManager>.Instance.IsOnGroundOrPlatform() && !_jumpStarted)
        {
            return;
        }
        _jumpStarted = true;
        // Once the hold passes the maximum hold time plus LeanTouch's held threshold, further held
        // calls do nothing.
        if (timeHeld > Config.MaxTimeToHeldJump + Lean.LeanTouch.Instance.HeldThreshold)
        {
            return;
        }
        _animatorController.ChangeState(PlayerAnimatorController.AnimationState.Jump);
        // Adds to the current vertical speed, so repeated held calls keep stacking until the clamp
        // at MaxJumpForce.
        float jumpForce = Rigidbody2D.velocity.y + Config.MinJumpForce
            + Config.JumpForce * timeHeld;
        Rigidbody2D.velocity =
            new Vector2(Rigidbody2D.velocity.x, Mathf.Clamp(jumpForce, 0, Config.MaxJumpForce));
    }
}

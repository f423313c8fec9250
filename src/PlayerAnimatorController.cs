/*
 * Drives the player's Spine animation from the ground state and the vertical speed, and turns
 * animation events into C# actions. Each Update reads the ground check from the collision manager
 * and uses the speed that movement code stored to pick Run, Jump or Fall. Other components ask for
 * Attack or Slide through ChangeState. ChangeState ignores repeats and any change CanInterrupt
 * blocks, picks time scales by map style and starts the clip. It detaches the event handler before
 * the switch and attaches it again after. SetCurrentSkeletonAnimation must run before any state
 * change so that a skeleton is bound.
 */
using System;
using UnityEngine;

/// <summary>
/// Управление анимацией игрока
/// </summary>
public class PlayerAnimatorController : SingletonNotPersistent<PlayerAnimatorController>
{
    /// <summary>
    /// These values index the switches in ChangeState and CanInterrupt.
    /// </summary>
    public enum AnimationState
    {
        Run = 0,
        Attack = 1,
        Jump = 2,
        Fall = 3,
        Slide = 4,
        SlashAttack = 5,
        SlashAttackDown = 6
    }
    private const string RunAnimKey = "run";

    private const string AttackAnimKey = "attack";
    private const string JumpAnimKey = "jump_up";
    private const string FallAnimKey = "jump_down";
    private const string SlideAnimKey = "slide";
    private const string SlashAttackAnimKey = "slash_attack";
    private const string SlashAttackDownAnimKey = "jump_down_slash";

    /// <summary>
    /// Time scale for attack clips outside the Pixel style. Pixel uses the smaller values set
    /// below.
    /// </summary>
    private float DefaultAttackTimeScale = 6;

    private SkeletonAnimation _currentSkeletonAnimation;
    /// <summary>
    /// Starts at Run (0) by default, so the first request for Run returns early and starts no clip.
    /// </summary>
    private AnimationState _currentSkeletonAnimationState;
    private string _defaultSortingLayerName;
    /// <summary>
    /// Entry of the last clip started. CanInterrupt compares its time with endTime to tell whether
    /// the clip has finished.
    /// </summary>
    private Spine.TrackEntry _currentTrackEntry;

    // Possible situations for control by other components
    #region Control Variables
    private float _verticalVelocity;
    private bool _onGround;
    #endregion

    /// <summary>
    /// Pixel style replacements: for example the run clip plays at 0.7 instead of 1, and attack at
    /// 2 instead of 6.
    /// </summary>
    private float PixelAnimationTimeScale = 0.7f;
    private float PixelAttackTimeScale = 2;
    private float PixelSlideTimeScale = 0.8f;
    private float PixelSlashAttackTimeScale = 1;

    /// <summary>
    /// OnEvent raises these from Spine event names. The empty lambdas let callers invoke them
    /// without a null check.
    /// </summary>
    public Action OnAttackTrigger = () => { };
    public Action OnStepTrigger = () => { };
    public Action OnSlideTrigger = () => { };

    private void Awake()
    {
        var renderer = GetComponentInChildren<Renderer>();
        // Stored so that ChangeSortingLayer can restore the original layer later.
        _defaultSortingLayerName = renderer.sortingLayerName;
    }

    private void Start()
    {
        SetCurrentSkeletonAnimation();
    }

    private void Update()
    {
        ChangeOnGround(SingletonNotPersistent<PlayerCollisionManager>.Instance.IsOnGroundOrPlatform());
        CheckAnimVarControls();
    }

    /// <summary>
    /// Binds to the last active child that has a SkeletonAnimation, moving the event handler off
    /// the previous skeleton first. A child switched on later is picked up only when this runs
    /// again.
    /// </summary>
    public void SetCurrentSkeletonAnimation()
    {
        if (_currentSkeletonAnimation != null)
        {
            UnsubscribeFromAnimEvents();
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy &&
                transform.GetChild(i).gameObject.GetComponent<SkeletonAnimation>() != null)
            {
                _currentSkeletonAnimation = transform.GetChild(i).gameObject.GetComponent<SkeletonAnimation>();
            }
        }
        SubsribeOnAnimEvents();
    }

    /// <summary>
    /// Изменение состояния анимации
    /// </summary>
    public void ChangeState(AnimationState state)
    {
        // Requesting the same state restarts nothing, so a looping clip keeps playing and the
        // event handler is left as it is.
        if (_currentSkeletonAnimationState == state)
        {
            return;
        }
        if (!CanInterrupt(state))
        {
            return;
        }
        // Detaching here and attaching again in AnimationStateChanged keeps exactly one OnEvent
        // handler on the skeleton.
        UnsubscribeFromAnimEvents();
        float attackAnimTimeScale = DefaultAttackTimeScale;
        float slashAttackAnimTimeScale = DefaultAttackTimeScale;
        float slideAnimTimeScale = 1;
        float animTimeScale = 1;
        if (SingletonNotPersistent<GameManager>.Instance.CurrentStyle == MapStyle.Pixel)
        {
            animTimeScale = PixelAnimationTimeScale;
            attackAnimTimeScale = PixelAttackTimeScale;
            slashAttackAnimTimeScale = PixelSlashAttackTimeScale;
            slideAnimTimeScale = PixelSlideTimeScale;
        }
        switch (state)
        {
            case AnimationState.Run:
                ChangeAnimationState(RunAnimKey, true, animTimeScale);
                break;
            case AnimationState.Attack:
                // Attack plays on track 1, over whatever runs on track 0, and does not loop.
                ChangeAnimationState(AttackAnimKey, false, attackAnimTimeScale, 1);
                break;
            case AnimationState.Jump:
                ChangeAnimationState(JumpAnimKey, true, animTimeScale);
                break;
            case AnimationState.Fall:
                ChangeAnimationState(FallAnimKey, true, animTimeScale);
                break;
            case AnimationState.Slide:
                ChangeAnimationState(SlideAnimKey, true, slideAnimTimeScale);
                break;
            case AnimationState.SlashAttack:
                ChangeAnimationState(SlashAttackAnimKey, false, slashAttackAnimTimeScale);
                break;
            case AnimationState.SlashAttackDown:
                Debug.Log("Play Slash Down Anim");
                ChangeAnimationState(SlashAttackDownAnimKey, false, slashAttackAnimTimeScale);
                break;
        }
        _currentSkeletonAnimationState = state;
        AnimationStateChanged();
    }

    /// <summary>
    /// Изменение анимации
    /// </summary>
    private void ChangeAnimationState(string animName, bool loop,
        float timeScale = -1, int trackIndex = 0)
    {
        _currentTrackEntry = _currentSkeletonAnimation.state.SetAnimation(trackIndex, animName, loop);
        // -1 keeps the clip's own speed. Every call in this class passes a scale.
        if (timeScale != -1)
        {
            _currentTrackEntry.timeScale = timeScale;
        }
    }

    /// <summary>
    /// Обработка переменных, которые контролируют анимации
    /// </summary>
    private void CheckAnimVarControls()
    {
        // While grounded, a vertical speed within ±0.2 counts as running. Outside that band, or in
        // the air, CheckVelocity picks Jump or Fall. A speed inside the band while in the air
        // changes nothing, so the last state holds.
        if (_onGround)
        {
            if (_verticalVelocity > -0.2f && _verticalVelocity < 0.2f)
            {
                ChangeState(AnimationState.Run);
            }
            else
            {
                CheckVelocity();
            }
        }
        else
        {
            CheckVelocity();
        }
    }

    /// <summary>
    /// Изменение анимации в зависимости от вертикальной скорости
    /// </summary>
    private void CheckVelocity()
    {
        if (_verticalVelocity > 0.2f)
        {
            ChangeState(AnimationState.Jump);
        }
        else if (_verticalVelocity < -0.2f)
        {
            ChangeState(AnimationState.Fall);
        }
    }

    /// <summary>
    /// Возможность перебить анимацию на другую
    /// </summary>
    /// <returns>True - если нет препятсвия</returns>
    private bool CanInterrupt(AnimationState nextAnimState)
    {
        bool result = true;
        bool animFinished = false;
        // With no entry yet, the clip is treated as unfinished.
        if (_currentTrackEntry != null)
        {
            animFinished = _currentTrackEntry.time >= _currentTrackEntry.endTime;
        }
        // Only certain pairs are blocked, and only until the current clip ends. Attack and
        // SlashAttack block Run, Slide blocks Run and Jump, and SlashAttackDown blocks Fall. Jump
        // and Fall can be interrupted by anything.
        switch (_currentSkeletonAnimationState)
        {
            case AnimationState.Run:
                if (nextAnimState == AnimationState.Run)
                {
                    result = false;
                }
                break;
            case AnimationState.Attack:
                if (nextAnimState == AnimationState.Run && !animFinished)
                {
                    result = false;
                }
                break;
            case AnimationState.Jump:
                break;
            case AnimationState.Fall:
                break;
            case AnimationState.Slide:
                if (nextAnimState == AnimationState.Run ||
                    nextAnimState == AnimationState.Jump)
                {
                    if (!animFinished)
                    {
                        result = false;
                    }
                }
                break;
            case AnimationState.SlashAttack:
                if (nextAnimState == AnimationState.Run && !animFinished)
                {
                    result = false;
                }
                break;
            case AnimationState.SlashAttackDown:
                if (nextAnimState == AnimationState.Fall && !animFinished)
                {
                    result = false;
                }
                break;
            default:
                // Reached only for a value outside the enum.
                throw new ArgumentOutOfRangeException();
        }
        return result;
    }

    public void ChangeOnGround(bool value)
    {
        // Update overwrites this every frame before reading it.
        _onGround = value;
    }

    public void ChangeVerticalVelocity(float value)
    {
        // PlayerMovement sets this every frame in which the player is not dead and the game is not
        // paused.
        _verticalVelocity = value;
    }

    /// <summary>
    /// Возврат или поднятие слоя отрисовки
    /// </summary>
    public void ChangeSortingLayer(bool isPlayer)
    {
        // false lifts the renderer to the "FrontPlayer" layer. true restores the layer captured in
        // Awake.
        var renderer = GetComponentInChildren<Renderer>();
        if (isPlayer)
        {
            renderer.sortingLayerName = _defaultSortingLayerName;
        }
        else
        {
            renderer.sortingLayerName = "FrontPlayer";
        }
    }

    /// <summary>
    /// This form always restores the default layer.
    /// </summary>
    public void ChangeSortingLayer()
    {
        var renderer = GetComponentInChildren<Renderer>();
        renderer.sortingLayerName = _defaultSortingLayerName;
    }

    /// <summary>
    /// Подписка на события анимации
    /// </summary>
    private void AnimationStateChanged()
    {
        SubsribeOnAnimEvents();
    }

    private void SubsribeOnAnimEvents()
    {
        _currentSkeletonAnimation.state.Event += OnEvent;
    }

    private void UnsubscribeFromAnimEvents()
    {
        _currentSkeletonAnimation.state.Event -= OnEvent;
    }

    private void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Both step events raise the same action. Event names not listed here are ignored.
        switch (e.Data.Name)
        {
            case "Attack":
                OnAttackTrigger();
                break;
            case "Step1":
                OnStepTrigger();
                break;
            case "Step2":
                OnStepTrigger();
                break;
            case "Slide":
                OnSlideTrigger();
                break;
        }
    }
}

/*
 * Plays a one-shot Spine animation each time the pooled cloud is enabled. When the animation
 * completes, it passes itself to the listeners and returns its object to the pool.
 */
using System;
using UnityEngine;

/// <summary>
/// Поведение облака мертвого игрока.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public class DeadCloudBehaviour : MonoBehaviour {
	private const string AnimNameKey = "animation";
	private SkeletonAnimation _skeletonAnimation;
	public Action<DeadCloudBehaviour> OnCompleteAnimation = (a) => { };

	private void Awake() {
		_skeletonAnimation = GetComponent<SkeletonAnimation>();
	}

	private void OnEnable() {
		_skeletonAnimation.state.SetAnimation(0, AnimNameKey, false);
		// The handler is added on each enable and removed in OnDisable, so a reused cloud keeps a
		// single handler.
		_skeletonAnimation.state.Complete += AnimationOnComplete;
	}

	private void OnDisable() {
		_skeletonAnimation.state.Complete -= AnimationOnComplete;
	}

	private void AnimationOnComplete(Spine.AnimationState state, int trackIndex, int loopCount) {
		OnCompleteAnimation(this);
		gameObject.Recycle();
	}
}

using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Scales popups in and out on unscaled time, so they animate while the game is paused.
/// </summary>
public static class PopupAnimationController
{
    private const float AnimationTime = 0.3f;

    public static void Open(Transform popup, Action onComplete = null)
    {
        popup.localScale = Vector3.zero;
        popup.gameObject.SetActive(true);
        popup.DOScale(1, AnimationTime).SetUpdate(true).OnComplete(() =>
        {
            onComplete?.Invoke();
        });
    }

    /// <summary>
    /// The popup is deactivated before onComplete runs.
    /// </summary>
    public static void Close(Transform popup, Action onComplete = null)
    {
        popup.DOScale(0, AnimationTime).SetUpdate(true).OnComplete(() =>
        {
            popup.gameObject.SetActive(false);
            onComplete?.Invoke();
        });
    }
}

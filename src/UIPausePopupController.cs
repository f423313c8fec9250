/*
 * Pause popup. On enable it binds its buttons and toggles, shows the current sound and music
 * settings in the toggles, and pauses the game with this object as the pause owner. Each button
 * closes through Close, which plays the close animation, then runs an optional action such as
 * loading a scene, and only then lifts the pause. The toggles are inverted: on means muted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPausePopupController : MonoBehaviour
{
    public Button ContinueButton;
    public Button MenuButton;
    public Button RestartButton;
    public Toggle SoundsToggle;
    public Toggle MusicToggle;

    void OnEnable()
    {
        ContinueButton.onClick.AddListener(ContinueButtonClicked);
        MenuButton.onClick.AddListener(MenuButtonClicked);
        RestartButton.onClick.AddListener(RestartButtonClicked);
        SoundsToggle.onValueChanged.AddListener(SoundsToggleOnValueChanged);
        MusicToggle.onValueChanged.AddListener(MusicToggleOnValueChanged);

        // Listeners are already bound here, so a changed isOn fires the toggle handler, which
        // plays a click and writes the same setting back to SoundManagerController.
        SoundsToggle.isOn = !Singleton<SoundManagerController>.Instance.SoundsEnabled;
        MusicToggle.isOn = !Singleton<SoundManagerController>.Instance.MusicEnabled;

        Singleton<PauseGameManager>.Instance.TogglePause(true, gameObject);
    }

    void OnDisable()
    {
        ContinueButton.onClick.RemoveListener(ContinueButtonClicked);
        MenuButton.onClick.RemoveListener(MenuButtonClicked);
        RestartButton.onClick.RemoveListener(RestartButtonClicked);
        SoundsToggle.onValueChanged.RemoveListener(SoundsToggleOnValueChanged);
        MusicToggle.onValueChanged.RemoveListener(MusicToggleOnValueChanged);
    }

    void ContinueButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        Close();

        // The sound pause is lifted as soon as the close starts, while the game pause is lifted
        // only when the close animation ends.
        Singleton<SoundManagerController>.Instance.PauseAllToggle(false);
    }

    void MenuButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        // Scene loads wait for the close animation, so the popup is fully hidden before the scene
        // changes.
        Close(()=> { UnityEngine.SceneManagement.SceneManager.LoadScene("Menu"); });
    }

    void RestartButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        Close(()=> {UnityEngine.SceneManagement.SceneManager.LoadScene("Game"); });
    }

    /// <summary>
    /// The action passed in runs before TogglePause(false), so a scene load is requested while the
    /// game is still paused by this object.
    /// </summary>
    void Close(Action onComplete = null)
    {
        PopupAnimationController.Close(transform, () => 
        {
            onComplete?.Invoke();

            Singleton<PauseGameManager>.Instance.TogglePause(false, gameObject);
        });
    }

    void SoundsToggleOnValueChanged(bool isOn)
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // A toggle that is on means muted, so the enabled flag passed on is !isOn.
        Singleton<SoundManagerController>.Instance.ToggleSoundsEnabled(!isOn);
    }

    void MusicToggleOnValueChanged(bool isOn)
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        Singleton<SoundManagerController>.Instance.ToggleMusicEnabled(!isOn);
    }
}

/*
 * Settings screen. While enabled it binds the sound and music toggles, the privacy policy button
 * and the back button, and sets the toggles from SoundManagerController with inverted meaning, so
 * a toggle that is on means that channel is disabled. Back hides the object, which runs OnDisable
 * and removes all listeners before the next opening.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISettingsScreenBehaviour : MonoBehaviour
{
    public Toggle SoundsToggle;
    public Toggle MusicToggle;
    public Button PrivacyPolicyButton;
    public Button BackButton;

    void OnEnable()
    {
        SoundsToggle.onValueChanged.AddListener(SoundsToggleOnValueChanged);
        MusicToggle.onValueChanged.AddListener(MusicToggleOnValueChanged);
        PrivacyPolicyButton.onClick.AddListener(PrivacyPolicyButtonClicked);
        BackButton.onClick.AddListener(BackButtonClicked);

        // Listeners are bound first, so a changed isOn fires the handler, which plays a click and
        // writes the same enabled value back.
        SoundsToggle.isOn = !Singleton<SoundManagerController>.Instance.SoundsEnabled;
        MusicToggle.isOn = !Singleton<SoundManagerController>.Instance.MusicEnabled;
    }

    void OnDisable()
    {
        SoundsToggle.onValueChanged.RemoveListener(SoundsToggleOnValueChanged);
        MusicToggle.onValueChanged.RemoveListener(MusicToggleOnValueChanged);
        PrivacyPolicyButton.onClick.RemoveListener(PrivacyPolicyButtonClicked);
        BackButton.onClick.RemoveListener(BackButtonClicked);
    }

    void SoundsToggleOnValueChanged(bool isOn)
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // A toggle that is on means muted, so !isOn is passed as the new enabled state.
        Singleton<SoundManagerController>.Instance.ToggleSoundsEnabled(!isOn);
    }

    void MusicToggleOnValueChanged(bool isOn)
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        Singleton<SoundManagerController>.Instance.ToggleMusicEnabled(!isOn);
    }

    void PrivacyPolicyButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        Application.OpenURL("epmty");
    }

    void BackButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // Deactivating triggers OnDisable, which unbinds every listener added in OnEnable.
        gameObject.SetActive(false);
    }
}

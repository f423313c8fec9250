/*
 * Runs the feedback popup's three buttons. One asks the social manager to send an email and then
 * closes the popup; the other two only close it. Each plays the click sound. Listeners are added
 * on enable and removed on disable, so reopening the popup does not register them twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFeedbackPopupBehaviour : MonoBehaviour
{
    public Button EmailUsButton;
    public Button NotNowButton;
    public Button CloseButton;

    void OnEnable()
    {
        EmailUsButton.onClick.AddListener(EmailUsButtonClicked);
        NotNowButton.onClick.AddListener(NotNowButtonClicked);
        CloseButton.onClick.AddListener(CloseButtonClicked);
    }

    void OnDisable()
    {
        EmailUsButton.onClick.RemoveListener(EmailUsButtonClicked);
        NotNowButton.onClick.RemoveListener(NotNowButtonClicked);
        CloseButton.onClick.RemoveListener(CloseButtonClicked);
    }

    void EmailUsButtonClicked()
    {
        // The email request is made before the click sound and the close animation start.
        Singleton<SocialManager>.Instance.SendEmail();
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        PopupAnimationController.Close(transform);
    }

    void NotNowButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        PopupAnimationController.Close(transform);
    }

    void CloseButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        PopupAnimationController.Close(transform);
    }
}

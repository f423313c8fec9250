/*
 * Main menu controller. While enabled it binds each menu button to a handler, starts the menu
 * music and logs the screen, then sends clicks to the shared singletons for sound, leaderboards,
 * email, analytics and scene loading, or opens the rate-us popup or settings screen. Listeners are
 * removed in OnDisable so that enabling the menu again does not register each handler twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIMenuManager : MonoBehaviour
{
    public Button PlayButton;
    public Button SettingsButton;
    public Button LeaderboardsButton;
    public Button RateUsButton;
    public Button EmailUsButton;
    public Button QuitButton;

    public GameObject RateUsPopup;
    public GameObject SettingsScreenGo;

    /// <summary>
    /// OnEnable runs every time this object becomes active, so the music request and the screen log
    /// repeat on each re-enable.
    /// </summary>
    private void OnEnable()
    {
        PlayButton.onClick.AddListener(PlayButtonClicked);
        SettingsButton.onClick.AddListener(SettingsButtonClicked);
        LeaderboardsButton.onClick.AddListener(LeaderboardsButtonClicked);
        QuitButton.onClick.AddListener(QuitButtonClicked);
        RateUsButton.onClick.AddListener(RateUsButtonClicked);
        EmailUsButton.onClick.AddListener(EmailUsButtonClicked);

        Singleton<SoundManagerController>.Instance.PlayBackgroundMusic(SoundManagerController.MenuType.MainMenu);
        Singleton<AnalyticsController>.Instance.LogScreen("Main Menu");
    }

    void OnDisable()
    {
        PlayButton.onClick.RemoveListener(PlayButtonClicked);
        SettingsButton.onClick.RemoveListener(SettingsButtonClicked);
        LeaderboardsButton.onClick.RemoveListener(LeaderboardsButtonClicked);
        QuitButton.onClick.RemoveListener(QuitButtonClicked);
        RateUsButton.onClick.RemoveListener(RateUsButtonClicked);
        EmailUsButton.onClick.RemoveListener(EmailUsButtonClicked);
    }

    void SettingsButtonClicked()
    {
        // The settings screen is a separate object shown over the menu; this handler only
        // activates it.
        SettingsScreenGo.SetActive(true);
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
    }

    void LeaderboardsButtonClicked()
    {
        Singleton<SocialManager>.Instance.ShowBestScoreLeaderboard();
        Singleton<AnalyticsController>.Instance.LeaderboardButtonClicked();
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
    }

    void PlayButtonClicked()
    {
        Singleton<AnalyticsController>.Instance.PlayButtonClicked();
        // Analytics are logged before the level load is requested, and the click sound is
        // requested right after.
        Singleton<UILoadingBehaviour>.Instance.LoadLevel("Game");
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
    }

    void RateUsButtonClicked()
    {
        // Opening the rate-us popup goes through the shared popup animation and plays no click
        // sound.
        PopupAnimationController.Open(RateUsPopup.transform);
    }

    void EmailUsButtonClicked()
    {
        Singleton<SocialManager>.Instance.SendEmail();
    }

    void QuitButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // Application.Quit is ignored in the Unity editor, so this button only ends a built
        // player.
        Application.Quit();
    }
}

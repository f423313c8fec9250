/*
 * Covers the main menu: its music and analytics screen, settings kept across a restart, the
 * loading fade into the Game scene, the settings toggles, the leaderboards, the rate-us and
 * feedback popups, and the email and quit buttons. Each test opens the menu through Play.Menu and
 * drives it with Play.Do's click, toggle and wait lines. It then reads the active objects, the
 * analytics hits, the saved values, or Application's opened URLs and quit flag.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuOpensWithItsMusicAndScreenLogged()
    {
        Play.Menu();

        Assert.Equal("Menu", SceneManager.ActiveSceneName);
        Assert.Equal("MainMenuMusic", Play.Music().clip.name);
        Assert.Contains("screen Main Menu", Play.Hits);
    }

    [Fact]
    public void ASecondStartKeepsTheCoinsAndMutedMusicAndSkipsTheTutorial()
    {
        // Prefs go to a file under a new random folder, so the second Play.Menu starts from what
        // the first session saved.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "PlayerPrefs.txt");
        try
        {
            Play.Menu();
            Assert.Contains("buttons: PlayButton, SettingsButton, LeaderboardsButton, RateUsButton, EmailUsButton, QuitButton", Program.Screenshot());
            // The first session mutes music, then starts a run and gets past its tutorial through
            // TapButton, and gains 2 coins below.
            Play.Do("click SettingsButton", "toggle MusicToggle", "click BackButton", "click PlayButton", "wait 2", "click TapButton");
            SingletonNotPersistent<CoinsManager>.Instance.AddCoins(2);

            Play.Menu();
            Assert.Contains("coins: 2,", Program.Screenshot());
            Play.Do("click SettingsButton");
            // After one MusicToggle click the toggle reads on while the music stays silent, so on
            // stands for muted. SoundsToggle was never clicked and reads off.
            Assert.Contains("toggles: SoundsToggle=off, MusicToggle=on", Program.Screenshot());
            Play.Do("click BackButton", "click PlayButton", "wait 2");
            Assert.Null(Play.Music());
            // No TutorialPopup appears because the first session already played a run.
            Assert.Null(Play.Active("TutorialPopup"));
        }
        finally
        {
            PlayerPrefs.FilePath = null;
        }
    }

    [Fact]
    public void PlayFadesTheLoadingPanelInLoadsTheGameAndFadesOut()
    {
        Play.Menu();
        // At 0.25 seconds the loading panel is part-way faded in while the Menu scene is still
        // active. By 0.75 seconds Game has loaded, and by 2.25 seconds the panel has faded to 0
        // and is gone.
        Play.Do("click PlayButton", "wait 0.25");
        var loading = Singleton<UILoadingBehaviour>.Instance;
        Assert.True(loading.Loading);
        Assert.InRange(loading.GetComponent<CanvasGroup>().alpha, 0.3f, 0.8f);
        Assert.Equal("Menu", SceneManager.ActiveSceneName);

        Play.Do("wait 0.5");
        Assert.Equal("Game", SceneManager.ActiveSceneName);
        Play.Do("wait 1.5");
        Assert.False(loading.Loading);
        Assert.Equal(0, loading.GetComponent<CanvasGroup>().alpha);
        Assert.Null(Play.Active("LoadingPanel"));
        Assert.Contains("event UI/PlayButton", Play.Hits);
    }

    [Fact]
    public void SettingsTogglesMuteAndAreSavedThenBackCloses()
    {
        Play.Menu();
        Play.Do("click SettingsButton", "toggle SoundsToggle", "toggle MusicToggle");
        var sound = Singleton<SoundManagerController>.Instance;
        var save = Singleton<SaveManager>.Instance;

        // Turning Sounds off updates both the live flag and the saved one, and its
        // ToggleChangeImage shows the off image.
        Assert.False(sound.SoundsEnabled);
        Assert.False(save.LoadSoundsEnabled());
        Assert.Null(Play.Music());
        Assert.False(save.LoadMusicEnabled());
        var images = Play.Active("SoundsToggle").GetComponent<ToggleChangeImage>();
        Assert.True(images.ImageOff.activeSelf);
        Assert.False(images.ImageOn.activeSelf);

        // A second MusicToggle click brings the menu music back and saves the flag as enabled.
        Play.Do("toggle MusicToggle");
        Assert.Equal("MainMenuMusic", Play.Music().clip.name);
        Assert.True(save.LoadMusicEnabled());

        Play.Do("click PrivacyPolicyButton", "click BackButton");
        Assert.Contains("epmty", Application.OpenedUrls);
        // BackButton closes the settings screen after the privacy link has opened.
        Assert.Null(Play.Active("SettingsScreen"));
    }

    [Fact]
    public void LeaderboardsShowTheBoardFromTheMenu()
    {
        Play.Menu();
        Play.Do("click LeaderboardsButton");

        Assert.Equal(1, LeaderboardUI.ShowCount);
        Assert.Contains("event UI/LeaderboardButton", Play.Hits);
    }

    [Fact]
    public void RateUsLowStarsOpenFeedbackTopStarOpensReviewDontAskIsSaved()
    {
        Play.Menu();
        Play.Do("click RateUsButton", "wait 0.5", "toggle Star2");
        // Toggling Star2 lights stars 0 to 2 and leaves 3 and 4 off. A second later, this low
        // rating swaps the rate-us popup for feedback.
        bool[] stars = Enumerable.Range(0, 5).Select(i => Play.All<Toggle>().Single(t => t.name == "Star" + i).isOn).ToArray();
        Assert.Equal(new[] { true, true, true, false, false }, stars);

        Play.Do("wait 1");
        Assert.NotNull(Play.Active("FeedbackPopup"));
        Assert.Null(Play.Active("RateUsPopup"));

        // The top star, Star4, opens the store review link and keeps RateUsPopup open instead of
        // opening feedback.
        Play.Do("click NotNowButton", "click RateUsButton", "wait 0.5", "toggle Star4", "wait 1");
        Assert.Contains("market://details?id=com.example.runner", Application.OpenedUrls);
        Assert.NotNull(Play.Active("RateUsPopup"));
        Assert.Null(Play.Active("FeedbackPopup"));

        Play.Do("click DontAskAgainButton", "wait 0.5");
        Assert.True(Singleton<SaveManager>.Instance.LoadDontShowRateUs());
        Assert.Null(Play.Active("RateUsPopup"));
    }

    [Fact]
    public void FeedbackEmailUsOpensMailAndEveryButtonCloses()
    {
        Play.Menu();
        // Passes rate with Star0, Star1 and Star2, all low, so feedback opens each time and each
        // pass closes it with a different button. Only FeedbackEmailUsButton opens mail, which is
        // why exactly one mailto link is recorded.
        string[] buttons = { "FeedbackEmailUsButton", "NotNowButton", "FeedbackCloseButton" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Play.Do("click RateUsButton", "wait 0.5", "toggle Star" + i, "wait 1");
            Assert.NotNull(Play.Active("FeedbackPopup"));
            Play.Do("click " + buttons[i], "wait 0.5");
            Assert.Null(Play.Active("FeedbackPopup"));
        }
        Assert.Single(Application.OpenedUrls, "mailto:support@example.com");
    }

    [Fact]
    public void EmailUsOpensMailAndQuitEndsTheGame()
    {
        Play.Menu();
        Play.Do("click EmailUsButton");
        Assert.Contains("mailto:support@example.com", Application.OpenedUrls);

        Play.Do("click QuitButton");
        Assert.True(Application.QuitRequested);
    }
}

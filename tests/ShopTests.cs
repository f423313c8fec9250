/*
 * Covers the coin shop, video-ad rewards, pause, sound effects and analytics through the same Play
 * helper. UnityPurchasing.PayNextPurchase decides whether the next purchase is paid, and
 * Advertisement.NextResult decides how the next ad ends. The tests read results from saved
 * amounts, HUD texts, popups, Time.timeScale, player position, the playing music and the Play.Hits
 * analytics lines.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    [Fact]
    public void CoinShopLabelsItsPacksKeepsPurchasesUnpaidAndAddsCoinsForAPaidOne()
    {
        Play.Game();
        Play.Do("click CoinsPlusButton", "wait 0.5");
        Assert.NotNull(Play.Active("CoinShopPopup"));
        // Opening the shop pauses the game by setting the time scale to 0.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("5 Coins", Play.Text("Pack1Title"));
        Assert.Equal("2.99 $", Play.Text("Pack2Price"));
        Assert.Equal("50 Coins", Play.Text("Pack3Title"));

        Play.Do("click BuyPack1Button", "wait 0.5");
        // Without PayNextPurchase the purchase stays unpaid, so no coins are added and no
        // congratulation shows.
        Assert.Equal(0, Singleton<SaveManager>.Instance.LoadCoins());
        Assert.Null(Play.Active("CongratPopup"));

        UnityPurchasing.PayNextPurchase = true;
        Play.Do("click BuyPack2Button", "wait 0.5");
        // The paid second pack adds 25 coins to the save and to the HUD.
        Assert.Equal(25, Singleton<SaveManager>.Instance.LoadCoins());
        Assert.Equal("25", Play.Text("CoinsText"));
        Assert.Equal("You get 25 coins!", Play.Text("CongratText"));

        // The 3.5 second wait lets the congratulation popup go before the shop is closed and time
        // resumes.
        Play.Do("wait 3.5", "click CoinShopCloseButton", "wait 0.5");
        Assert.Null(Play.Active("CongratPopup"));
        Assert.Null(Play.Active("CoinShopPopup"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WatchingAnAdToTheEndRewardsMangasOrCoinsAndASkippedOneNothing()
    {
        Play.Game();
        Play.Do("click MangaPlusButton", "wait 0.5");
        Assert.NotNull(Play.Active("WatchPlusMangasText"));
        Assert.Null(Play.Active("WatchPlusCoinsText"));
        Play.Do("click WatchVideoButton", "wait 0.5");
        // An ad watched to the end adds Config.MangasToAddForVideoAds to the saved mangas.
        Assert.Equal(Config.MangasToAddForVideoAds, Singleton<SaveManager>.Instance.LoadMangas());
        Assert.Equal(Config.MangasToAddForVideoAds.ToString(), Play.Text("MangasText"));
        Assert.Equal("You get 2 manga!", Play.Text("CongratText"));

        Play.Do("wait 3.5", "click CoinsPlusButton", "wait 0.5", "click WatchVideoAdsButton", "wait 0.5");
        Assert.NotNull(Play.Active("WatchPlusCoinsText"));
        Advertisement.NextResult = ShowResult.Skipped;
        Play.Do("click WatchVideoButton", "wait 0.5");
        // A skipped ad adds no coins and shows no congratulation.
        Assert.Equal(0, Singleton<SaveManager>.Instance.LoadCoins());
        Assert.Null(Play.Active("CongratPopup"));

        Play.Do("click WatchVideoAdsButton", "wait 0.5", "click WatchVideoButton", "wait 0.5");
        // Watching again to the end adds Config.CoinsToAddForVideoAds.
        Assert.Equal(Config.CoinsToAddForVideoAds, Singleton<SaveManager>.Instance.LoadCoins());
        Assert.Equal("You get 2 coins!", Play.Text("CongratText"));
    }
}

public class PauseAndSoundTests
{
    [Fact]
    public void PauseFromTheButtonOrBackgroundStopsTheRunUntilContinueAndLeadsToMenuOrRestart()
    {
        Play.Game();
        Play.Do("click PauseButton", "wait 0.5");
        float x = Play.Player.position.x;
        Play.Do("wait 1");
        Assert.NotNull(Play.Active("PausePopup"));
        // While paused, the player does not move during a one-second wait and no music plays.
        Assert.Equal(x, Play.Player.position.x);
        Assert.Null(Play.Music());

        Play.Do("toggle PauseMusicToggle");
        // The pause toggle writes the music setting straight to the save.
        Assert.False(Singleton<SaveManager>.Instance.LoadMusicEnabled());
        // Toggling again before Continue turns music back on, so MangaMusic plays once the run
        // resumes.
        Play.Do("toggle PauseMusicToggle", "click ContinueButton", "wait 0.5");
        Assert.Null(Play.Active("PausePopup"));
        Assert.Equal("MangaMusic", Play.Music().clip.name);
        Assert.True(Play.Player.position.x > x);

        // Sending the app to the background opens the same pause popup.
        Play.Do("background", "wait 0.5");
        Assert.NotNull(Play.Active("PausePopup"));
        Play.Do("click PauseRestartButton", "wait 0.5");
        // Restart resets the score to 0 and the time scale to 1.
        Assert.Equal(0, SingletonNotPersistent<ScoreGameManager>.Instance.Score);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Active("PausePopup"));

        Play.Do("click PauseButton", "wait 0.5", "click PauseMenuButton", "wait 0.5");
        // The pause menu button loads the Menu scene and restores the time scale to 1.
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EffectsAreRecycledAfterTheirClipAndMuteOrPauseHoldPlayingOnes()
    {
        Play.Menu();
        var sound = Singleton<SoundManagerController>.Instance;
        sound.PlayFx(SoundManagerController.FxType.Death);
        SoundFxBehaviour death = Play.Get<SoundFxBehaviour>();
        // A played effect is tracked in StoredSounds until it finishes.
        Assert.Contains(death, sound.StoredSounds);

        sound.PauseAllToggle(true);
        Play.Do("wait 1.5");
        // While everything is paused, the Death effect stays active after 1.5 seconds.
        Assert.True(death.gameObject.activeSelf);
        sound.PauseAllToggle(false);
        sound.ToggleSoundsEnabled(false);
        sound.PlayFx(SoundManagerController.FxType.Click);
        Play.Do("wait 1.5");
        // With sounds disabled, Click is not played, so Death remains the only effect.
        Assert.Equal(new[] { "Death" }, Play.Effects());

        sound.ToggleSoundsEnabled(true);
        Play.Do("wait 1.1");
        Assert.Empty(Play.Effects());
        // After sounds are re-enabled and 1.1 seconds pass, Death has finished and is removed from
        // StoredSounds.
        Assert.Empty(sound.StoredSounds);
        sound.PlayFx(SoundManagerController.FxType.Click);
        // The next effect reuses the recycled Death object.
        Assert.Same(death, Play.Get<SoundFxBehaviour>());
    }

    [Fact]
    public void AnalyticsSendsTheGameOverCountsAndATooHighScoreException()
    {
        Play.Menu();
        var analytics = Singleton<AnalyticsController>.Instance;
        analytics.GameOverEvent(1, 2, 9998, 3);
        // The four arguments become metric1 to metric4 in order.
        Assert.Equal("event Game/GameOver metric1=1 metric2=2 metric3=9998 metric4=3", Play.Hits[^1]);

        analytics.GameOverEvent(0, 0, 9999, 0);
        // A score of 9999 sends a ScoreTooHigh exception instead of the event, while 9998 still
        // passes.
        Assert.Equal("exception ScoreTooHigh", Play.Hits[^1]);
    }
}

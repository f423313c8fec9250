/*
 * Sends Google Analytics hits through a GoogleAnalyticsV4 component on the same game object: game
 * events under the "Game" category, button clicks under "UI", screen views, and one non-fatal
 * exception for high scores. Each public method builds a new event hit with a fixed category and
 * action, and only GameOverEvent adds custom metrics. Awake must run before any other method,
 * because every call uses the cached component.
 */
using UnityEngine;

public class AnalyticsController : Singleton<AnalyticsController>
{
    /// <summary>
    /// Index numbers passed to SetCustomMetric for the four game-over values.
    /// </summary>
    private const int MangaIndexKey = 1;
    private const int CoinsIndexKey = 2;
    private const int ScoreIndexKey = 3;
    private const int LevelDeathIndexKey = 4;

    private const string GameCategoryKey = "Game";
    private const string UICategoryKey = "UI";

    private const string GameOverEventActionKey = "GameOver";
    private const string CompletedVideoAdsActionKey = "CompletedVideoAds";
    private const string SkippedVideoAdsActionKey = "SkippedVideoAds";

    private const string LeaderboardButtonActionKey = "LeaderboardButton";
    private const string ContinueButtonActionKey = "ContinueButton";
    private const string PlayButtonActionKey = "PlayButton";
    private const string WatchVideoAdsButtonActionKey = "WatchVideoAdsButton";
    private const string MangasPlusButtonActionKey = "MangasPlusButton";
    private const string CoinsPlusButtonActionKey = "CoinsPlusButton";

    private const string ScoreTooHightExceptionKey = "ScoreTooHigh";

    /// <summary>
    /// Set in Awake from this game object; GetComponent gives null if the component is absent, and
    /// then every logging call throws.
    /// </summary>
    private GoogleAnalyticsV4 _googleAnalytics;

    private void Awake()
    {
        _googleAnalytics = gameObject.GetComponent<GoogleAnalyticsV4>();
    }

    public void GameOverEvent(int mangasAmount, int coinsAmount, int score, int amountOfLevels)
    {
        // Each metric is sent as its decimal string, so a score of 1200 becomes metric 3 with the
        // value "1200".
        _googleAnalytics.LogEvent(new EventHitBuilder()
            .SetEventCategory(GameCategoryKey)
            .SetEventAction(GameOverEventActionKey)
            .SetCustomMetric(MangaIndexKey, mangasAmount.ToString())
            .SetCustomMetric(CoinsIndexKey, coinsAmount.ToString())
            .SetCustomMetric(ScoreIndexKey, score.ToString())
            .SetCustomMetric(LevelDeathIndexKey, amountOfLevels.ToString()));

        // A score of 9999 or more also logs the ScoreTooHigh exception after the game-over event,
        // so exactly 9999 is flagged too.
        if (score >= 9999)
        {
            ErrorEventTooHighScore();
        }
    }

    public void LogScreen(string screen)
    {
        // The screen name is passed on unchanged as a screen view.
        _googleAnalytics.LogScreen(screen);
    }

    public void LeaderboardButtonClicked()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(UICategoryKey)
            .SetEventAction(LeaderboardButtonActionKey));
    }

    public void ContinueGameButtonClicked()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(UICategoryKey)
            .SetEventAction(ContinueButtonActionKey));
    }

    public void WatchVideoAdsButtonClicked()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(UICategoryKey)
            .SetEventAction(WatchVideoAdsButtonActionKey));
    }

    public void PlayButtonClicked()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(UICategoryKey)
            .SetEventAction(PlayButtonActionKey));
    }

    public void CoinsPlusClicked()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(UICategoryKey)
            .SetEventAction(CoinsPlusButtonActionKey));
    }

    public void MangasPlusButtonClicked()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(UICategoryKey)
            .SetEventAction(MangasPlusButtonActionKey));
    }

    public void CompletedVideoAds()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(GameCategoryKey)
            .SetEventAction(CompletedVideoAdsActionKey));
    }

    public void SkippedVideoAds()
    {
        _googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(GameCategoryKey)
            .SetEventAction(SkippedVideoAdsActionKey));
    }

    private void ErrorEventTooHighScore()
    {
        // The false argument marks the exception as non-fatal.
        _googleAnalytics.LogException(ScoreTooHightExceptionKey, false);
    }
}

/*
 * Drives a run to its end, frame by frame, through Play's helpers and checks the whole death
 * sequence: the dead cloud and game-over analytics, the save-me offer and its price, reviving with
 * coins, with an ad or in a map's last stretch, and the dead panel's counters and buttons. Each
 * test starts its own scene with Play.Game or Play.Menu, which clear the recorded log and
 * exceptions. Most tests reach the offer through Play.Die, which runs the player into an obstacle
 * two units ahead and waits 2.5 seconds. Assertions read the shared singletons, the saved values
 * and the scene's named objects, so the order of clicks and waits matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using Xunit;

public class DeathTests
{
    [Fact]
    public void RunningIntoAnObstacleEndsTheGameWithTheDeadCloudThenASaveMeOfferWhosePriceDoubles()
    {
        Play.Game();
        // Adding 40 here is why both the saved best score and metric3 of the GameOver event read
        // 40 below.
        SingletonNotPersistent<ScoreGameManager>.Instance.AddScore(40);
        SingletonNotPersistent<PlayerMovement>.Instance.Moving(true);
        // The obstacle sits two units ahead and half a unit up, and the player is moving, so the
        // collision happens within the 0.5 second wait.
        Play.Obstacle(2);
        Play.Do("wait 0.5");

        Assert.True(SingletonNotPersistent<GameManager>.Instance.IsEndGame);
        Assert.NotNull(Play.Get<DeadCloudBehaviour>());
        Assert.Contains("Audio: Death", Play.Log);
        // Music returns null when no non-effect source is playing, so the death has silenced the
        // run's music.
        Assert.Null(Play.Music());
        Assert.Equal(40, Singleton<SaveManager>.Instance.LoadBestScore());
        Assert.Contains("event Game/GameOver metric1=0 metric2=0 metric3=40 metric4=0", Play.Hits);
        // Half a second after death the offer is still closed; one more second removes the cloud
        // and shows the first price, 2.
        Assert.Null(Play.Active("SaveMePopup"));

        Play.Do("wait 1");
        Assert.Null(Play.Get<DeadCloudBehaviour>());
        Assert.Equal("2", Play.Text("CoinsToContinueText"));

        // The first save is paid with the ad, not coins, and ContinueButton is pressed in the
        // popup that follows the ad. The second death then asks 4, twice the first price.
        Play.Do("click WatchVideoAndContinueButton", "wait 0.5", "click ContinueButton", "wait 0.5");
        Play.Die();
        Assert.Equal("4", Play.Text("CoinsToContinueText"));
    }

    [Fact]
    public void ContinuingWithCoinsIsRefusedWhenShortElseRevivesAtTheNearestRespawnPoint()
    {
        Play.Game();
        Play.Die();
        // The death x is kept before reviving so the expected respawn point can be picked from
        // points behind it.
        float deathX = SingletonNotPersistent<GameManager>.Instance.PlayerPosBeforeDead.x;
        // A fresh run has no coins, so the first purchase is refused: the player stays dead and
        // the offer stays open.
        Play.Do("click BuyAndContinueButton", "wait 0.5");
        Assert.True(SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead);
        Assert.NotNull(Play.Active("SaveMePopup"));

        // Five coins cover the price of 2, leaving the 3 that are saved and shown in CoinsText.
        SingletonNotPersistent<CoinsManager>.Instance.AddCoins(5);
        Play.Do("click BuyAndContinueButton", "wait 0.5");
        Assert.False(SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead);
        Assert.False(SingletonNotPersistent<GameManager>.Instance.IsEndGame);
        Assert.Null(Play.Active("SaveMePopup"));
        Assert.Equal(3, Singleton<SaveManager>.Instance.LoadCoins());
        Assert.Equal("3", Play.Text("CoinsText"));
        Assert.Equal("MangaMusic", Play.Music().clip.name);
        Transform points = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap().RessurationPointsParent;
        // The expected point is the rightmost respawn point left of the death. With points at 0,
        // 30 and 60 and a death at 45, it is 30. The player may have run up to 4 units past it by
        // the check.
        float respawnX = Enumerable.Range(0, points.childCount).Select(i => points.GetChild(i).position.x).Where(x => x < deathX).Max();
        Assert.InRange(Play.Player.position.x, respawnX, respawnX + 4);
    }

    [Fact]
    public void ContinuingInAMapsLastStretchRevivesOnARespawnPointOfThatMapAndTheRunDropsIntoTheNext()
    {
        // EmptyGround deactivates each map's first ground-obstacle parent, so only the obstacle
        // placed here can stop the run.
        Play.Game(level: Play.EmptyGround);
        MapManager maps = SingletonNotPersistent<MapManager>.Instance;
        MapBehaviour first = maps.GetCurrentMap();
        // Moving the player to x 40 makes the current map change within 0.3 seconds, which the
        // NotSame check confirms.
        Play.Player.position = new Vector3(40, -12.9f, 0);
        Play.Do("wait 0.3");
        Assert.NotSame(first, maps.GetCurrentMap());
        GameObject box = Play.Obstacle(2);
        Play.Do("wait 2.5", "click WatchVideoAndContinueButton", "wait 1");
        // The box is recycled so the revived player does not hit it again when the run resumes.
        box.Recycle();
        // The revive point (38, -12.5) lies behind x 40, on the map the player had just left.
        Assert.Equal(new Vector3(38, -12.5f, 0).ToString(), Play.Player.position.ToString());
        Play.Do("click ContinueButton", "wait 4");
        // Only the lower bound matters: after four seconds the player is at or past the new map's
        // left edge.
        Assert.InRange(Play.Player.position.x, maps.GetCurrentMap().LeftWidthPointMap.position.x, 1000);
        Assert.Contains("Audio: Landing", Play.Log);
    }

    [Fact]
    public void ContinuingWithAnAdRevivesPausedWhenFinishedElseOpensTheDeadPanel()
    {
        Play.Game();
        Play.Die();
        Play.Do("click WatchVideoAndContinueButton", "wait 1");
        Assert.False(SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead);
        Assert.NotNull(Play.Active("PausePopup"));
        // A timeScale of 0 confirms the ad revive leaves the game paused.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("event Game/CompletedVideoAds", Play.Hits);

        // Each pass starts a new run. A skipped or failed ad leaves the player dead with the dead
        // panel open, and only a skip adds the SkippedVideoAds event.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Play.Game();
            Play.Die();
            Advertisement.NextResult = result;
            Play.Do("click WatchVideoAndContinueButton", "wait 1");
            Assert.True(SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead);
            Assert.NotNull(Play.Active("DeadPanel"));
            Assert.Equal(result == ShowResult.Skipped, Play.Hits.Contains("event Game/SkippedVideoAds"));
        }
    }

    [Fact]
    public void DeadPanelTicksScoresUpShowsTotalsOffersRateUsOnItsGamesAndRestartsOrGoesToMenu()
    {
        Play.Menu();
        // Two games played before this run make the dead panel offer RateUsPopup. After the
        // restart below, the second death does not offer it.
        Singleton<SaveManager>.Instance.AddGamesPlayedAmount();
        Singleton<SaveManager>.Instance.AddGamesPlayedAmount();
        Play.Do("click PlayButton", "wait 2");
        SingletonNotPersistent<ScoreGameManager>.Instance.AddScore(23);
        // The 4 mangas appear in MangaAmountText, and CoinsAmountText stays 0 because no coins
        // were collected.
        SingletonNotPersistent<MangaItemManager>.Instance.AddMangas(4);
        Play.Die();
        Play.Do("click CloseSaveMePopupButton", "wait 0.5");

        Assert.NotNull(Play.Active("DeadPanel"));
        Assert.NotNull(Play.Active("RateUsPopup"));
        Assert.Equal("EndGameMusic", Play.Music().clip.name);
        Assert.Equal("4", Play.Text("MangaAmountText"));
        Assert.Equal("0", Play.Text("CoinsAmountText"));
        // At 1.3 seconds the best score already reads 23 while DeadScoreText is still counting up.
        // It reaches 23 by 3.3 seconds.
        Play.Do("wait 1.3");
        Assert.Equal("23", Play.Text("BestScoreText"));
        Assert.NotEqual("23", Play.Text("DeadScoreText"));
        Play.Do("wait 2");
        Assert.Equal("23", Play.Text("DeadScoreText"));

        // The leaderboard click raises ShowCount to 1. The restart resets the score to 0 and
        // closes the panel.
        Play.Do("click DeadLeaderboardsButton", "click DeadRestartButton", "wait 1");
        Assert.Equal(1, LeaderboardUI.ShowCount);
        Assert.Equal(0, SingletonNotPersistent<ScoreGameManager>.Instance.Score);
        Assert.Null(Play.Active("DeadPanel"));

        Play.Die();
        Play.Do("click CloseSaveMePopupButton", "wait 0.5");
        Assert.Null(Play.Active("RateUsPopup"));
        Play.Do("click DeadMenuButton", "wait 1");
        Assert.Equal("Menu", SceneManager.ActiveSceneName);
    }
}

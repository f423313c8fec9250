/*
 * Checks game rules directly against the managers: attack-distance words and scores, coin
 * spending, the map generator's placement rules over many seeds, animation interruptions, pause
 * requesters, camera clamping, and the map switch and end trigger. Most tests start a run with
 * Play.Game, some changing the generator through its level hook before the run begins. They then
 * call the game's methods and step frames with Play.Do waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// The scores match 100 divided by distance, truncated: 100/5.5 gives 18, 100/3 gives 33 and
    /// 100/6 gives 16. Distances 3 and 6 get no word.
    /// </summary>
    [Theory]
    [InlineData(1f, "excellent", 100)]
    [InlineData(2f, "perfect", 50)]
    [InlineData(4f, "great", 25)]
    [InlineData(5.5f, "nice", 18)]
    [InlineData(3f, null, 33)]
    [InlineData(6f, null, 16)]
    public void AttackDistanceBandsPickTheWordAndCloserHitsScoreMore(float distance, string word, int score)
    {
        Play.Game();
        PlayerAttackDistanceHandler.ShowWord(distance);
        // With no word, no AttackTextPopup is active, so the conditional access yields null.
        Assert.Equal(word, Play.Active("AttackTextPopup")?.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(score, PlayerAttackDistanceHandler.GetScore(distance));
    }

    [Fact]
    public void SpendingCoinsIsRefusedWhenShortAndMayEmptyTheBalance()
    {
        Play.Game();
        var coins = SingletonNotPersistent<CoinsManager>.Instance;
        coins.AddCoins(3);
        // Asking for 4 of 3 coins is refused and leaves the balance alone. Spending exactly 3 is
        // allowed and leaves 0.
        Assert.False(coins.SpendCoins(4));
        Assert.Equal(3, Singleton<SaveManager>.Instance.LoadCoins());
        Assert.True(coins.SpendCoins(3));
        Assert.Equal(0, Singleton<SaveManager>.Instance.LoadCoins());
    }

    /// <summary>
    /// Maps a local x to an index on an 8-unit grid starting at first: x 32 with first 16 gives
    /// (32-16)/8 = 2. Rounding absorbs small offsets.
    /// </summary>
    static int Slot(float x, int first)
    {
        return Mathf.RoundToInt((x - first) / 8);
    }

    [Fact]
    public void GeneratedMapsKeepThePlatformAndUndestroyableObstacleRules()
    {
        Play.Game(level: g =>
        {
            g.AmountOfGroundObstacles = 3;
            g.AmountOfPlatforms = 4;
            g.AmountOfCoins = 2;
        });
        MapBehaviour map = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        MapObjectBehaviour objects = map.MapObjects[0];
        // Reseeding and regenerating 40 times requires every rule to hold in 40 different layouts.
        for (int seed = 0; seed < 40; seed++)
        {
            Random.InitState(seed);
            map.GenerateAllMapObjects();
            Transform[] platforms = Play.All<PlatformBehaviour>().Select(p => p.transform).ToArray();
            Assert.Equal(4, platforms.Length);
            // Platforms below local y -9 are down platforms, on the grid from 16; those above are
            // top platforms, on the grid from 12. No top platform may sit in slot 0. A top one in
            // slot i, at 12+8i, needs a down one in slot i-1, at 8+8i, four units to its left.
            int[] down = platforms.Where(p => p.localPosition.y < -9).Select(p => Slot(p.localPosition.x, 16)).ToArray();
            int[] top = platforms.Where(p => p.localPosition.y > -9).Select(p => Slot(p.localPosition.x, 12)).ToArray();
            Assert.DoesNotContain(0, top);
            Assert.All(top, i => Assert.Contains(i - 1, down));

            // Ground saws on the grid from 18 must not share a slot with a down platform that
            // holds an ObstacleRotationBehaviour.
            int[] groundSaws = Play.All<ObstacleCenterPos>().Where(o => o.name.StartsWith("Saw") && o.transform.parent == objects.GroundObstaclesParent)
                .Select(o => Slot(o.transform.localPosition.x, 18)).ToArray();
            int[] downSaws = Play.All<PlatformBehaviour>().Where(p => p.transform.localPosition.y < -9 && p.ObstaclesParent.GetComponentInChildren<ObstacleRotationBehaviour>() != null)
                .Select(p => Slot(p.transform.localPosition.x, 16)).ToArray();
            Assert.Empty(groundSaws.Intersect(downSaws));
            Assert.Equal(2, Play.All<CoinBehaviour>().Length);
        }
    }

    [Fact]
    public void AChunkWithOneTopAndOneDownSlotGetsItsPlatformBelow()
    {
        Play.Game(level: g =>
        {
            g.AmountOfPlatforms = 1;
            g.AmountOfMangas = 0;
            g.AmountOfCoins = 1;
            foreach (MapBehaviour map in g.GetComponent<MapManager>().Maps)
            {
                // Each map keeps only its first top and first down slot. With one platform and no
                // mangas, the platform must be placed at the down slot.
                map.MapObjects[0].TopPlatforms = map.MapObjects[0].TopPlatforms.Take(1).ToArray();
                map.MapObjects[0].DownPlatforms = map.MapObjects[0].DownPlatforms.Take(1).ToArray();
            }
        });
        MapObjectBehaviour objects = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap().MapObjects[0];
        Transform platform = Play.All<PlatformBehaviour>().Single(p => p.transform.parent == objects.PlatformsParent).transform;
        Assert.Equal(objects.DownPlatforms[0].localPosition.ToString(), platform.localPosition.ToString());
    }

    [Fact]
    public void AnimationsWaitForSlideAndSlashDownToFinishBeforeTheyAreInterrupted()
    {
        Play.Game();
        Play.Stand();
        var animator = SingletonNotPersistent<PlayerAnimatorController>.Instance;
        // Jump is requested while Slide plays. Slide still shows at 0.3 seconds, and by 0.6
        // seconds the standing player is back to run.
        animator.ChangeState(PlayerAnimatorController.AnimationState.Slide);
        animator.ChangeState(PlayerAnimatorController.AnimationState.Jump);
        Play.Do("wait 0.3");
        Assert.Equal("slide", Play.Animation());
        Play.Do("wait 0.3");
        Assert.Equal("run", Play.Animation());

        // Raising the player 8 units makes it fall in jump_down. SlashAttackDown takes over the
        // next frame and returns to jump_down within 0.15 seconds.
        Play.Player.position += new Vector3(0, 8, 0);
        Play.Do("wait 0.2");
        Assert.Equal("jump_down", Play.Animation());
        animator.ChangeState(PlayerAnimatorController.AnimationState.SlashAttackDown);
        Engine.Step();
        Assert.Equal("jump_down_slash", Play.Animation());
        Play.Do("wait 0.15");
        Assert.Equal("jump_down", Play.Animation());
    }

    [Fact]
    public void PauseHoldsWhileAnyRequesterIsLeftAndNotForADestroyedOne()
    {
        Play.Menu();
        var pause = Singleton<PauseGameManager>.Instance;
        var first = new GameObject("First");
        var second = new GameObject("Second");
        pause.TogglePause(true, first);
        pause.TogglePause(true, second);
        // Releasing the first requester keeps the pause, because the second still holds it.
        pause.TogglePause(false, first);
        Assert.True(pause.Paused);
        Assert.Equal(0, Time.timeScale);

        // Destroying the second requester, without releasing it, still ends the pause within 0.1
        // seconds.
        Object.Destroy(second);
        Play.Do("wait 0.1");
        Assert.False(pause.Paused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CameraIsClampedInsideTheFrameUnlessItsLimitsAreOff()
    {
        Play.Game();
        Play.Stand();
        Transform camera = Camera.main.transform;
        var limits = SingletonNotPersistent<CameraLimitMovements>.Instance;
        camera.position = new Vector3(-50, 30, -10);
        Play.Do("wait 0.02");
        // The clamped x is 0 + 16/9 × 5, about 8.89, and y is held at -5.
        Assert.Equal(0 + 16f / 9 * 5, camera.position.x, 1);
        Assert.Equal(-5, camera.position.y, 1);

        // With MinX set to 20, the camera lands at x 20.
        limits.MinX = 20;
        camera.position = new Vector3(-50, 30, -10);
        Play.Do("wait 0.02");
        Assert.Equal(20, camera.position.x, 1);

        limits.TurnXLimits(false);
        limits.TurnYLimits(false);
        // FollowSpeed 0 is needed as well, or following the player would move the camera off the
        // placed point.
        SingletonNotPersistent<CameraFollowPlayer>.Instance.FollowSpeed = 0;
        camera.position = new Vector3(-50, 30, -10);
        Play.Do("wait 0.02");
        Assert.Equal(new Vector3(-50, 30, -10).ToString(), camera.position.ToString());
    }

    [Fact]
    public void MapEndFiresOncePerArmingAndMapsPickAnotherMapOrTheFirstForAnUnknownStyle()
    {
        Play.Game();
        var maps = SingletonNotPersistent<MapManager>.Instance;
        // Twenty draws never return index 0.
        Assert.All(Enumerable.Range(0, 20), i => Assert.NotEqual(0, maps.GetRandomMapIndex()));
        // MapStyle.Pixel is expected to land on the Manga map, per the test name the fallback for
        // an unknown style.
        maps.NextMap(MapStyle.Pixel);
        Assert.Equal(MapStyle.Manga, maps.GetCurrentMap().MapStyle);
        Assert.Equal(Vector3.zero.ToString(), maps.GetCurrentMap().GetNearestResPos(1).ToString());
        maps.GetCurrentMap().RessurationPointsParent.position += new Vector3(-100, 0, 0);
        // After shifting the respawn points 100 units left, the point nearest x -70 is (-74,
        // -12.5).
        Assert.Equal(new Vector3(-74, -12.5f, 0).ToString(), maps.GetCurrentMap().GetNearestResPos(-70).ToString());

        TriggerEndMapBehaviour end = maps.GetCurrentMap().TriggerEndMapBehaviour;
        int fired = 0;
        end.OnCameraLeftCornerEndMap += () => fired++;
        // The trigger stays at x -100 across many frames but fires only once.
        // WaitCameraLeftCornerEndMap re-arms it for exactly one more firing.
        end.transform.position = new Vector3(-100, 0, 0);
        Play.Do("wait 0.1");
        Assert.Equal(1, fired);
        end.WaitCameraLeftCornerEndMap();
        Play.Do("wait 0.1");
        Assert.Equal(2, fired);
    }
}

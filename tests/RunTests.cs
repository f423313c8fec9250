/*
 * Drives whole runs through the Play helper and checks each result. A test starts a game with
 * Play.Game, or with the menu, and can reshape the level through a delegate. It then feeds
 * scripted clicks, jumps and waits through Play.Do. It reads state back from singleton managers,
 * active objects, HUD texts, animation names, effect names and the logged audio and analytics
 * lines. Peak steps the engine frame by frame from a standing start to measure how high a jump
 * goes for a given hold time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void RunStartsOnTheFirstMapWithItsFrameParallaxStyleMusicHudAndFirstRunTutorial()
    {
        // With tutorialSeen false the first-run tutorial opens and holds Time.timeScale at 0 until
        // TapButton closes it.
        Play.Game(tutorialSeen: false);
        MapBehaviour map = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();

        Assert.Equal(MapStyle.Manga, map.MapStyle);
        // Counts only the platforms parented under the first map object's platform parent, so
        // platforms of later map objects don't count.
        Assert.Equal(3, Play.All<PlatformBehaviour>().Count(p => p.transform.parent == map.MapObjects[0].PlatformsParent));
        Assert.Equal(3, Play.All<CoinBehaviour>().Length);
        Assert.Single(Play.All<MangaItemBehaviour>());
        // The positions are compared through ToString, so float differences smaller than the
        // printed precision don't fail the check.
        Assert.Equal(new Vector3(30, 0, 0).ToString(), SingletonNotPersistent<FramesManager>.Instance.GetCurrentFrame().TopCorner.transform.position.ToString());
        ParallaxBehaviour parallax = SingletonNotPersistent<ParallaxManager>.Instance.CurrentParallax();
        Assert.Equal(MapStyle.Manga, parallax.MapStyle);
        Assert.True(parallax.IsOn);
        Assert.Equal(MapStyle.Manga, SingletonNotPersistent<GameManager>.Instance.CurrentStyle);
        Assert.Equal("MangaMusic", Play.Music().clip.name);
        Assert.Equal(new[] { "SkinManga" }, Play.All<PlayerStyleType>().Select(s => s.name));
        Assert.Equal("0", Play.Text("CoinsText"));
        Assert.Equal("0", Play.Text("MangasText"));

        Assert.NotNull(Play.Active("TutorialPopup"));
        Assert.Equal(0, Time.timeScale);
        Play.Do("click TapButton");
        Assert.Null(Play.Active("TutorialPopup"));
        Assert.Equal(1, Time.timeScale);

        // Shown again, it has its control zone and runs only its own close callbacks.
        int closed = 0;
        UITutorialBehaviour tutorial = SingletonNotPersistent<GameManager>.Instance.Tutorial;
        tutorial.Activate(() => closed++);
        Assert.NotNull(Play.Active("PlayerControlBackground"));
        Play.Do("click TapButton");
        // This second activation gets an empty callback, so closing it must not call the first one
        // again and closed stays at 1.
        tutorial.Activate(delegate { });
        Play.Do("click TapButton");
        Assert.Equal(1, closed);

        // A restart from the pause popup counts as one more game played, bringing the total to 2.
        // The tutorial stays hidden because it was already seen in this run.
        Play.Do("click PauseButton", "wait 0.5", "click PauseRestartButton", "wait 1");
        Assert.Null(Play.Active("TutorialPopup"));
        Assert.Equal(2, Singleton<SaveManager>.Instance.LoadGamesPlayedAmount());
    }

    [Fact]
    public void PlayerRunsRightAndTheCameraFollowsInsideTheFrame()
    {
        Play.Game(level: Play.EmptyGround);
        float startX = Play.Player.position.x;
        Play.Do("wait 1");
        // With no input the player must cover more than 3 units to the right in one second.
        Assert.True(Play.Player.position.x > startX + 3);
        Assert.Equal("run", Play.Animation());

        Play.Stand();
        Play.Do("jump 0.1");
        Assert.Equal("jump_up", Play.Animation());
        Play.Do("wait 0.5");
        Assert.Equal("jump_down", Play.Animation());
        Play.Do("wait 1");
        Assert.Equal("run", Play.Animation());

        Transform camera = Camera.main.transform;
        FrameBehaviour frame = SingletonNotPersistent<FramesManager>.Instance.GetCurrentFrame();
        ScreenParams screen = SingletonNotPersistent<ScreenParams>.Instance;
        // The camera may lead the player by 0 to 6 units on x.
        Assert.InRange(camera.position.x, Play.Player.position.x, Play.Player.position.x + 6);
        // Keeping the camera centre at least half a screen width right of the frame's left corner
        // stops the view from crossing that edge.
        Assert.True(camera.position.x >= frame.LeftCorner.transform.position.x + screen.ScreenWorldWidth / 2);
        // Vertically, half a screen height from the bottom and top corners keeps the whole view
        // inside the frame.
        Assert.InRange(camera.position.y, frame.BottomCorner.transform.position.y + screen.ScreenWorldHeight / 2,
            frame.TopCorner.transform.position.y - screen.ScreenWorldHeight / 2);
    }

    /// <summary>
    /// Returns how far the player rises above the ground for a jump held hold seconds. It presses
    /// jump, runs 150 engine steps, releases the button at step hold*60 and tracks the highest y.
    /// The loop counts 60 steps per second, so 0.3 seconds releases at step 18.
    /// </summary>
    static float Peak(float hold)
    {
        Play.Stand();
        float ground = Play.Player.position.y;
        float peak = ground;
        var input = SingletonNotPersistent<InputController>.Instance;
        input.OnJumpButtonDown();
        for (int i = 0; i < 150; i++)
        {
            // A hold of 2.5 seconds or more rounds to 150 or more, so the button is never released
            // inside the loop.
            if (i == Mathf.RoundToInt(hold * 60)) input.OnJumpButtonUp();
            Engine.Step();
            peak = System.Math.Max(peak, Play.Player.position.y);
        }
        return peak - ground;
    }

    [Fact]
    public void HoldingJumpLongerJumpsHigherUpToTheCap()
    {
        Play.Game();
        float low = Peak(0.05f);
        float high = Peak(0.3f);
        float capped = Peak(0.6f);

        // Low jumps clear 1 unit, 0.3 seconds adds more than 1 more and 0.6 seconds goes higher
        // still. Holding 1.5 seconds matches 0.6 to one decimal place, so the cap is reached by
        // 0.6 seconds.
        Assert.True(low > 1);
        Assert.True(high > low + 1);
        Assert.True(capped > high);
        Assert.Equal(capped, Peak(1.5f), 1);
    }

    [Fact]
    public void SlideBoostsForItsTimeAndDropsThroughAPlatform()
    {
        Play.Game(level: g =>
        {
            // Obstacles on platforms are set to zero first, then the empty-ground setup is applied
            // to the same config.
            g.PercentOfObstacleOnPlatform = 0;
            Play.EmptyGround(g);
        });
        Play.Do("wait 1", "click SlideButton");
        var movement = SingletonNotPersistent<PlayerMovement>.Instance;
        Assert.True(movement.Sliding);
        Assert.Equal("slide", Play.Animation());
        Assert.Contains("Slide", Play.Effects());
        // While sliding, speed must exceed Config.MinMoovingSpeed by more than 2.
        Assert.True(movement.Rigidbody2D.velocity.x > Config.MinMoovingSpeed + 2);

        Play.Do("wait 0.6");
        Assert.False(movement.Sliding);
        // After 0.6 seconds the slide is over and speed is back under the minimum plus 1.
        Assert.True(movement.Rigidbody2D.velocity.x < Config.MinMoovingSpeed + 1);

        Play.Stand();
        Transform platform = Play.All<PlatformBehaviour>().First().transform;
        // Only the left foot stands on the platform's right end.
        Play.Player.position = platform.position + new Vector3(2.2f, 1, 0);
        Play.Do("wait 1");
        // Resting on the platform puts the player 0.25 above the platform's position, checked to
        // two decimal places.
        Assert.Equal(platform.position.y + 0.25f, Play.Player.position.y, 2);
        Play.Do("click SlideButton", "wait 1");
        // Sliding from that edge drops the player through the platform down to y -13.
        Assert.Equal(-13, Play.Player.position.y, 2);
    }
}

public class ActionTests
{
    [Fact]
    public void DragOnAnObstacleAttacksItScoresByDistanceWithItsWordAndTicksTheScore()
    {
        Play.Game();
        Play.Stand();
        GameObject box = Play.Obstacle(3);
        Play.Drag(box.transform.position);

        Assert.False(box.activeSelf);
        Assert.Equal("attack", Play.Animation(1));
        // Attack distance is measured from a point 1.8 above the player's position.
        var center = new Vector2(Play.Player.position.x, Play.Player.position.y + 1.8f);
        // The score is 100 divided by that distance, truncated, so a box 4 units away scores 25.
        int expected = (int)(100 / Vector2.Distance(center, box.transform.position));
        Assert.Equal(expected, SingletonNotPersistent<ScoreGameManager>.Instance.Score);
        Assert.Equal("great", Play.Text("AttackTextPopup"));
        Assert.Contains("Blade", string.Join(",", Play.Effects()));
        // Exactly one Blade audio line must be logged for the single attack.
        Assert.Single(Play.Log, l => l.StartsWith("Audio: Blade"));

        // After 5.5 seconds the score text has counted up to the new score.
        Play.Do("wait 5.5");
        Assert.Equal(expected.ToString(), Play.Text("ScoreText"));
    }

    [Fact]
    public void FlyAttackBreaksWhatItReachesAndRingsOnUndestroyables()
    {
        Play.Game();
        Play.Stand();
        // An attack started during a short jump breaks the box but adds no score.
        Play.Do("jump 0.05");
        GameObject box = Play.Obstacle(4);
        Play.Drag(box.transform.position);
        Play.Do("wait 1");
        Assert.False(box.activeSelf);
        Assert.Equal(0, SingletonNotPersistent<ScoreGameManager>.Instance.Score);

        // An undestroyable obstacle stays active and logs the Metal sound. No FlyAttackBehaviour
        // is left active after a second.
        GameObject saw = Play.Obstacle(3, undestroyable: true);
        Play.Drag(saw.transform.position);
        Play.Do("wait 1");
        Assert.True(saw.activeSelf);
        Assert.Contains("Audio: Metal", Play.Log);
        Assert.Empty(Play.All<FlyAttackBehaviour>());

        GameObject high = Play.Obstacle(3);
        high.transform.position += new Vector3(0, 4, 0);
        Vector3 start = Play.Player.position;
        GameObject fly = Singleton<ResourceManager>.Instance.FlyAttackBwPrefab.Spawn(start);
        Transform target = high.GetComponent<ObstacleCenterPos>().CenterPos;
        fly.GetComponent<FlyAttackBehaviour>().StartFly(target);
        Play.Do("wait 0.1");
        Vector3 moved = fly.transform.position - start;
        Vector3 aim = target.position - start;
        // A 2D cross product near zero means the fly attack moves along the straight line to the
        // raised target's centre. For example, aim (4,4) with a move of (1,1) gives 1*4 - 1*4 = 0.
        Assert.Equal(0, moved.x * aim.y - moved.y * aim.x, 1);
    }

    [Fact]
    public void CoinsAndMangasPickedUpAreSavedShownHeardAndRecycled()
    {
        // Zero generated coins and mangas leaves only the two spawned below to pick up.
        Play.Game(level: g => g.AmountOfCoins = g.AmountOfMangas = 0);
        var coin = Singleton<ResourceManager>.Instance.CoinPrefab.Spawn(Play.Player.position + new Vector3(2, 0.5f, 0));
        var manga = Singleton<ResourceManager>.Instance.MangaItemPrefab.Spawn(Play.Player.position + new Vector3(4, 0.5f, 0));
        Play.Do("wait 0.8");

        Assert.False(coin.activeSelf);
        Assert.False(manga.activeSelf);
        var save = Singleton<SaveManager>.Instance;
        Assert.Equal(1, save.LoadCoins());
        Assert.Equal(1, save.LoadMangas());
        Assert.Equal(1, save.CoinsAmountInSession);
        Assert.Equal(1, save.MangasAmountInSession);
        Assert.Equal("1", Play.Text("CoinsText"));
        Assert.Equal("1", Play.Text("MangasText"));
        Assert.Contains("Audio: PickUpCoins", Play.Log);
        Assert.Contains("Audio: PickUpManga", Play.Log);
        // The next spawn hands back the picked-up coin object, which shows it was returned for
        // reuse.
        Assert.Same(coin, Singleton<ResourceManager>.Instance.CoinPrefab.Spawn(Vector3.zero));
    }

    [Fact]
    public void AtTheMapsEndThePlayerDropsIntoTheNextMapAndGoesOnInItsStyle()
    {
        Play.Game(level: Play.EmptyGround);
        var maps = SingletonNotPersistent<MapManager>.Instance;
        float hudX = Play.Active("ScorePanel").transform.position.x;
        // Ten seconds of running carries the player past the first map into the Naruto map.
        Play.Do("wait 10");

        Assert.Equal(MapStyle.Naruto, SingletonNotPersistent<GameManager>.Instance.CurrentStyle);
        Assert.Equal("MapNaruto", maps.GetCurrentMap().name);
        Assert.False(maps.GetPrevMap().gameObject.activeSelf);
        Assert.Equal("NarutoMusic", Play.Music().clip.name);
        Assert.Equal(new[] { "SkinNaruto" }, Play.All<PlayerStyleType>().Select(s => s.name));
        Assert.Equal(-27, Play.Player.position.y, 1);
        Assert.Equal(-14, SingletonNotPersistent<FramesManager>.Instance.GetCurrentFrame().TopCorner.transform.position.y, 2);
        Assert.Equal(MapStyle.Naruto, SingletonNotPersistent<ParallaxManager>.Instance.CurrentParallax().MapStyle);
        // The HUD panel keeps its x position, to one decimal place, across the map change.
        Assert.Equal(hudX, Play.Active("ScorePanel").transform.position.x, 1);
        Assert.InRange(SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.x, Config.MinMoovingSpeed + 1, Config.MaxMoovingSpeed);

        // Six more seconds reach the next map, which is Manga style again, about 14 units lower.
        Play.Do("wait 6");
        Assert.Equal(MapStyle.Manga, SingletonNotPersistent<GameManager>.Instance.CurrentStyle);
        Assert.Equal(-41, Play.Player.position.y, 1);
        Play.Die();
        // After death, the last GameOver hit must end with metric4=2.
        Assert.EndsWith("metric4=2", Play.Hits.Last(h => h.StartsWith("event Game/GameOver")));
    }
}

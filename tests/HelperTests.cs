/*
 * Checks small helpers one by one: keypad test animations, the coin spin and saw kick, the log
 * reporter's drawing, renderer visibility against the camera, distinct spawn indexes, the score
 * tick-up coroutine and swipe detection. Each test opens a scene through Play. Frames then run
 * through Play.Do waits, or through Engine.Step directly when every frame must be watched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void KeypadKeysPlayTheTestAnimations()
    {
        Play.Game();
        Play.Do("key Keypad2");
        Assert.Equal("attack", Play.Animation());
        Play.Do("key Keypad1");
        Assert.Equal("run", Play.Animation());
    }

    [Fact]
    public void CoinsSpinAndSawBladesGetTheirKick()
    {
        Play.Game();
        Transform coin = Singleton<ResourceManager>.Instance.CoinPrefab.Spawn(new Vector3(0, 100, 0)).transform;
        GameObject saw = Play.Obstacle(30, undestroyable: true);
        Play.Do("wait 0.5");

        // Precision 0 rounds both values to whole degrees, so any y angle from 49.5 to 50.5 passes
        // after half a second.
        Assert.Equal(50, coin.eulerAngles.y, 0);
        // The saw's second child is its blade, which must spin at 16 (to one decimal) and has
        // turned away from 0.
        Rigidbody2D blade = saw.transform.GetChild(1).GetComponent<Rigidbody2D>();
        Assert.Equal(16, blade.angularVelocity, 1);
        Assert.NotEqual(0, blade.transform.eulerAngles.z);
    }

    [Fact]
    public void ReporterGuiDrawsTheLoggedLinesEachFrame()
    {
        Play.Menu();
        Debug.Log("a line");
        Play.Do("wait 0.1");
        var reporter = Play.Get<Reporter>();
        Assert.Contains("a line", reporter.Lines);
        // DrawnLines matching the line count means every logged line was drawn in that frame.
        Assert.Equal(reporter.Lines.Count, reporter.DrawnLines);
    }

    [Fact]
    public void RendererIsVisibleOnlyWhenItTouchesTheCameraView()
    {
        Play.Game();
        Camera camera = Camera.main;
        Renderer renderer = Play.Active("Ground").GetComponent<Renderer>();
        Assert.True(renderer.IsVisibleFrom(camera));
        // Moving the renderer 40 units right and 10 forward of the camera puts it outside the
        // view.
        renderer.transform.position = camera.transform.position + new Vector3(40, 0, 10);
        Assert.False(renderer.IsVisibleFrom(camera));
    }

    [Fact]
    public void HandleSpawnGivesDistinctIndexes()
    {
        Play.Game();
        var indexes = new List<int>();
        SingletonNotPersistent<MapsGeneratorManager>.Instance.HandleSpawn(4, 4, indexes.Add);
        // Sorting and comparing with 0 to 3 requires four callbacks, with each index appearing
        // exactly once.
        Assert.Equal(new[] { 0, 1, 2, 3 }, indexes.OrderBy(i => i));
    }

    /// <summary>
    /// Each row lists the distinct texts shown: 0 to 23 rises by 4 and ends clamped at 23, 5 to 8
    /// rises by 1, and equal ends leave the text empty.
    /// </summary>
    [Theory]
    [InlineData(0, 23, "4,8,12,16,20,23")]
    [InlineData(5, 8, "6,7,8")]
    [InlineData(5, 5, "")]
    public void TickAmountCountsUpInAtMostFiveStepsAndClampsTheLast(int from, int to, string steps)
    {
        Play.Menu();
        var text = new GameObject("Tick").AddComponent<Text>();
        var seen = new List<string>();
        var utils = SingletonNotPersistent<OtherUtils>.Instance;
        utils.StartCoroutine(utils.TickAmount(from, to, 1, text));
        for (int i = 0; i < 120; i++)
        {
            Engine.Step();
            // Only new, non-empty texts are recorded, so a value held over several frames counts
            // once.
            if (text.text != "" && !seen.Contains(text.text)) seen.Add(text.text);
        }
        Assert.Equal(steps, string.Join(",", seen));
    }

    [Fact]
    public void SwipesOnTheLeftQuarterSteerAndOthersDoNot()
    {
        Play.Game();
        var input = SingletonNotPersistent<InputController>.Instance;
        var swipes = new List<string>();
        input.OnSwipeToRightControl += () => swipes.Add("right");
        input.OnSwipeToUpControl += () => swipes.Add("up");

        // Each line is a start x and y, an end x and y, and a duration. Only the first (rightward)
        // and second (upward) drags register. The diagonal, the one starting at x 900 and the 10
        // by 5 nudge register nothing, and the rightward drag after ToggleInput(false) is ignored.
        Play.Do("touch 100 300 400 320 0.2", "touch 100 300 120 600 0.2", "touch 100 300 200 400 0.2", "touch 900 300 1200 300 0.2", "touch 100 300 110 305 0.1");
        input.ToggleInput(false);
        Play.Do("touch 100 300 400 320 0.2");
        Assert.Equal(new[] { "right", "up" }, swipes);
    }
}

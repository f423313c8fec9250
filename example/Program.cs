// The start: loads the Menu scene and runs frames; each line typed on stdin is the player's input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text: Main reads stdin lines until end of input or a quit request, Execute
/// turns each line into simulated input followed by engine frames, and Screenshot reports the
/// current state as text.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed at start and again after an unknown command; every S is a duration in seconds, and X
    /// and Y are screen coordinates.
    /// </summary>
    const string Help = "commands: click NAME | toggle NAME | jump S | touch X1 Y1 X2 Y2 S | key KEYCODE | background | wait S | screen";

    public static void Main()
    {
        // As Unity's player, keep PlayerPrefs per user between starts.
        PlayerPrefs.FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            Scenes.Identifier, "PlayerPrefs.txt");
        Scenes.Start();
        // The Menu's first frame (its Start messages) runs before any input, as in Unity's player.
        Engine.Step();
        Console.WriteLine(Help);
        string line;
        // The loop ends when Console.ReadLine returns null at end of input, or once the game has
        // requested quitting.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>Runs one input line; an unknown name or command prints an error and the game goes on.</summary>
    public static void Execute(string line)
    {
        // Removing empty entries lets extra spaces pass, so "  click   PlayButton " still gives
        // two words; a blank line gives none and is ignored.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "click":
                    // The handler is invoked directly rather than through a pointer event, so the
                    // button fires even when another UI object covers it; one frame then runs so
                    // what the handler starts shows up.
                    Find<Button>(words[1]).onClick.Invoke();
                    Engine.Step();
                    break;
                case "toggle":
                    Toggle toggle = Find<Toggle>(words[1]);
                    // Setting isOn to a new value raises the toggle's value-changed event, just as
                    // a tap would.
                    toggle.isOn = !toggle.isOn;
                    Engine.Step();
                    break;
                case "jump":
                    Jump(Number(words[1]));
                    break;
                case "touch":
                    // The five words are, in order, the start point, the end point and the
                    // duration.
                    Touch(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])), Number(words[5]));
                    break;
                case "key":
                    // Enum.Parse matches the KeyCode name with case, so "Escape" works and
                    // "escape" throws an ArgumentException that is printed below.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Engine.Step();
                    break;
                case "background":
                    // Sends the pause message as when the app leaves the foreground, then runs one
                    // frame so handlers react.
                    Engine.ApplicationPause(true);
                    Engine.Step();
                    break;
                case "wait":
                    Engine.Run(Number(words[1]));
                    break;
                case "screen":
                    Console.Write(Screenshot());
                    break;
                default:
                    Console.WriteLine("error: unknown command '" + words[0] + "'. " + Help);
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// FindObjectsOfType returns only active components, so buttons on hidden popups can't be
    /// clicked; if several share a name, the last one returned wins, and the builders in Scenes
    /// give buttons distinct names so a name picks one button.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        T found = UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().LastOrDefault(c => c.name == name);
        if (found == null) throw new ArgumentException("no active " + typeof(T).Name.ToLowerInvariant() + " named '" + name + "'");
        return found;
    }

    /// <summary>Holds the jump button for the given seconds.</summary>
    static void Jump(float seconds)
    {
        InputController input = SingletonNotPersistent<InputController>.Instance;
        if (input == null) throw new InvalidOperationException("no jump button in this scene");
        input.OnJumpButtonDown();
        Engine.Run(seconds);
        input.OnJumpButtonUp();
        // This extra frame lets the game handle the release before the next command runs.
        Engine.Step();
    }

    /// <summary>A finger put down at from, moved to to over the given seconds, then lifted.</summary>
    static void Touch(Vector2 from, Vector2 to, float seconds)
    {
        // One step per FrameTime of the duration, but at least one, so a duration of 0 still moves
        // the finger in a single step.
        int frames = Math.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime));
        Input.SetPointer(true, from);
        Engine.Step();
        // With frames = 4 the finger sits at 25%, 50%, 75% and 100% of the way, so the last move
        // lands exactly on to; counting press and release, the gesture takes frames + 2 steps.
        for (int i = 1; i <= frames; i++)
        {
            Input.SetPointer(true, from + (to - from) * ((float)i / frames));
            Engine.Step();
        }
        Input.SetPointer(false, to);
        Engine.Step();
    }

    /// <summary>The scene, its active popups, texts, buttons and toggles, the totals, the player and the obstacles on screen.</summary>
    public static string Screenshot()
    {
        var text = new System.Text.StringBuilder();
        text.AppendLine("scene: " + SceneManager.ActiveSceneName + (Time.timeScale == 0 ? " (paused)" : ""));
        // Every active Transform whose name ends in Popup, Panel or Screen is listed, so this line
        // shows which of the popups that start hidden are open now.
        string[] popups = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
            .Select(t => t.name).Where(n => n.EndsWith("Popup") || n.EndsWith("Panel") || n.EndsWith("Screen")).ToArray();
        text.AppendLine("open: " + string.Join(", ", popups));
        string[] texts = UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>()
            .Where(t => t.text != "").Select(t => t.name + "=" + t.text).ToArray();
        text.AppendLine("texts: " + string.Join(", ", texts));
        text.AppendLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(Button)).Select(b => b.name)));
        string[] toggles = UnityEngine.Object.FindObjectsOfType(typeof(Toggle)).Cast<Toggle>()
            .Select(t => t.name + "=" + (t.isOn ? "on" : "off")).ToArray();
        text.AppendLine("toggles: " + string.Join(", ", toggles));
        SaveManager save = Singleton<SaveManager>.Instance;
        ScoreGameManager score = SingletonNotPersistent<ScoreGameManager>.Instance;
        text.AppendLine("coins: " + save.LoadCoins() + ", mangas: " + save.LoadMangas() + ", best score: " + save.LoadBestScore() +
                        (score != null ? ", score: " + score.Score : ""));
        PlayerMovement player = SingletonNotPersistent<PlayerMovement>.Instance;
        if (player != null)
        {
            SkeletonAnimation skeleton = player.GetComponentInChildren<SkeletonAnimation>();
            // Track 1 holds an attack played over the base track; it is reported only while its
            // time is below its end time, otherwise the track 0 animation is.
            Spine.TrackEntry entry = skeleton?.state.GetCurrent(1) is Spine.TrackEntry attack && attack.time < attack.endTime
                ? attack : skeleton?.state.GetCurrent(0);
            text.AppendLine("player: " + player.transform.position + ", animation: " + (entry?.Animation.Name ?? "none") +
                            (SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead ? ", dead" : ""));
            Camera camera = Camera.main;
            string[] obstacles = GameObject.FindObjectsOfType(typeof(ObstacleCenterPos)).Cast<ObstacleCenterPos>()
                .Where(o => o.GetComponent<Collider2D>().bounds.max.x > player.transform.position.x &&
                            RendererExtensions.IsVisibleFrom(o.GetComponent<Renderer>(), camera))
                .Select(o => o.name + " at " + o.transform.position + ", screen " + camera.WorldToScreenPoint(o.transform.position))
                .ToArray();
            text.AppendLine("obstacles ahead: " + (obstacles.Length > 0 ? string.Join("; ", obstacles) : "none"));
        }
        return text.ToString();
    }
}

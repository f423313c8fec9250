using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's game the way its user does, frame by frame.</summary>
public static class Play
{
    public static readonly List<string> Exceptions = new List<string>();
    public static readonly List<string> Log = new List<string>();

    public static void Menu()
    {
        Scenes.Start();
        Exceptions.Clear();
        Log.Clear();
        Application.logMessageReceived += (text, stack, type) =>
        {
            Log.Add(text);
            if (type == LogType.Exception) Exceptions.Add(text);
        };
        Engine.Step();
    }

    /// <summary>Loads the Game scene from the menu; level changes the generator before the run starts.</summary>
    public static void Game(bool tutorialSeen = true, Action<MapsGeneratorManager> level = null)
    {
        Menu();
        if (tutorialSeen) Singleton<SaveManager>.Instance.AddGamesPlayedAmount();
        if (level != null)
        {
            Action build = SceneManager.Builders["Game"];
            SceneManager.Builders["Game"] = () =>
            {
                build();
                level(Get<MapsGeneratorManager>());
            };
        }
        Do("click PlayButton", "wait 2");
        Assert.Equal("Game", SceneManager.ActiveSceneName);
    }

    /// <summary>A level whose ground obstacles are generated under an inactive parent, out of the run's way.</summary>
    public static void EmptyGround(MapsGeneratorManager generator)
    {
        foreach (MapBehaviour map in generator.GetComponent<MapManager>().Maps)
        {
            map.MapObjects[0].GroundObstaclesParent.gameObject.SetActive(false);
        }
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Execute(line);
        Assert.Empty(Exceptions);
    }

    public static T Get<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    public static T[] All<T>()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public static GameObject Active(string name)
    {
        return All<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    public static string Text(string name)
    {
        return All<Text>().Single(t => t.name == name).text;
    }

    public static List<string> Hits
    {
        get { return Get<GoogleAnalyticsV4>().Hits; }
    }

    /// <summary>The playing music source, or null.</summary>
    public static AudioSource Music()
    {
        return All<AudioSource>().SingleOrDefault(s => s.isPlaying && s.GetComponent<SoundFxBehaviour>() == null);
    }

    public static string[] Effects()
    {
        return All<SoundFxBehaviour>().Select(s => s.AudioSource.clip.name).ToArray();
    }

    public static Transform Player
    {
        get { return SingletonNotPersistent<PlayerMovement>.Instance.transform; }
    }

    public static string Animation(int track = 0)
    {
        return Player.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(track)?.Animation.Name;
    }

    /// <summary>Stops the automatic run so the player stays where it is.</summary>
    public static void Stand()
    {
        SingletonNotPersistent<PlayerMovement>.Instance.Moving(false);
        SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity = Vector2.zero;
    }

    /// <summary>Places an obstacle of the current map on the ground, dx ahead of the player.</summary>
    public static GameObject Obstacle(float dx, bool undestroyable = false)
    {
        MapBehaviour map = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        GameObject prefab = map.ObstaclePrefabs.First(o => o.IsUndestroyable == undestroyable).GameObject;
        return prefab.Spawn(new Vector3(Player.position.x + dx, Player.position.y + 0.5f, 0));
    }

    /// <summary>Runs into an obstacle and waits until the save-me offer is open.</summary>
    public static void Die()
    {
        SingletonNotPersistent<PlayerMovement>.Instance.Moving(true);
        Obstacle(2);
        Do("wait 2.5");
        Assert.True(SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead);
        Assert.NotNull(Active("SaveMePopup"));
    }

    /// <summary>A finger dragged across the point's place on screen, starting on its left.</summary>
    public static void Drag(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Do(FormattableString.Invariant($"touch {screen.x - 60} {screen.y} {screen.x + 60} {screen.y} 0.1"));
    }
}

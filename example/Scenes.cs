// The host's part of Unity's player for this game: the project settings, the prefabs, and what the
// Menu and Game scenes hold, built in code with the fields a Unity scene would set. Art and sound
// are blank placeholders.
using System;
using System.Reflection;
using Lean;
using Spine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene files: Start resets the engine, registers the Menu and Game builders and
/// makes the shared prefabs, then each builder creates its scene's objects and fills in the fields
/// an inspector would set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Templates made once by BuildPrefabs and shared by both scene builders; they stay null until
    /// Start has run.
    /// </summary>
    static GameObject _coinPrefab;
    static GameObject _mangaItemPrefab;
    static GameObject _platformPrefab;
    static GameObject _boxObstaclePrefab;
    static GameObject _sawObstaclePrefab;
    static GameObject _flyAttackPrefab;
    static GameObject _deadCloudPrefab;
    static GameObject _musicPrefab;
    static GameObject _soundPrefab;

    /// <summary>
    /// Used here as Application.identifier and by Program as the folder name of the PlayerPrefs
    /// file, so the two always agree.
    /// </summary>
    public const string Identifier = "com.example.runner";

    /// <summary>Starts the game as the player does: fresh engine, prefabs, the Menu scene.</summary>
    public static void Start()
    {
        // Resetting first clears whatever an earlier Start left in the engine, so Start can be
        // called again for a fresh game.
        Engine.Reset();
        // Gravity of 40 units per second squared downward, about four times Unity's default of
        // 9.81.
        Physics2D.gravity = new Vector2(0, -40);
        Application.identifier = Identifier;
        // Both builders are registered before any load, so loading "Menu" now, or "Game" later,
        // has code to run for that name.
        SceneManager.Builders["Menu"] = BuildMenu;
        SceneManager.Builders["Game"] = BuildGame;
        // The prefabs must exist before the Menu loads, because BuildManagers hands them to
        // ResourceManager and would otherwise pass nulls.
        BuildPrefabs();
        SceneManager.LoadScene("Menu");
        // Runs one frame of the newly loaded Menu before Start returns.
        Engine.Step();
    }

    #region Helpers

    /// <summary>
    /// With no parent the object is a root, and its local position is then its world position.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// UI objects get a RectTransform; passing active false gives a popup that stays hidden until
    /// its owner shows it.
    /// </summary>
    static GameObject UI(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A template is inactive so its own components don't run, and it is kept across scene loads so
    /// the Game scene can still use it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(go);
        return go;
    }

    /// <summary>Sets a private serialized field, as Unity's loader does.</summary>
    static void SetField(object target, string field, object value)
    {
        // The flags let GetField find private fields too; a misspelled name makes GetField return
        // null, and the SetValue call then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static SpriteRenderer Sprite(GameObject go, float width = 1, float height = 1, string layer = "Default")
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        // The rect is sized at 100 pixels per unit, the same value as the last argument, so the
        // sprite is width by height world units: a 4 by 0.5 platform gets a 400 by 50 pixel rect.
        renderer.sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100);
        renderer.sortingLayerName = layer;
        return renderer;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false, float offsetY = 0)
    {
        // offsetY raises the box above the object's origin; the player passes 1.25 with a height
        // of 2.5, so its origin sits at the bottom of its box.
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // A silent mono clip at 44100 samples per second; 0.3 seconds gives 13230 samples.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    static Button Button(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<Button>();
    }

    static Toggle Toggle(string name, Transform parent)
    {
        // ToggleChangeImage gets its on and off images as children of the toggle, while
        // Program.Screenshot reads only the Toggle's isOn.
        GameObject go = UI(name, parent);
        var toggle = go.AddComponent<Toggle>();
        var images = go.AddComponent<ToggleChangeImage>();
        images.ImageOn = UI("ImageOn", go.transform);
        images.ImageOff = UI("ImageOff", go.transform);
        return toggle;
    }

    static Text Text(string name, Transform parent, float x = 0, float y = 0)
    {
        return UI(name, parent, x, y).AddComponent<Text>();
    }

    /// <summary>
    /// The data holds only the given animations, with no bones or slots.
    /// </summary>
    static SkeletonData Skeleton(params Spine.Animation[] animations)
    {
        var data = new SkeletonData();
        data.Animations.AddRange(animations);
        return data;
    }

    /// <summary>
    /// Each animation carries at most one event, fired eventTime seconds in, such as the player's
    /// Step1 and Attack events.
    /// </summary>
    static Spine.Animation Anim(string name, float duration, string eventName = null, float eventTime = 0)
    {
        var animation = new Spine.Animation(name, duration);
        if (eventName != null) animation.Events.Add(new System.Collections.Generic.KeyValuePair<float, string>(eventTime, eventName));
        return animation;
    }

    #endregion

    #region Prefabs

    /// <summary>
    /// The coin and manga pickups use trigger boxes that report overlap, while platforms and
    /// obstacles get solid boxes.
    /// </summary>
    static void BuildPrefabs()
    {
        _coinPrefab = Prefab("Coin");
        Box(_coinPrefab, 0.6f, 0.6f, true);
        Sprite(_coinPrefab, 0.6f, 0.6f);
        _coinPrefab.AddComponent<CoinBehaviour>();
        _coinPrefab.AddComponent<Rotate>();

        _mangaItemPrefab = Prefab("MangaItem");
        Box(_mangaItemPrefab, 0.6f, 0.6f, true);
        Sprite(_mangaItemPrefab, 0.6f, 0.6f);
        _mangaItemPrefab.AddComponent<MangaItemBehaviour>();

        _platformPrefab = Prefab("Platform");
        _platformPrefab.tag = "Platform";
        Box(_platformPrefab, 4, 0.5f);
        Sprite(_platformPrefab, 4, 0.5f);
        var platform = _platformPrefab.AddComponent<PlatformBehaviour>();
        platform.ObstaclesParent = Obj("Obstacles", _platformPrefab.transform).transform;
        platform.CoinsParent = Obj("Coins", _platformPrefab.transform).transform;
        platform.MangasParent = Obj("Mangas", _platformPrefab.transform).transform;
        platform.PlacePositionsParent = Obj("PlacePositions", _platformPrefab.transform).transform;
        // Three spots 1.2 apart at x -1.2, 0 and 1.2, set 0.75 above the platform's centre, which
        // is 0.5 above its top surface given the 0.5 height.
        for (int i = 0; i < 3; i++) Obj("Place" + i, platform.PlacePositionsParent, -1.2f + 1.2f * i, 0.75f);

        // The box obstacle gets the fight behaviour; in Map it is listed as destroyable, and the
        // saw as undestroyable.
        _boxObstaclePrefab = Obstacle("BoxObstacle");
        _boxObstaclePrefab.AddComponent<ObstacleFightBehaviour>();

        _sawObstaclePrefab = Obstacle("SawObstacle");
        _sawObstaclePrefab.AddComponent<ObstacleRotationBehaviour>();
        // Two blades at y 0.3 and -0.3, each with a body whose zero gravity scale keeps it from
        // dropping.
        for (int i = 0; i < 2; i++)
        {
            GameObject blade = Obj("Blade" + i, _sawObstaclePrefab.transform, 0, 0.3f - 0.6f * i);
            blade.AddComponent<Rigidbody2D>().gravityScale = 0;
            blade.AddComponent<HingeJoint2D>();
            Sprite(blade, 0.8f, 0.2f);
        }

        _flyAttackPrefab = Prefab("FlyAttackBw");
        Box(_flyAttackPrefab, 0.5f, 0.5f, true);
        // A kinematic body lets the trigger report contacts while code, not physics, moves the
        // object.
        _flyAttackPrefab.AddComponent<Rigidbody2D>().isKinematic = true;
        _flyAttackPrefab.AddComponent<FlyAttackBehaviour>();
        GameObject flySkeleton = Obj("Skeleton", _flyAttackPrefab.transform);
        flySkeleton.AddComponent<SkeletonAnimation>().skeletonData = Skeleton(Anim("animation", 0.5f));
        Sprite(flySkeleton, 0.5f, 0.5f);

        _deadCloudPrefab = Prefab("DeadCloud");
        _deadCloudPrefab.AddComponent<DeadCloudBehaviour>();
        _deadCloudPrefab.GetComponent<SkeletonAnimation>().skeletonData = Skeleton(Anim("animation", 1));
        Sprite(_deadCloudPrefab, 2, 2);

        _musicPrefab = Prefab("Music");
        _musicPrefab.AddComponent<AudioSource>();

        _soundPrefab = Prefab("Sound");
        _soundPrefab.AddComponent<AudioSource>();
        _soundPrefab.AddComponent<SoundFxBehaviour>();
    }

    /// <summary>
    /// Each obstacle is a solid 1 by 1 box tagged Obstacle, with an ObstacleCenterPos whose Center
    /// child sits at the obstacle's origin; Program.Screenshot finds obstacles through that
    /// component.
    /// </summary>
    static GameObject Obstacle(string name)
    {
        GameObject go = Prefab(name);
        go.tag = "Obstacle";
        Box(go, 1, 1);
        Sprite(go);
        go.AddComponent<ObstacleCenterPos>().CenterPos = Obj("Center", go.transform).transform;
        return go;
    }

    #endregion

    #region Menu

    /// <summary>
    /// Only BuildMenu calls this, so the Game builder makes no second SaveManager, ResourceManager
    /// or sound manager of its own.
    /// </summary>
    static void BuildManagers()
    {
        GameObject go = Obj("Managers");
        go.AddComponent<SaveManager>();

        var sound = go.AddComponent<SoundManagerController>();
        // Music clips last a minute; the effects below last from 0.1 seconds to one second.
        sound.MangaBackgroundMusic = Clip("MangaMusic", 60);
        sound.NarutoBackgroundMusic = Clip("NarutoMusic", 60);
        sound.ChibiBackgroundMusic = Clip("ChibiMusic", 60);
        sound.SkullGirlsBackgroundMusic = Clip("SkullGirlsMusic", 60);
        sound.ShoujoBackgroundMusic = Clip("ShoujoMusic", 60);
        sound.PixelBackgroundMusic = Clip("PixelMusic", 60);
        sound.MainMenuBackgroundMusic = Clip("MainMenuMusic", 60);
        sound.EndGameBackgroundMusic = Clip("EndGameMusic", 60);
        sound.BladeFx = Clip("Blade", 0.3f);
        sound.Blade1Fx = Clip("Blade1", 0.3f);
        sound.ClickFx = Clip("Click", 0.1f);
        sound.DeathFx = Clip("Death", 1);
        sound.LandingFx = Clip("Landing", 0.4f);
        sound.MetalFx = Clip("Metal", 0.3f);
        sound.PickUpCoinsFx = Clip("PickUpCoins", 0.3f);
        sound.PickUpMangaFx = Clip("PickUpManga", 0.3f);
        sound.SlideFx = Clip("Slide", 0.5f);

        var resources = go.AddComponent<ResourceManager>();
        resources.CoinPrefab = _coinPrefab;
        resources.MangaItemPrefab = _mangaItemPrefab;
        resources.FlyAttackBwPrefab = _flyAttackPrefab;
        resources.DeadCloudPrefab = _deadCloudPrefab;
        resources.MusicPrefab = _musicPrefab;
        resources.SoundPrefab = _soundPrefab;

        var ads = go.AddComponent<AdsManager>();
        // These keys are private fields, so they are set through reflection, as is the loading
        // panel below.
        SetField(ads, "VideoAdsKey", "video");
        SetField(ads, "RewardedVideoAdsKey", "rewardedVideo");

        go.AddComponent<GoogleAnalyticsV4>();
        go.AddComponent<AnalyticsController>();
        go.AddComponent<SocialManager>().Email = "support@example.com";
        go.AddComponent<IAPStoreManager>();
        go.AddComponent<PauseGameManager>();
    }

    static void BuildMenu()
    {
        BuildManagers();

        GameObject loading = UI("Loading", null);
        loading.AddComponent<CanvasGroup>();
        var loadingBehaviour = loading.AddComponent<UILoadingBehaviour>();
        SetField(loadingBehaviour, "_loadingPanel", UI("LoadingPanel", loading.transform));

        Obj("OtherUtils").AddComponent<OtherUtils>();
        GameObject reporter = Obj("Reporter");
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();

        // The settings screen and rate-us popup are built before the main menu so the menu can be
        // handed references to them.
        Transform canvas = UI("Canvas", null).transform;
        // Hidden at start; the menu reaches it through SettingsScreenGo.
        GameObject settings = UI("SettingsScreen", canvas, active: false);
        var settingsBehaviour = settings.AddComponent<UISettingsScreenBehaviour>();
        settingsBehaviour.SoundsToggle = Toggle("SoundsToggle", settings.transform);
        settingsBehaviour.MusicToggle = Toggle("MusicToggle", settings.transform);
        settingsBehaviour.PrivacyPolicyButton = Button("PrivacyPolicyButton", settings.transform);
        settingsBehaviour.BackButton = Button("BackButton", settings.transform);

        GameObject rateUs = RateUsPopup(canvas);

        GameObject menu = UI("MainMenu", canvas);
        var menuManager = menu.AddComponent<UIMenuManager>();
        menuManager.PlayButton = Button("PlayButton", menu.transform);
        menuManager.SettingsButton = Button("SettingsButton", menu.transform);
        menuManager.LeaderboardsButton = Button("LeaderboardsButton", menu.transform);
        menuManager.RateUsButton = Button("RateUsButton", menu.transform);
        menuManager.EmailUsButton = Button("EmailUsButton", menu.transform);
        menuManager.QuitButton = Button("QuitButton", menu.transform);
        menuManager.RateUsPopup = rateUs;
        menuManager.SettingsScreenGo = settings;
    }

    /// <summary>
    /// Both scenes call this; the feedback popup comes first because the rate-us popup holds it,
    /// and both start hidden; the button names carry a Feedback or RateUs prefix, so they differ
    /// from the Menu's EmailUsButton when Program finds buttons by name.
    /// </summary>
    static GameObject RateUsPopup(Transform canvas)
    {
        GameObject feedback = UI("FeedbackPopup", canvas, active: false);
        var feedbackBehaviour = feedback.AddComponent<UIFeedbackPopupBehaviour>();
        feedbackBehaviour.EmailUsButton = Button("FeedbackEmailUsButton", feedback.transform);
        feedbackBehaviour.NotNowButton = Button("NotNowButton", feedback.transform);
        feedbackBehaviour.CloseButton = Button("FeedbackCloseButton", feedback.transform);

        GameObject rateUs = UI("RateUsPopup", canvas, active: false);
        var rateUsBehaviour = rateUs.AddComponent<UIRateUsPopupBehaviour>();
        rateUsBehaviour.Star0Toggle = Toggle("Star0", rateUs.transform);
        rateUsBehaviour.Star1Toggle = Toggle("Star1", rateUs.transform);
        rateUsBehaviour.Star2Toggle = Toggle("Star2", rateUs.transform);
        rateUsBehaviour.Star3Toggle = Toggle("Star3", rateUs.transform);
        rateUsBehaviour.Star4Toggle = Toggle("Star4", rateUs.transform);
        rateUsBehaviour.DontAskAgainButton = Button("DontAskAgainButton", rateUs.transform);
        rateUsBehaviour.RemindMeLaterButton = Button("RemindMeLaterButton", rateUs.transform);
        rateUsBehaviour.CloseButton = Button("RateUsCloseButton", rateUs.transform);
        rateUsBehaviour.FeedbackPopup = feedback;
        return rateUs;
    }

    #endregion

    #region Game

    /// <summary>
    /// Builds the Game scene in order: the generator and managers on one object, two maps, the
    /// input objects, the player, the camera, and finally the UI wired to the input controller and
    /// the game manager.
    /// </summary>
    static void BuildGame()
    {
        // One skeleton data is shared by every skin; each event fires at its given time, e.g.
        // Step1 0.2 seconds into the 0.8-second run.
        SkeletonData playerSkeleton = Skeleton(
            Anim("run", 0.8f, "Step1", 0.2f), Anim("attack", 0.6f, "Attack", 0.3f), Anim("jump_up", 0.5f),
            Anim("jump_down", 0.5f), Anim("slide", 0.5f, "Slide", 0.1f), Anim("slash_attack", 0.5f),
            Anim("jump_down_slash", 0.5f));

        GameObject systems = Obj("GameSystems");
        var mapsGenerator = systems.AddComponent<MapsGeneratorManager>();
        // Small counts for the generator, with the obstacle-on-platform percentage at its full
        // 100.
        mapsGenerator.AmountOfPlatforms = 3;
        mapsGenerator.AmountOfGroundObstacles = 2;
        mapsGenerator.PercentOfObstacleOnPlatform = 100;
        mapsGenerator.AmountOfCoins = 3;
        mapsGenerator.AmountOfMangas = 1;

        var frames = systems.AddComponent<FramesManager>();
        frames.FrameWidthScale = 0.5f;
        frames.BorderWidthScale = 0.2f;
        // Two frames, each with the eight sprite pieces that Frame makes.
        frames.Frames = new[] { Frame("Frame0"), Frame("Frame1") };

        var backgrounds = systems.AddComponent<BackgroundMapChangeManager>();
        backgrounds.BackgroundBottomGo = Obj("BackgroundMapChangeBottom");
        backgrounds.BackgroundTopGo = Obj("BackgroundMapChangeTop");
        foreach (GameObject go in new[] { backgrounds.BackgroundBottomGo, backgrounds.BackgroundTopGo })
        {
            Sprite(go, 1, 1, "Background");
            // Scaling the 1 by 1 sprite to 60 by 14 matches the size of one map, as laid out in
            // Map.
            go.transform.localScale = new Vector3(60, 14, 1);
        }

        var parallax = systems.AddComponent<ParallaxManager>();
        MapStyle[] styles = (MapStyle[])Enum.GetValues(typeof(MapStyle));
        // One parallax set per MapStyle value, in enum order.
        parallax.ParallaxBehaviours = Array.ConvertAll(styles, Parallax);

        var maps = systems.AddComponent<MapManager>();
        // Only the first map starts active; the second is built inactive.
        maps.Maps = new[] { Map("MapManga", MapStyle.Manga, true), Map("MapNaruto", MapStyle.Naruto, false) };
        systems.AddComponent<MapChangeManager>();
        systems.AddComponent<CoinsManager>();
        systems.AddComponent<MangaItemManager>();
        systems.AddComponent<ScoreGameManager>();
        systems.AddComponent<OtherUtils>();

        GameObject input = Obj("Input");
        input.AddComponent<LeanTouch>().HeldThreshold = 0.1f;
        var inputController = input.AddComponent<InputController>();

        // Placed at (-1000, -1000) so its trigger box starts far from the map, which spans x 0 to
        // 60 and y 0 to -14.
        GameObject trail = Obj("AttackTouchTrail", null, -1000, -1000);
        trail.AddComponent<TrailRenderer>();
        Box(trail, 1, 1, true);
        trail.AddComponent<Rigidbody2D>().isKinematic = true;
        trail.AddComponent<AttackTouchTrailBehaviour>();

        // The player's origin, the bottom of its box, starts at (5, -12.9): with offset 1.25 and
        // height 2.5 the box spans y -12.9 to -10.4, 0.1 above the ground's top at -13 in
        // MapManga, whose origin is the world origin.
        GameObject player = Obj("Player", null, 5, -12.9f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 2.5f, false, 1.25f);
        // One skin per MapStyle, all sharing the same skeleton data; only the Manga skin starts
        // active.
        foreach (MapStyle style in styles)
        {
            GameObject skin = Obj("Skin" + style, player.transform);
            skin.SetActive(style == MapStyle.Manga);
            skin.AddComponent<PlayerStyleType>().CurrentMapStyle = style;
            skin.AddComponent<SkeletonAnimation>().skeletonData = playerSkeleton;
            Sprite(skin, 1, 2.5f, "Player");
            if (style == MapStyle.Manga) skin.AddComponent<Test>();
        }
        player.AddComponent<PlayerMovement>();
        player.AddComponent<PlayerAnimatorController>();
        player.AddComponent<PlayerCollisionManager>();
        player.AddComponent<PlayerStatusBehaviour>();
        player.AddComponent<PlayerAttackBehaviour>().AttackTouchTrail = trail;
        player.AddComponent<PlayerSwitchStyle>();

        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        // At z -10 the camera is in front of the sprites at z 0; an orthographic size of 5 shows
        // 10 units of height, centred on y -7, the middle of the 14-high map.
        camera.transform.localPosition = new Vector3(10, -7, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<ScreenParams>();
        var follow = camera.AddComponent<CameraFollowPlayer>();
        follow.PlayerGo = player;
        follow.OffsetX = 5;
        follow.OffsetY = 2;
        camera.AddComponent<CameraLimitMovements>();

        systems.AddComponent<CameraEventsManager>();
        var gameManager = systems.AddComponent<GameManager>();

        BuildGameUI(inputController, gameManager);
    }

    /// <summary>
    /// Piece is a local function, so each piece is parented to this frame's object and gets a
    /// sprite on the Frame sorting layer.
    /// </summary>
    static FrameBehaviour Frame(string name)
    {
        GameObject go = Obj(name);
        var frame = go.AddComponent<FrameBehaviour>();
        GameObject Piece(string piece)
        {
            GameObject p = Obj(piece, go.transform);
            Sprite(p, 1, 1, "Frame");
            return p;
        }
        frame.TopCorner = Piece("TopCorner");
        frame.BottomCorner = Piece("BottomCorner");
        frame.LeftCorner = Piece("LeftCorner");
        frame.RightCorner = Piece("RightCorner");
        frame.TopBorder = Piece("TopBorder");
        frame.BottomBorder = Piece("BottomBorder");
        frame.LeftBorder = Piece("LeftBorder");
        frame.RightBorder = Piece("RightBorder");
        return frame;
    }

    /// <summary>
    /// Built inactive; each set has two 60 by 14 layers, with factors 0.5 for layer 0 and 0.8 for
    /// layer 1.
    /// </summary>
    static ParallaxBehaviour Parallax(MapStyle style)
    {
        GameObject go = Obj("Parallax" + style);
        go.SetActive(false);
        var parallax = go.AddComponent<ParallaxBehaviour>();
        parallax.MapStyle = style;
        for (int i = 0; i < 2; i++)
        {
            GameObject layer = Obj("Layer" + i, go.transform);
            Sprite(layer, 60, 14, "Background");
            layer.AddComponent<ParallaxObjectBehaviour>().Factor = 0.5f + 0.3f * i;
        }
        return parallax;
    }

    /// <summary>
    /// A map 60 wide and 14 high with its origin at the top left corner: the ground stops 6 short of
    /// the right edge, so the player drops into the next map, which is placed below and to the right.
    /// </summary>
    static MapBehaviour Map(string name, MapStyle style, bool active)
    {
        GameObject go = Obj(name);
        go.SetActive(active);
        var map = go.AddComponent<MapBehaviour>();
        map.MapStyle = style;
        // The side points sit at mid-height, on x 0 and x 60, and the top and bottom points at
        // mid-width, on y 0 and y -14.
        map.LeftWidthPointMap = Obj("Left", go.transform, 0, -7).transform;
        map.RightWidthPointMap = Obj("Right", go.transform, 60, -7).transform;
        map.TopHeightPointMap = Obj("Top", go.transform, 30, 0).transform;
        map.BottomHeightPointMap = Obj("Bottom", go.transform, 30, -14).transform;
        map.PlatformPrefab = _platformPrefab;
        map.ObstaclePrefabs = new[]
        {
            new MapObstacleElement { GameObject = _boxObstaclePrefab, IsUndestroyable = false },
            new MapObstacleElement { GameObject = _sawObstaclePrefab, IsUndestroyable = true }
        };

        // A centre x of 27 and a width of 54 make the ground span x 0 to 54, leaving the 6-unit
        // gap before 60; its top surface is at y -13.
        GameObject ground = Obj("Ground", go.transform, 27, -13.5f);
        ground.tag = "Ground";
        Box(ground, 54, 1);
        Sprite(ground, 54, 1);

        // The 1-wide trigger spans x 51.5 to 52.5 over the map's full height, so the player
        // crosses it before reaching the ground's end at 54.
        GameObject end = Obj("TriggerEndMap", go.transform, 52, -7);
        Box(end, 1, 14, true);
        map.TriggerEndMapBehaviour = end.AddComponent<TriggerEndMapBehaviour>();

        map.RessurationPointsParent = Obj("RessurationPoints", go.transform).transform;
        // Four points 12 apart, each 0.5 above the ground's top.
        foreach (float x in new[] { 2f, 14f, 26f, 38f })
        {
            Obj("Point", map.RessurationPointsParent, x, -12.5f);
        }

        GameObject objects = Obj("MapObjects", go.transform);
        var mapObject = objects.AddComponent<MapObjectBehaviour>();
        mapObject.PlatformsParent = Obj("Platforms", objects.transform).transform;
        mapObject.GroundObstaclesParent = Obj("GroundObstacles", objects.transform).transform;
        mapObject.GroundCoinsParent = Obj("GroundCoins", objects.transform).transform;
        mapObject.GroundMangasParent = Obj("GroundMangas", objects.transform).transform;
        mapObject.PlatformPositionsParent = Obj("PlatformPositions", objects.transform).transform;
        mapObject.GroundPositionsParent = Obj("GroundPositions", objects.transform).transform;
        mapObject.TopPlatforms = new Transform[4];
        mapObject.DownPlatforms = new Transform[4];
        // For i from 0 to 3 this gives ground spots at x 18, 26, 34 and 42, lower platform spots
        // at 16, 24, 32 and 40 on y -9.8, and upper ones at 12, 20, 28 and 36 on y -6.8.
        for (int i = 0; i < 4; i++)
        {
            Obj("Ground" + i, mapObject.GroundPositionsParent, 18 + 8 * i, -12.5f);
            mapObject.DownPlatforms[i] = Obj("Down" + i, mapObject.PlatformPositionsParent, 16 + 8 * i, -9.8f).transform;
            mapObject.TopPlatforms[i] = Obj("Top" + i, mapObject.PlatformPositionsParent, 12 + 8 * i, -6.8f).transform;
        }
        // Each map gets a single MapObjects set.
        map.MapObjects = new[] { mapObject };
        return map;
    }

    /// <summary>
    /// Builds the popups first, since the dead panel, the coin shop and UIGameManager hold
    /// references to them, then the HUD, and last the tutorial, which is handed to the game
    /// manager.
    /// </summary>
    static void BuildGameUI(InputController input, GameManager gameManager)
    {
        GameObject canvasGo = UI("Canvas", null);
        Transform canvas = canvasGo.transform;
        var scaler = canvasGo.AddComponent<CanvasScaler>();
        // Positions below use the 1920 by 1080 reference, so a popup at (960, 540) sits in the
        // centre.
        scaler.referenceResolution = new Vector2(1920, 1080);

        GameObject congrat = UI("CongratPopup", canvas, 960, 540, false);
        var congratBehaviour = congrat.AddComponent<UICongratPopupBehaviour>();
        congratBehaviour.LightBackgroundTr = UI("LightBackground", congrat.transform).transform;
        congratBehaviour.DescText = Text("CongratText", congrat.transform);
        congratBehaviour.CoinGo = UI("CongratCoin", congrat.transform);
        congratBehaviour.MangaGo = UI("CongratManga", congrat.transform);

        GameObject watchPlus = UI("WatchPlusPopup", canvas, 960, 540, false);
        var watchPlusBehaviour = watchPlus.AddComponent<UIWatchPlusPopupBehaviour>();
        watchPlusBehaviour.CongratPopup = congrat;
        watchPlusBehaviour.WatchVideoButton = Button("WatchVideoButton", watchPlus.transform);
        watchPlusBehaviour.CloseButton = Button("WatchPlusCloseButton", watchPlus.transform);
        watchPlusBehaviour.MangasText = Text("WatchPlusMangasText", watchPlus.transform);
        // The labels read their reward amounts from Config.
        watchPlusBehaviour.MangasText.text = "+" + Config.MangasToAddForVideoAds + " mangas";
        watchPlusBehaviour.CoinsText = Text("WatchPlusCoinsText", watchPlus.transform);
        watchPlusBehaviour.CoinsText.text = "+" + Config.CoinsToAddForVideoAds + " coins";

        GameObject coinShop = UI("CoinShopPopup", canvas, 960, 540, false);
        var coinShopBehaviour = coinShop.AddComponent<UICoinShopBehaviour>();
        coinShopBehaviour.CongratPopup = congrat;
        coinShopBehaviour.WatchPlusPopup = watchPlus;
        coinShopBehaviour.WatchVideoAdsButton = Button("WatchVideoAdsButton", coinShop.transform);
        coinShopBehaviour.CloseButton = Button("CoinShopCloseButton", coinShop.transform);
        // One pack per Packs value; every name inside a pack starts with the pack's name, so each
        // Buy button is unique for Program's click command.
        foreach (UICoinPackBehaviour.Packs packType in Enum.GetValues(typeof(UICoinPackBehaviour.Packs)))
        {
            GameObject packGo = UI(packType.ToString(), coinShop.transform);
            var pack = packGo.AddComponent<UICoinPackBehaviour>();
            pack.PackType = packType;
            pack.LightBackgroundGo = UI("LightBackground", packGo.transform);
            pack.PackImageGo = UI("PackImage", packGo.transform);
            pack.TitleText = Text(packType + "Title", packGo.transform);
            pack.BuyButton = Button("Buy" + packType + "Button", packGo.transform);
            Text(packType + "Price", pack.BuyButton.transform);
        }

        GameObject rateUs = RateUsPopup(canvas);

        GameObject dead = UI("DeadPanel", canvas, 960, 540, false);
        dead.AddComponent<CanvasGroup>();
        var deadBehaviour = dead.AddComponent<UIDeadPanelBehaviour>();
        deadBehaviour.BestScoreText = Text("BestScoreText", dead.transform);
        deadBehaviour.ScoreText = Text("DeadScoreText", dead.transform);
        deadBehaviour.MangaAmountText = Text("MangaAmountText", dead.transform);
        deadBehaviour.CoinsAmountText = Text("CoinsAmountText", dead.transform);
        deadBehaviour.RestartButton = Button("DeadRestartButton", dead.transform);
        deadBehaviour.MenuButton = Button("DeadMenuButton", dead.transform);
        deadBehaviour.LeaderboardsButton = Button("DeadLeaderboardsButton", dead.transform);
        deadBehaviour.CoinsPlusButton = Button("DeadCoinsPlusButton", dead.transform);
        deadBehaviour.MangaPlusButton = Button("DeadMangaPlusButton", dead.transform);
        deadBehaviour.WatchPlusPopup = watchPlus;
        deadBehaviour.RateUsPopup = rateUs;
        deadBehaviour.CoinShopPopup = coinShop;

        GameObject pause = UI("PausePopup", canvas, 960, 540, false);
        var pauseBehaviour = pause.AddComponent<UIPausePopupController>();
        pauseBehaviour.ContinueButton = Button("ContinueButton", pause.transform);
        pauseBehaviour.MenuButton = Button("PauseMenuButton", pause.transform);
        pauseBehaviour.RestartButton = Button("PauseRestartButton", pause.transform);
        pauseBehaviour.SoundsToggle = Toggle("PauseSoundsToggle", pause.transform);
        pauseBehaviour.MusicToggle = Toggle("PauseMusicToggle", pause.transform);

        // The save-me popup has no behaviour of its own; UIGameManager gets its text and buttons
        // below.
        GameObject saveMe = UI("SaveMePopup", canvas, 960, 540, false);
        // Sits at y 700, above the centred popups.
        GameObject attackText = UI("AttackTextPopup", canvas, 960, 700, false);
        attackText.AddComponent<Text>();
        attackText.AddComponent<UIAttackTextBehaviour>();

        // HUD panels along the top: the score centred 40 below the top edge, and coins and mangas
        // at the left.
        GameObject scorePanel = UI("ScorePanel", canvas, 960, 1040);
        scorePanel.AddComponent<UIScoreBehaviour>();
        GameObject coinsPanel = UI("CoinsPanel", canvas, 150, 1040);
        coinsPanel.AddComponent<UICoinsBehaviour>();
        GameObject mangasPanel = UI("MangasPanel", canvas, 150, 980);
        mangasPanel.AddComponent<UIMangasBehaviour>();
        Button slide = Button("SlideButton", canvas);
        // The slide button calls InputController directly rather than going through UIGameManager.
        slide.onClick.AddListener(input.OnSlideButtonClicked);

        var ui = canvasGo.AddComponent<UIGameManager>();
        ui.DeadPanel = dead;
        ui.AttackTextPopup = attackText;
        ui.PausePopup = pause;
        ui.SaveMePopup = saveMe;
        ui.WatchPlusPopup = watchPlus;
        ui.CoinShopPopup = coinShop;
        ui.CongratPopup = congrat;
        ui.ScoreText = Text("ScoreText", scorePanel.transform);
        // The score label shows 0 until the first update.
        ui.ScoreText.text = "0";
        ui.CoinsText = Text("CoinsText", coinsPanel.transform);
        ui.MangasText = Text("MangasText", mangasPanel.transform);
        ui.CoinsToContinueText = Text("CoinsToContinueText", saveMe.transform);
        ui.MangaPlusButton = Button("MangaPlusButton", mangasPanel.transform);
        ui.CoinsPlusButton = Button("CoinsPlusButton", coinsPanel.transform);
        ui.PauseButton = Button("PauseButton", canvas);
        ui.WatchVideoAndContinueButton = Button("WatchVideoAndContinueButton", saveMe.transform);
        ui.BuyAndContinueButton = Button("BuyAndContinueButton", saveMe.transform);
        ui.CloseSaveMePopupButton = Button("CloseSaveMePopupButton", saveMe.transform);

        // Hidden at start, at the canvas origin rather than the centre.
        GameObject tutorial = UI("TutorialPopup", canvas, 0, 0, false);
        var tutorialBehaviour = tutorial.AddComponent<UITutorialBehaviour>();
        tutorialBehaviour.CanvasScaler = scaler;
        tutorialBehaviour.InformationAttack = UI("InformationAttack", tutorial.transform);
        tutorialBehaviour.InformationTouch = UI("InformationTouch", tutorial.transform);
        tutorialBehaviour.InformationButtons = UI("InformationButtons", tutorial.transform);
        tutorialBehaviour.PlayerControlBackground = (RectTransform)UI("PlayerControlBackground", tutorial.transform).transform;
        tutorialBehaviour.PlayerAttackBackground = (RectTransform)UI("PlayerAttackBackground", tutorial.transform).transform;
        tutorialBehaviour.TapButton = Button("TapButton", tutorial.transform);
        gameManager.Tutorial = tutorialBehaviour;
    }

    #endregion
}

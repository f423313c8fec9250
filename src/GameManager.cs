using UnityEngine;

/// <summary>
/// Runs a run: starts it on the first map, chains each map change from the end trigger, camera and
/// landing events, and ends or continues the game.
/// </summary>
public class GameManager : SingletonNotPersistent<GameManager>
{
    private const float SlashAttackFollowSpeed = 20;

    /// <summary>
    /// Inactive in the scene, so it is held here: Instance finds active objects only.
    /// </summary>
    public UITutorialBehaviour Tutorial;

    [HideInInspector]
    public Vector3 PlayerPosBeforeDead;

    public MapStyle CurrentStyle { get; private set; }
    public bool IsEndGame { get; private set; }

    private int _levels;

    private void Start()
    {
        SingletonNotPersistent<CoinsManager>.Instance.LoadCoins();
        SingletonNotPersistent<MangaItemManager>.Instance.LoadMangas();
        SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins);
        SingletonNotPersistent<UIGameManager>.Instance.ChangeMangasValue(SingletonNotPersistent<MangaItemManager>.Instance.Mangas);
        Singleton<SaveManager>.Instance.ResetAmountsInSession();

        MapStyle style = SingletonNotPersistent<MapManager>.Instance.Maps[0].MapStyle;
        SingletonNotPersistent<MapManager>.Instance.NextMap(style);
        SingletonNotPersistent<ParallaxManager>.Instance.TurnCurrentParallax(true);
        SingletonNotPersistent<PlayerSwitchStyle>.Instance.ChangeStyle(style);

        // The tutorial shows on the very first run only.
        if (Singleton<SaveManager>.Instance.LoadGamesPlayedAmount() == 0)
        {
            Tutorial.Activate(delegate { });
        }
        Singleton<SaveManager>.Instance.AddGamesPlayedAmount();

        SingletonNotPersistent<PlayerAnimatorController>.Instance.OnAttackTrigger += OnAttackTrigger;
        foreach (MapBehaviour map in SingletonNotPersistent<MapManager>.Instance.Maps)
        {
            map.TriggerEndMapBehaviour.OnCameraLeftCornerEndMap += OnCameraLeftCornerEndMap;
            map.TriggerEndMapBehaviour.OnPlayerEnterEndMap += OnPlayerEnterEndMap;
        }
        SingletonNotPersistent<CameraEventsManager>.Instance.OnTopScreenLowerBackgroundMapChangeTop += OnTopScreenLowerBackgroundMapChangeTop;
        SingletonNotPersistent<PlayerMovement>.Instance.OnVelocityYZero += OnVelocityYZero;
    }

    public void ChangeStyle(MapStyle style)
    {
        CurrentStyle = style;
        Singleton<SoundManagerController>.Instance.PlayBackgroundMusic(style);
    }

    /// <summary>
    /// The best score is saved only when beaten.
    /// </summary>
    public void EndGame()
    {
        IsEndGame = true;
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Death);
        Singleton<SoundManagerController>.Instance.StopBackgroundMusic();

        int score = SingletonNotPersistent<ScoreGameManager>.Instance.Score;
        if (score > Singleton<SaveManager>.Instance.LoadBestScore())
        {
            Singleton<SaveManager>.Instance.SaveBestScore(score);
        }
        Singleton<AnalyticsController>.Instance.GameOverEvent(Singleton<SaveManager>.Instance.MangasAmountInSession,
            Singleton<SaveManager>.Instance.CoinsAmountInSession, score, _levels);
    }

    public void ContinueGame()
    {
        IsEndGame = false;
        SingletonNotPersistent<PlayerStatusBehaviour>.Instance.BackToLife();
    }

    private void OnAttackTrigger()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Blade);
    }

    /// <summary>
    /// The camera sees the current map's end: the next map is generated below and to the right, and
    /// the next frame and the map change background are placed for it.
    /// </summary>
    private void OnCameraLeftCornerEndMap()
    {
        SingletonNotPersistent<MapManager>.Instance.NextMap();
        SingletonNotPersistent<FramesManager>.Instance.SetPosNextFrame();
        SingletonNotPersistent<BackgroundMapChangeManager>.Instance.StickToTheFrame();
    }

    /// <summary>
    /// The player slashes forward and drops into the new map, whose platforms let the fall through.
    /// </summary>
    private void OnPlayerEnterEndMap()
    {
        SingletonNotPersistent<InputController>.Instance.ToggleInput(false);
        SingletonNotPersistent<UIScoreBehaviour>.Instance.Hide();
        SingletonNotPersistent<UICoinsBehaviour>.Instance.Hide();
        SingletonNotPersistent<UIMangasBehaviour>.Instance.Hide();
        SingletonNotPersistent<CameraLimitMovements>.Instance.TurnXLimits(false);
        SingletonNotPersistent<CameraLimitMovements>.Instance.TurnYLimits(false);
        SingletonNotPersistent<CameraFollowPlayer>.Instance.ChangeFollowSpeed(SlashAttackFollowSpeed);
        SingletonNotPersistent<PlayerMovement>.Instance.ChangeSpeedForSlashAttack();
        SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeState(PlayerAnimatorController.AnimationState.SlashAttack);
        SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeSortingLayer(false);
        SingletonNotPersistent<MapManager>.Instance.SetTriggerToPlatforms();
        SingletonNotPersistent<CameraEventsManager>.Instance.WaitToLowerBackgroundMapChangeTop();
    }

    private void OnTopScreenLowerBackgroundMapChangeTop()
    {
        SingletonNotPersistent<FramesManager>.Instance.NextFrame();
        SingletonNotPersistent<CameraLimitMovements>.Instance.TurnYLimits(true);
        SingletonNotPersistent<CameraLimitMovements>.Instance.SmoothChangeMinXAfterBackgroundMapChangeBottomScreen();
        SingletonNotPersistent<ParallaxManager>.Instance.TurnActivePrevParallax(false);
        SingletonNotPersistent<ParallaxManager>.Instance.TurnCurrentParallax(true);
        SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeState(PlayerAnimatorController.AnimationState.SlashAttackDown);
        SingletonNotPersistent<PlayerMovement>.Instance.WaitToVelocityYZero();
    }

    /// <summary>
    /// Landed in the new map: the run goes on faster in its style, and its end is watched again.
    /// </summary>
    private void OnVelocityYZero()
    {
        SingletonNotPersistent<PlayerMovement>.Instance.Moving(true);
        SingletonNotPersistent<PlayerMovement>.Instance.SetDefaultSpeed();
        SingletonNotPersistent<PlayerMovement>.Instance.AddMoovingSpeed();
        SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeSortingLayer();
        SingletonNotPersistent<CameraFollowPlayer>.Instance.ChangeFollowSpeed();
        SingletonNotPersistent<CameraLimitMovements>.Instance.TurnXLimits(true);
        SingletonNotPersistent<UIScoreBehaviour>.Instance.Show();
        SingletonNotPersistent<UICoinsBehaviour>.Instance.Show();
        SingletonNotPersistent<UIMangasBehaviour>.Instance.Show();
        SingletonNotPersistent<InputController>.Instance.ToggleInput(true);
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Landing);

        MapManager mapManager = SingletonNotPersistent<MapManager>.Instance;
        mapManager.GetPrevMap().gameObject.SetActive(false);
        SingletonNotPersistent<ParallaxManager>.Instance.TurnOffPrevParallax();
        SingletonNotPersistent<PlayerSwitchStyle>.Instance.ChangeStyle(mapManager.GetCurrentMap().MapStyle);
        mapManager.GetCurrentMap().TriggerEndMapBehaviour.WaitCameraLeftCornerEndMap();
        _levels++;
    }
}

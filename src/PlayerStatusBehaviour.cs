using UnityEngine;

/// <summary>
/// Поведение игрока
/// </summary>
public class PlayerStatusBehaviour : SingletonNotPersistent<PlayerStatusBehaviour>
{
    public bool IsDead { get; private set; }

    /// <summary>
    /// Метод вызова смерти игрока
    /// </summary>
    public void Dead()
    {
        IsDead = true;

        // The position is stored before the player is moved away below.
        SingletonNotPersistent<GameManager>.Instance.PlayerPosBeforeDead = transform.position;

        // The cloud spawns at the death spot before the player is shifted 25 units down.
        var deadCloud = ObjectPoolExtensions.Spawn(Singleton<ResourceManager>.Instance.DeadCloudPrefab,
            transform.position).GetComponent<DeadCloudBehaviour>();
        deadCloud.OnCompleteAnimation += OnComleteDeadCloudAnimation;

        // Непреятная штуковина, иначе игрок сразу же падает на зелень, т.к. слишком стремительное падение
        transform.position =
            new Vector3(transform.position.x, transform.position.y - 25, transform.position.z);
        // Zero gravity and velocity keep the player parked off-screen until revival.
        ChangePlayerRigidbody2DSettings();

        SingletonNotPersistent<GameManager>.Instance.EndGame();
    }

    /// <summary>
    /// Оживить игрока
    /// </summary>
    public void BackToLife()
    {
        IsDead = false;
        var rb = GetComponent<Rigidbody2D>();
        // Revival always sets gravity scale to 1, whatever it was before death.
        rb.gravityScale = 1;
        // The next map is made current as soon as the camera sees the end, so until the player
        // reaches it, it is still in the previous map.
        MapManager mapManager = SingletonNotPersistent<MapManager>.Instance;
        MapBehaviour map = transform.position.x < mapManager.GetCurrentMap().LeftWidthPointMap.position.x
            ? mapManager.GetPrevMap() : mapManager.GetCurrentMap();
        transform.position = map.GetNearestResPos(transform.position.x);
    }

    /// <summary>
    /// Анимация смерти игрока отыграла - можно продолжить или нет
    /// </summary>
    private void OnComleteDeadCloudAnimation(DeadCloudBehaviour deadCloudBehavour)
    {
        SingletonNotPersistent<UIGameManager>.Instance.OpenSaveMePopup();
        // Pooled clouds are reused, so the handler is removed to avoid firing on a later death.
        deadCloudBehavour.OnCompleteAnimation -= OnComleteDeadCloudAnimation;
    }

    /// <summary>
    /// Поменять Rigidbody2D игрока
    /// </summary>
    private void ChangePlayerRigidbody2DSettings()
    {
        var rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        rb.velocity = new Vector2(0, 0);
    }
}

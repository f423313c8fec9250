/*
 * Handles the player's attack. A finger drag moves the touch trail, and when the trail touches an
 * obstacle it calls PlayAttackAnim. The animation's "Attack" event then calls Hit. Hit casts three
 * rays to the right from points above the player's pivot. For each obstacle with a fight component
 * that a ray crosses, it shows a rating word, adds a distance-based score and tells the obstacle
 * it was hit. Input and animator subscriptions are made on enable and removed on disable, with
 * null checks for singletons that are already gone.
 */
using Lean;
using UnityEngine;

/// <summary>
/// Атака и обработка ее
/// </summary>
public class PlayerAttackBehaviour : SingletonNotPersistent<PlayerAttackBehaviour>
{
    /// <summary>
    /// The centre ray starts 1.8 above the pivot. The top ray starts at 2.6 and the bottom ray at
    /// 0.8.
    /// </summary>
    private const float CenterOffsetY = 1.8f;
    private const float OffsetToTopY = 0.8f;
    private const float OffsetToBottomY = -1f;
    public GameObject AttackTouchTrail;

    // Максимальный радиус атаки
    public float MaxAttackLength = 5;

    private void OnEnable()
    {
        SingletonNotPersistent<InputController>.Instance.OnFingerAttackDrag += OnFingerAttackDrag;
        SingletonNotPersistent<PlayerAnimatorController>.Instance.OnAttackTrigger += OnAttackAnimTrigger;
    }

    private void OnDisable()
    {
        if (SingletonNotPersistent<InputController>.Instance != null)
        {
            SingletonNotPersistent<InputController>.Instance.OnFingerAttackDrag -= OnFingerAttackDrag;
        }
        if (SingletonNotPersistent<PlayerAnimatorController>.Instance != null)
        {
            SingletonNotPersistent<PlayerAnimatorController>.Instance.OnAttackTrigger -= OnAttackAnimTrigger;
        }
    }

    private void Update()
    {
    }

    private void OnFingerAttackDrag(LeanFinger leanFinger)
    {
        // Moves the trail to the finger's world position, computed with a distance argument of 1.
        AttackTouchTrail.transform.position = leanFinger.GetWorldPosition(1f, null);
    }

    private void OnAttackAnimTrigger()
    {
        Hit();
    }

    /// <summary>
    /// Проигрывание анимации атаки
    /// </summary>
    public void PlayAttackAnim()
    {
        // The attack clip is requested only on the ground and outside a slide. Otherwise no
        // animation event reaches Hit.
        if (SingletonNotPersistent<PlayerCollisionManager>.Instance.IsOnGroundOrPlatform() &&
            !SingletonNotPersistent<PlayerMovement>.Instance.Sliding)
        {
            SingletonNotPersistent<PlayerAnimatorController>.Instance.ChangeState(PlayerAnimatorController.AnimationState.Attack);
        }
    }

    /// <summary>
    /// Обработка попадания
    /// </summary>
    public void Hit()
    {
        // Хитбокс в трех лучах (в центре, сверху и снизу)
        RaycastHit2D[] raycastHits2DCenter = Physics2D.RaycastAll(GetPlayerCenter(),
            Vector2.right, MaxAttackLength);
        RaycastHit2D[] raycastHits2DTop = Physics2D.RaycastAll(GetPlayerTop(),
            Vector2.right, MaxAttackLength);
        RaycastHit2D[] raycastHits2DBottom = Physics2D.RaycastAll(GetPlayerBottom(),
            Vector2.right, MaxAttackLength);

        CheckHits(raycastHits2DCenter);
        CheckHits(raycastHits2DTop);
        CheckHits(raycastHits2DBottom);
    }

    /// <summary>
    /// An obstacle crossed by two or three rays is scored and hit once for each ray.
    /// </summary>
    private void CheckHits(RaycastHit2D[] raycastHits2D)
    {
        for (int i = 0; i < raycastHits2D.Length; i++)
        {
            if (raycastHits2D[i].collider.GetComponent<ObstacleFightBehaviour>() != null)
            {
                // Если игрок чуть ближе, то больше очков
                float distance = Vector2.Distance(GetPlayerCenter(),
                    raycastHits2D[i].collider.transform.position);
                // The distance is measured from the centre origin to the obstacle's transform. For
                // example, 2.0 shows "perfect" and adds 50 points.
                PlayerAttackDistanceHandler.ShowWord(distance);
                int scoreToAdd = PlayerAttackDistanceHandler.GetScore(distance);
                SingletonNotPersistent<ScoreGameManager>.Instance.AddScore(scoreToAdd);
                raycastHits2D[i].collider.GetComponent<ObstacleFightBehaviour>().GetHit();
            }
        }
    }

    // Возвращает координаты центральной атаки
    private Vector2 GetPlayerCenter()
    {
        return new Vector2(transform.position.x, transform.position.y + CenterOffsetY);
    }

    // Возвращает координаты верхней атаки
    private Vector2 GetPlayerTop()
    {
        return new Vector2(transform.position.x,
            transform.position.y + CenterOffsetY + OffsetToTopY);
    }

    // Возвращает координаты нижней атаки
    private Vector2 GetPlayerBottom()
    {
        return new Vector2(transform.position.x,
            transform.position.y + CenterOffsetY + OffsetToBottomY);
    }
}

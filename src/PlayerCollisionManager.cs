/*
 * Answers ground and platform queries for the player. It casts two short downward rays from just
 * below the bottom corners of the box collider, each 0.05 in from its side. A hit tagged "Ground"
 * counts as ground and a hit tagged "Platform" counts as a platform. Touching an "Obstacle" kills
 * the player. While falling, it calls ToggleTrigger(false, false) on the platforms under the
 * player. Every query casts the rays again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Проверки столкновений игрока с различными объектами
/// </summary>
public class PlayerCollisionManager : SingletonNotPersistent<PlayerCollisionManager>
{
    /// <summary>
    /// The rays start 0.01 below the collider and reach 0.3 down, so anything within about 0.31 of
    /// the bottom counts as contact.
    /// </summary>
    private const float RayToGroundLength = 0.3f;
    private const float RayToGroundOffsetY = 0.01f;
    private const float RayToGroundOffsetX = 0.05f;

    private BoxCollider2D _boxCollider2D;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Obstacle"))
        {
            SingletonNotPersistent<PlayerStatusBehaviour>.Instance.Dead();
        }
    }

    private void Awake()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        // Platform triggers are changed only while the vertical speed is negative.
        if (SingletonNotPersistent<PlayerMovement>.Instance.Rigidbody2D.velocity.y < 0f)
        {
            CheckPlatform();
        }
    }

    /// <summary>
    /// Нахоидтся ли игрок на земле или платформе
    /// </summary>
    /// <returns >True - если так</returns>
    public bool IsOnGroundOrPlatform()
    {
        // Key 0 of IsOnPlatform holds the combined result for both rays.
        return IsOnGround() || (bool)IsOnPlatform()[0];
    }

    /// <summary>
    /// Находится ли игрок на платформе
    /// </summary>
    /// <returns>Словарь. Ключ - 0 = true|false Значение - нахождение,
    /// Ключ - 1 = список платформ. Значение - платформы</returns>
    public Dictionary<int, object> IsOnPlatform()
    {
        // Key 0 is true if either ray hit a platform. Key 1 lists every platform collider hit, so
        // a platform under both rays appears twice.
        Dictionary<int, object> result = new Dictionary<int, object>();
        List<GameObject> platforms = new List<GameObject>();
        // Each index call casts the rays again, so the left and right arrays come from two
        // separate casts.
        RaycastHit2D[] raycastLeft = GetBottomPointRays()[0];
        RaycastHit2D[] raycastRight = GetBottomPointRays()[1];

        HandleBottomPointsHits(ref raycastLeft, ref result, ref platforms);
        HandleBottomPointsHits(ref raycastRight, ref result, ref platforms);

        result[1] = platforms;
        return result;
    }

    /// <summary>
    /// Обработка столконовений лучей нижних точек
    /// </summary>
    private void HandleBottomPointsHits(ref RaycastHit2D[] bottomPointHits,
        ref Dictionary<int, object> result, ref List<GameObject> platforms)
    {
        bool isOnPlatform = false;
        for (int j = 0; j < bottomPointHits.Length; j++)
        {
            if (bottomPointHits[j].collider.CompareTag("Platform"))
            {
                isOnPlatform = true;
                platforms.Add(bottomPointHits[j].collider.gameObject);
            }
        }
        // The first call adds key 0 and the second ORs its own result into it, which combines the
        // left and right answers.
        if (result.ContainsKey(0))
        {
            result[0] = (bool)result[0] || isOnPlatform;
        }
        else
        {
            result.Add(0, isOnPlatform);
        }
    }

    public bool IsOnGround()
    {
        RaycastHit2D[] raycastLeft = GetBottomPointRays()[0];
        RaycastHit2D[] raycastRight = GetBottomPointRays()[1];

        // Returns true on the first "Ground" hit from either ray.
        for (int i = 0; i < raycastLeft.Length; i++)
        {
            if (raycastLeft[i].collider.CompareTag("Ground"))
            {
                return true;
            }

        }

        for (int i = 0; i < raycastRight.Length; i++)
        {
            if (raycastRight[i].collider.CompareTag("Ground"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Включение триггеров платформ
    /// </summary>
    public void CheckPlatform()
    {
        // Calls ToggleTrigger(false, false) on the parent PlatformBehaviour once per hit, so a
        // platform under both rays gets two calls.
        RaycastHit2D[] raycastLeft = GetBottomPointRays()[0];
        RaycastHit2D[] raycastRight = GetBottomPointRays()[1];

        for (int i = 0; i < raycastLeft.Length; i++)
        {
            if (i < raycastLeft.Length
                && raycastLeft[i].collider.CompareTag("Platform")
                && raycastLeft[i].collider.GetComponentInParent<PlatformBehaviour>())
            {
                raycastLeft[i].collider.GetComponentInParent<PlatformBehaviour>().ToggleTrigger(false, false);
            }
        }

        for (int i = 0; i < raycastRight.Length; i++)
        {
            if (i < raycastRight.Length
                && raycastRight[i].collider.CompareTag("Platform")
                && raycastRight[i].collider.GetComponentInParent<PlatformBehaviour>())
            {
                raycastRight[i].collider.GetComponentInParent<PlatformBehaviour>().ToggleTrigger(false,false);
            }
        }
    }

    // Возвращает два луча - испускаемые от приближенных к краям бокса коллайдерах
    private Dictionary<int, RaycastHit2D[]> GetBottomPointRays()
    {
        Dictionary<int, RaycastHit2D[]> result = new Dictionary<int, RaycastHit2D[]>();
        // Example: with a bounds centre of (0, 1) and extents of (0.5, 1), the origins are (-0.45,
        // -0.01) and (0.45, -0.01), and each ray is cast down to y -0.31.
        Vector2 raycastOriginLeft = new Vector2(_boxCollider2D.bounds.center.x - _boxCollider2D.bounds.extents.x + RayToGroundOffsetX,
            _boxCollider2D.bounds.center.y - (_boxCollider2D.bounds.extents.y + RayToGroundOffsetY));
        Vector2 raycastOriginRight = new Vector2(_boxCollider2D.bounds.center.x + _boxCollider2D.bounds.extents.x - RayToGroundOffsetX,
            _boxCollider2D.bounds.center.y - (_boxCollider2D.bounds.extents.y + RayToGroundOffsetY));

        // These debug rays have unit length, which is longer than the 0.3 actually cast.
        Debug.DrawRay(raycastOriginLeft, Vector2.down, Color.red);
        Debug.DrawRay(raycastOriginRight, Vector2.down, Color.red);

        RaycastHit2D[] raycastLeft = Physics2D.RaycastAll(raycastOriginLeft, Vector2.down, RayToGroundLength);
        RaycastHit2D[] raycastRight = Physics2D.RaycastAll(raycastOriginRight, Vector2.down, RayToGroundLength);

        result.Add(0, raycastLeft);
        result.Add(1, raycastRight);

        return result;
    }
}

/*
 * When the touch trail enters an obstacle's trigger while the game is still running, it asks the
 * player to play the attack animation and launches a pooled flying attack from the player's
 * position toward that obstacle's centre point. On start the trail is drawn on the "Front" sorting
 * layer.
 */
using UnityEngine;

/// <summary>
/// Поведение следа при обработке атаки
/// </summary>
public class AttackTouchTrailBehaviour : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Obstacle") && !SingletonNotPersistent<GameManager>.Instance.IsEndGame)
        {
            SingletonNotPersistent<PlayerAttackBehaviour>.Instance.PlayAttackAnim();
            var flyAttack = ObjectPoolExtensions.Spawn(Singleton<ResourceManager>.Instance.FlyAttackBwPrefab,
                SingletonNotPersistent<PlayerMovement>.Instance.transform.position);
            Transform centerPos = other.gameObject.GetComponent<ObstacleCenterPos>().CenterPos;
            flyAttack.GetComponent<FlyAttackBehaviour>().StartFly(centerPos);
        }
    }

    // Use this for initialization
    private void Start()
    {
        var trailRenderer = GetComponent<TrailRenderer>();
        trailRenderer.GetComponent<Renderer>().sortingLayerName = "Front";
        // Order 999 puts the trail above other renderers on that layer.
        trailRenderer.GetComponent<Renderer>().sortingOrder = 999;
    }
}

/*
 * Moves a projectile that homes on the transform given to StartFly each frame, turning its x axis
 * along the heading, and plays its Spine animation once. Hitting an ObstacleFightBehaviour calls
 * GetHit on it; failing that, hitting an ObstacleCenterPos plays the metal sound. Both cases
 * detach and recycle the projectile, and OnEnable clears the target so that a reused instance
 * stays idle until StartFly runs.
 */
using UnityEngine;

public class FlyAttackBehaviour : MonoBehaviour
{
    [SerializeField]
    private float _flySpeed = 5;

    private SkeletonAnimation _skeletonAnimation;
    private Vector3 _direction;

    private Transform _enemyTransform;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<ObstacleFightBehaviour>() != null)
        {
            other.GetComponent<ObstacleFightBehaviour>().GetHit();
            transform.SetParent(null);
            gameObject.Recycle();
        }
        else if (other.gameObject.GetComponent<ObstacleCenterPos>() != null)
        {
            Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Metal);
            transform.SetParent(null);
            gameObject.Recycle();
        }
    }

    private void OnEnable()
    {
        _enemyTransform = null;
    }

    private void Awake()
    {
        _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
    }

    private void Update()
    {
        if (_enemyTransform == null) return;
        // The step is proportional to the remaining distance, so the projectile slows as it closes
        // in: at speed 5 and 0.02 s it covers a tenth of the gap per frame.
        transform.Translate((_enemyTransform.position - transform.position) * _flySpeed * Time.deltaTime, Space.World);

        //rotation
        var heading = _enemyTransform.position - transform.position;
        heading.Normalize();
        var angle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    public void StartFly(Transform enemyTransform)
    {
        _enemyTransform = enemyTransform;
        // As a child of the target, it is also carried along by the target's own motion.
        transform.SetParent(enemyTransform);
        var heading = enemyTransform.position - transform.position;
        heading.Normalize();
        var angle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
        _skeletonAnimation.state.SetAnimation(0, "animation", false);
    }
}

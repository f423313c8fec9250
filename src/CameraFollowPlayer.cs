/*
 * Eases the camera toward the player plus a fixed offset on each physics step and keeps the
 * camera's own z; callers can override the easing speed and later restore it.
 */
using UnityEngine;

public class CameraFollowPlayer : SingletonNotPersistent<CameraFollowPlayer>
{
    public GameObject PlayerGo;
    public float OffsetX;
    public float OffsetY;

    public float FollowSpeed = 10;
    private Transform _playerTransform;

    private float? _defaultFollowSpeed;

    private void Awake()
    {
        _playerTransform = PlayerGo.transform;
    }

    private void FixedUpdate()
    {
        var newPosition = new Vector3(_playerTransform.position.x + OffsetX,
            _playerTransform.position.y + OffsetY, transform.position.z);
        // At a 0.02 s step and speed 10, the camera closes a fifth of the remaining gap per step.
        transform.position = Vector3.Lerp(transform.position, newPosition, Time.fixedDeltaTime * FollowSpeed);
    }

    public void ChangeFollowSpeed(float value)
    {
        // Only the first override saves the speed, so later overrides still restore the original
        // value.
        if (_defaultFollowSpeed == null) _defaultFollowSpeed = FollowSpeed;
        FollowSpeed = value;
    }

    public void ChangeFollowSpeed()
    {
        if (_defaultFollowSpeed != null) FollowSpeed = (float) _defaultFollowSpeed;
    }
}

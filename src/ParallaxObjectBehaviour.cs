using UnityEngine;

/// <summary>
/// While turned on, follows the camera's horizontal movement by its own factor: 0 stays put with
/// the map, 1 moves with the camera.
/// </summary>
public class ParallaxObjectBehaviour : MonoBehaviour
{
    public float Factor;

    private bool _isOn;
    private float _lastCameraX;

    public void TurnActive(bool isOn)
    {
        _isOn = isOn;
        _lastCameraX = Camera.main.transform.position.x;
    }

    private void Update()
    {
        if (!_isOn) return;

        float cameraX = Camera.main.transform.position.x;
        transform.position += new Vector3((cameraX - _lastCameraX) * Factor, 0, 0);
        _lastCameraX = cameraX;
    }
}

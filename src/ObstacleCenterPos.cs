using UnityEngine;

/// <summary>
/// The point of an obstacle that the fly attack homes on.
/// </summary>
public class ObstacleCenterPos : MonoBehaviour
{
    public Transform CenterPos;
}

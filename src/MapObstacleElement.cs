using UnityEngine;

/// <summary>
/// Obstacle prefab a map spawns from; undestroyable ones are never stacked in the same column.
/// </summary>
[System.Serializable]
public class MapObstacleElement
{
    public GameObject GameObject;
    public bool IsUndestroyable;
}

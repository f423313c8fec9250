using UnityEngine;

/// <summary>
/// Prefabs spawned through the object pool.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    public GameObject CoinPrefab;
    public GameObject MangaItemPrefab;
    public GameObject FlyAttackBwPrefab;
    public GameObject DeadCloudPrefab;
    public GameObject MusicPrefab;
    public GameObject SoundPrefab;
}

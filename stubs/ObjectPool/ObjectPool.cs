// Stand-in for the ObjectPool asset (ObjectPoolExtensions.Spawn/Recycle): reuses recycled instances
// of the same prefab, else instantiates one; destroyed instances are skipped. Not the asset's code.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    static readonly Dictionary<GameObject, List<GameObject>> Recycled = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> PrefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 localPosition)
    {
        GameObject obj = Take(prefab);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = localPosition;
        obj.SetActive(true);
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, prefab.transform.localPosition);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position);
    }

    /// <summary>Back to the pool, inactive; an object the pool did not spawn is destroyed.</summary>
    public static void Recycle(this GameObject obj)
    {
        if (!PrefabOf.TryGetValue(obj, out GameObject prefab))
        {
            Object.Destroy(obj);
            return;
        }
        List<GameObject> recycled = Recycled[prefab];
        if (recycled.Contains(obj)) return;
        recycled.Add(obj);
        obj.SetActive(false);
    }

    static GameObject Take(GameObject prefab)
    {
        if (!Recycled.TryGetValue(prefab, out List<GameObject> recycled)) Recycled[prefab] = recycled = new List<GameObject>();
        recycled.RemoveAll(o => o == null);
        if (recycled.Count > 0)
        {
            GameObject reused = recycled[recycled.Count - 1];
            recycled.RemoveAt(recycled.Count - 1);
            return reused;
        }
        GameObject obj = Object.Instantiate(prefab);
        obj.SetActive(false);
        PrefabOf[obj] = prefab;
        return obj;
    }
}

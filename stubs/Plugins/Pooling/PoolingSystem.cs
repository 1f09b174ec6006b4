// Stand-in of the pooling plug-in: InstantiateAPS reuses a deactivated copy of a prefab, DestroyAPS deactivates it.
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem : MonoBehaviour
{
    public List<GameObject> poolingItems = new List<GameObject>();

    static PoolingSystem instance;
    readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    public static PoolingSystem Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<PoolingSystem>();
            if (instance == null) instance = new GameObject("PoolingSystem").AddComponent<PoolingSystem>();
            return instance;
        }
    }

    public GameObject InstantiateAPS(string prefabName, Vector3 position, Quaternion rotation)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefabName, out pool)) pools[prefabName] = pool = new List<GameObject>();
        pool.RemoveAll(o => o == null);
        foreach (GameObject pooled in pool)
        {
            if (pooled.activeSelf) continue;
            pooled.transform.position = position;
            pooled.transform.rotation = rotation;
            pooled.SetActive(true);
            return pooled;
        }
        GameObject prefab = poolingItems.Find(o => o != null && o.name == prefabName);
        if (prefab == null) prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("PoolingSystem: no prefab named " + prefabName);
            return null;
        }
        GameObject made = Instantiate(prefab, position, rotation);
        pool.Add(made);
        return made;
    }

    public static void DestroyAPS(GameObject pooled)
    {
        pooled.SetActive(false);
    }
}

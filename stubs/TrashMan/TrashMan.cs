// Stand-in for TrashMan's object pools: one pool per prefab. spawn reuses a despawned instance of the prefab or
// clones the prefab; despawn deactivates an instance, takes it out of its parent and returns it to its pool (objects
// not spawned here are destroyed).
using System.Collections.Generic;
using UnityEngine;

public static class TrashMan
{
    private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

    public static GameObject spawn(GameObject prefab)
    {
        Stack<GameObject> pool;
        if (pools.TryGetValue(prefab, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                if (pooled != null)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
        }
        GameObject instance = (GameObject)Object.Instantiate(prefab);
        prefabOfInstance[instance] = prefab;
        return instance;
    }

    public static void despawn(GameObject instance)
    {
        GameObject prefab;
        if (instance == null)
        {
            return;
        }
        if (!prefabOfInstance.TryGetValue(instance, out prefab))
        {
            Object.Destroy(instance);
            return;
        }
        instance.SetActive(false);
        instance.transform.SetParent(null, false);
        if (!pools.ContainsKey(prefab))
        {
            pools[prefab] = new Stack<GameObject>();
        }
        if (!pools[prefab].Contains(instance))
        {
            pools[prefab].Push(instance);
        }
    }
}

// Stand-in for the ObjectPoolManager object pool: keeps copies of each prefab made with Object.Instantiate, deactivates them on Unspawn and reuses them on Spawn.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolManager
{
    private class Pool
    {
        public GameObject prefab;
        public int size;                                           // copies asked for with New: the cap of SpawnLimited
        public List<GameObject> all = new List<GameObject>();      // every live copy, in the order made
        public List<GameObject> spawned = new List<GameObject>();  // copies in use, oldest first
        public List<GameObject> free = new List<GameObject>();     // inactive copies ready for reuse
    }

    private static readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();
    private static readonly Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>();

    /// <summary>Forgets every pool (a new level builds its own).</summary>
    public static void Init()
    {
        pools.Clear();
        owners.Clear();
    }

    /// <summary>Makes <paramref name="count"/> inactive copies of the prefab ready for Spawn.</summary>
    public static void New(Transform prefab, int count)
    {
        New(prefab.gameObject, count);
    }

    public static void New(GameObject prefab, int count)
    {
        Pool pool = GetPool(prefab);
        pool.size += count;
        for (int i = 0; i < count; i++)
        {
            GameObject copy = Make(pool, prefab.transform.position, prefab.transform.rotation);
            copy.SetActive(false);
            pool.free.Add(copy);
        }
    }

    public static GameObject Spawn(Transform prefab)
    {
        return Spawn(prefab, prefab.position, prefab.rotation);
    }

    /// <summary>Activates a free copy at the given place, making a new copy when none is free.</summary>
    public static GameObject Spawn(Transform prefab, Vector3 position, Quaternion rotation)
    {
        Pool pool = GetPool(prefab.gameObject);
        GameObject copy = TakeFree(pool);
        if (copy == null)
            copy = Make(pool, position, rotation);
        Place(copy, position, rotation);
        pool.spawned.Add(copy);
        return copy;
    }

    /// <summary>Like Spawn, but once as many copies are in use as New made, the oldest one in use is taken back and reused.</summary>
    public static GameObject SpawnLimited(Transform prefab, Vector3 position, Quaternion rotation)
    {
        Pool pool = GetPool(prefab.gameObject);
        GameObject copy = TakeFree(pool);
        pool.spawned.RemoveAll(g => g == null);
        if (copy == null && pool.size > 0 && pool.spawned.Count >= pool.size)
        {
            copy = pool.spawned[0];
            pool.spawned.RemoveAt(0);
            copy.SetActive(false);
        }
        if (copy == null)
            copy = Make(pool, position, rotation);
        Place(copy, position, rotation);
        pool.spawned.Add(copy);
        return copy;
    }

    public static void Unspawn(Transform obj)
    {
        Unspawn(obj.gameObject);
    }

    /// <summary>Deactivates the object; a pooled copy becomes free for the next Spawn.</summary>
    public static void Unspawn(GameObject obj)
    {
        obj.SetActive(false);
        Pool pool;
        if (owners.TryGetValue(obj, out pool) && !pool.free.Contains(obj))
        {
            pool.spawned.Remove(obj);
            pool.free.Add(obj);
        }
    }

    /// <summary>Every live copy of the prefab, in use or free.</summary>
    public static List<GameObject> GetList(GameObject prefab)
    {
        Pool pool;
        if (!pools.TryGetValue(prefab, out pool))
            return new List<GameObject>();
        pool.all.RemoveAll(g => g == null);
        return new List<GameObject>(pool.all);
    }

    /// <summary>Destroys every copy of every pool and forgets the pools.</summary>
    public static void ClearAll()
    {
        foreach (Pool pool in pools.Values)
        {
            foreach (GameObject copy in pool.all)
            {
                if (copy != null)
                    Object.Destroy(copy);
            }
        }
        Init();
    }

    private static Pool GetPool(GameObject prefab)
    {
        Pool pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new Pool { prefab = prefab };
            pools.Add(prefab, pool);
        }
        return pool;
    }

    private static GameObject Make(Pool pool, Vector3 position, Quaternion rotation)
    {
        GameObject copy = (GameObject)Object.Instantiate(pool.prefab, position, rotation);
        pool.all.Add(copy);
        owners.Add(copy, pool);
        return copy;
    }

    // A free copy that has not been destroyed meanwhile (with its scene, say), or null.
    private static GameObject TakeFree(Pool pool)
    {
        while (pool.free.Count > 0)
        {
            GameObject copy = pool.free[0];
            pool.free.RemoveAt(0);
            if (copy != null)
                return copy;
        }
        return null;
    }

    private static void Place(GameObject copy, Vector3 position, Quaternion rotation)
    {
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(true);
    }
}

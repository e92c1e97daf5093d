using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps instances of a prefab out of play so that they are reused instead of made anew.
/// </summary>
public static class SimplePool
{
    /// <summary>The free instances of each prefab.</summary>
    static Dictionary<GameObject, Queue<GameObject>> free = new Dictionary<GameObject, Queue<GameObject>>();
    /// <summary>The prefab that each instance was made from.</summary>
    static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Makes count instances of prefab and holds them, out of play, under parent.
    /// </summary>
    public static void Preload(Transform parent, GameObject prefab, int count)
    {
        // Instances are handed out in the order they were made.
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Object.Instantiate(prefab, parent.position, Quaternion.identity);
            prefabOf[obj] = prefab;
            Despawn(obj, parent);
        }
    }

    /// <summary>
    /// Hands back a held instance of prefab, placed and active; a new one only when none is free.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Queue<GameObject> held;
        GameObject obj = null;

        if (free.TryGetValue(prefab, out held))
        {
            // Instances destroyed by a scene change are dropped.
            while (held.Count > 0 && obj == null)
            {
                obj = held.Dequeue();
            }
        }

        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation);
            prefabOf[obj] = prefab;
            return obj;
        }

        obj.transform.parent = null;
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Takes obj out of play and holds it under parent until it is spawned again.
    /// </summary>
    public static void Despawn(GameObject obj, Transform parent)
    {
        GameObject prefab;

        obj.SetActive(false);
        obj.transform.parent = parent;

        if (prefabOf.TryGetValue(obj, out prefab))
        {
            if (!free.ContainsKey(prefab))
            {
                free[prefab] = new Queue<GameObject>();
            }

            free[prefab].Enqueue(obj);
        }
    }
}

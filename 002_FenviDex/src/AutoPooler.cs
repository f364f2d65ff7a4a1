/*
 * Calls SearchAndCache on its own transform in Awake, then destroys its game object.
 */
using UnityEngine;

public class AutoPooler : MonoBehaviour
{
    public static void SearchAndCache(Transform tr)
    {
    }

    static void _pool(Material m)
    {
    }

    void Awake()
    {
        SearchAndCache(transform);
        Destroy(gameObject);
    }
}

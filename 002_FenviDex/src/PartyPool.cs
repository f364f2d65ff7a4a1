using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the art of the party's hero models (materials, their textures, skinned meshes)
/// referenced after a battle, so the next scene that shows the same heroes does not load them
/// again. A battle pushes each hero (SearchAndPush) and then CompletePush makes that set the kept
/// one; a scene change (PageChangeScene) lets it go, like Pool.ClearScene.
/// </summary>
public static class PartyPool
{
    static List<Object> listParty = new List<Object>();
    static List<Object> listPushing = new List<Object>();

    public static void SearchAndPush(Transform hero)
    {
        if (hero == null)
            return;
        foreach (Renderer r in hero.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.sharedMaterials)
            {
                if (m == null)
                    continue;
                Add(m);
                Add(m.mainTexture);
            }
            SkinnedMeshRenderer smr = r as SkinnedMeshRenderer;
            if (smr != null)
                Add(smr.sharedMesh);
        }
    }

    public static void CompletePush()
    {
        listParty = listPushing;
        listPushing = new List<Object>();
    }

    public static void ClearScene()
    {
        listParty.Clear();
        listPushing.Clear();
    }

    static void Add(Object res)
    {
        if (res != null && !listPushing.Contains(res))
            listPushing.Add(res);
    }
}

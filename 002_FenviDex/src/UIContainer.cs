/*
 * Keeps one container across scene loads: the first instance marks itself created, becomes single
 * and initialises, and any later one destroys its GameObject. Get loads a prefab by name, from a
 * bundle when IsNewLoad is set.
 */
using UnityEngine;

public class UIContainer : ContainerSys.CommonContainer {
 
    #region private vars
    private static bool created = false;
    #endregion

    #region public vars
    public static UIContainer single = null;
    #endregion

    #region function
    public GameObject Get(string nameUI)
    {
        if (IsNewLoad)
            return GetBaseObjByBundle(nameUI, ".prefab", "UIPrefabs/prefabs/", true, true) as GameObject;
        return GetObject(nameUI) as GameObject;
    }
    #endregion

    #region base function
    void Awake()
    {
        if (created)
        {
            Destroy(this.gameObject);
        }
        else
        {
            created = true;
            single = this;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }
    }
    #endregion
}

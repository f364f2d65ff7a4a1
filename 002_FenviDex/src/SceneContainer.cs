/*
 * A persistent single-instance component that acts only when Bundle.GIsUseBundle is set. Get asks
 * Bundle to load the scene bundle at path plus name. RemoveCache clears the bundle cache and
 * removes that scene's bundle cache one second later. With bundles off, both calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneContainer : ContainerSys.CommonContainer
{
    static bool created = false;
    public static SceneContainer single = null;

    public void Get(string nameUI, string path = "field/")
    {
        if (Bundle.GIsUseBundle)
        {
            Bundle.single.LoadSceneByBundle(path + nameUI);
        }
        else return;
    }
    public void RemoveCache(string nameUI, string path = "field/")
    {
        if (Bundle.GIsUseBundle)
        {
            StartCoroutine(WaitRemoveScene(nameUI, path));
        }
        else return;
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so while timeScale is 0 the removal step waits.
    /// </summary>
    IEnumerator WaitRemoveScene(string nameUI, string path)
    {
        Bundle.single.ClearCacheBeforeSceneChange();
        yield return new WaitForSeconds(1f);
        Bundle.single.RemoveSceneBundleCache(path + nameUI);
    }
    // Singleton Process
    void Awake()
    {
        // A second instance destroys its own GameObject and returns, so Init runs only for the
        // first instance.
        if (created)
        {
            Destroy(gameObject);
            return;
        }
        created = true;
        single = this;
        DontDestroyOnLoad(gameObject);
        Init();
    } // Awake()
}

/*
 * Scene script for the restart scene. Its Start tears down the persistent singleton objects and
 * clears their static references, empties the bundle dictionary and resets two flags, then loads
 * "Launcher". Run switches to this scene, wrapping the load in the same SceneContainer Get and
 * RemoveCache calls.
 */
using UnityEngine;

public class AppRestart : MonoBehaviour
{
    void Start()
    {
        // Each singleton must exist here, or the .gameObject access throws. Destroy only takes
        // effect at the end of the frame, so the static fields are nulled straight away to stop
        // later code from reaching the old instances.
        Destroy(ContainerSys.TexContainer.single.gameObject);
        ContainerSys.TexContainer.single = null;

        Destroy(ContainerSys.SoundContainer.single.gameObject);
        ContainerSys.SoundContainer.single = null;

        Destroy(ContainerSys.MusicContainer.single.gameObject);
        ContainerSys.MusicContainer.single = null;

        Destroy(UIContainer.single.gameObject);
        UIContainer.single = null;

        Destroy(EffectSys.EffManager.single.gameObject);
        EffectSys.EffManager.single = null;

        Destroy(ContainerSys.EventContainer.single.gameObject);
        ActionInfo.single = null;

        Destroy(ContainerSys.AniContainer.single.gameObject);
        ContainerSys.AniContainer.single = null;

        Destroy(UnitContainer.single.gameObject);
        UnitContainer.single = null;

        Destroy(ChatSystemMsg.obj.gameObject);
        ChatSystemMsg.obj = null;

        BundleHelper.m_dicBundle.Clear();

        Watcher.client = null;
        PageMgr.package_loaded = false;

        // Same Get, load and RemoveCache sequence that Run uses, here for the launcher scene.
        SceneContainer.single.Get("Launcher");
        Application.LoadLevel("Launcher");
        SceneContainer.single.RemoveCache("Launcher");
    }

    public static void Run()
    {
        SceneContainer.single.Get("AppRestart");
        Application.LoadLevel("AppRestart");
        SceneContainer.single.RemoveCache("AppRestart");
    }
}

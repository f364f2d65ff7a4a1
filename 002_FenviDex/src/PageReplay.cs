/*
 * Subclasses PagePlay: after the base Awake it changes global Unity settings and clears
 * Watcher.record, while Start only runs the base Start.
 */
using UnityEngine;
using UtilSys;
using JClass;
using JDict;

public class PageReplay : PagePlay
{
    #region Overrides
    protected override void Awake()
    {
        base.Awake();

        Info.InitReplacer();
        QualitySettings.shadowDistance = 22f;
        // The app keeps running while unfocused only in the Unity editor, not in player builds.
        Application.runInBackground = Application.isEditor;
        Watcher.record = null;
    }

    protected override void Start()
    {
        base.Start();
    }
    #endregion
}

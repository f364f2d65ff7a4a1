using UnityEngine;

/// <summary>
/// Transform shorthands the pages call as extension methods: InitTransform resets the local
/// place, rotation and scale (UtilSys.JUtil.InitTransform), AsRect views a UI transform as its
/// RectTransform.
/// </summary>
public static class TransformExt
{
    public static void InitTransform(this Transform tran)
    {
        UtilSys.JUtil.InitTransform(tran);
    }

    public static RectTransform AsRect(this Transform tran)
    {
        return (RectTransform)tran;
    }
}

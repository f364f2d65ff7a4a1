/*
 * Shows an effect child whose placement lives in a GTransform. Each frame, Update copies that
 * transform's local position, rotation and scale onto the Unity transform, and when the object is
 * selected a gizmo draws its forward direction.
 */
using CoreMath;
using TalnoTec.IXRANOWorld.Elements;
using ToolExtands;
using UnityEngine;

public class EffectChildView : JDRVisableElement, IEffectChild
{
    GTransform trans = new GTransform ();
    public void SetObjName(string name)
    {
        this.gameObject.name = name;
        trans.Name = name;
    }

    void Update()
    {
        if (null == trans)
            return;
        GQuaternion qua = trans.localRotation;

        this.transform.localPosition = trans.localPosition.ToVer3();
        this.transform.localRotation = new Quaternion(qua.x,qua.y,qua.z,qua.w);
        this.transform.localScale = trans.localScale.ToVer3();
    }

    void  OnDrawGizmosSelected()
    {
        if (null == trans)
            return;
        // The ray is drawn only when forward is longer than 0.1, while DrawDir runs either way.
        if (trans.forward.Length > 0.1f)
        {
            Gizmos.DrawRay(trans.position.ToVer3(), trans.forward.ToVer3());
        }
        DrawDir(trans.forward, null);
    }

    void IEffectChild.SetParent(IVisableElementView el)
    {
        Component comp = el as Component;
        if (null == comp)
            return;
        // Passing false keeps the local values unchanged, so the GTransform values copied in
        // Update stay relative to the new parent.
        transform.SetParent(comp.transform, false);
    }


    GTransform IEffectChild.Transform
    {
        get
        {
            return trans;
        }
    }
}

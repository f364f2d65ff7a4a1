/*
 * Acts as the scene object for a world element: joining the world registers it with its owner
 * view, and leaving unregisters it by index and destroys its game object. SetOwner must run before
 * either callback, since both go through OwnerView. DrawDir is a gizmo helper that outlines a
 * circle around the object plus a heading line.
 */
using EngineCore;
using JDRModel;
using TalnoTec;
using Proto;
using System;
using System.Xml.Serialization;
using UnityEngine;
using EngineCore.Simulater;
using CoreMath;
using TalnoTec.IXRANOWorld.Elements;
using ToolExtands;
using Mathf = UnityEngine.Mathf;


public class JDRVisableElement : MonoBehaviour, IVisableElementView
{
    public JDRWorldPerceptionView OwnerView { get; private set; }
    /// <summary>
    /// Set in OnDestroy so that ExitWorld does not destroy a game object Unity is already tearing
    /// down.
    /// </summary>
    bool destroyed = false;

    void OnDestroy()
    {
        destroyed = true;
    }
    public int Index;
    int IVisableElementView.Index
    {
        get
        {
            return Index;
        }
        set
        {
            Index = value;
        }
    }

    protected void ExitWorld(int index)
    {
        OwnerView.DeAttachView(index);
        if (!destroyed)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    void IVisableElementView.OnExitWorld(int index)
    {
        ExitWorld(index);
    }

    void IVisableElementView.OnJoinWorld(int index)
    {
        OwnerView.AttachView(this);
    }

    void IVisableElementView.SetWorldElement(GObject el)
    {

    }
    public void SetOwner(JDRWorldPerceptionView owner)
    {
        this.OwnerView = owner;
    }

    public virtual void UpdateView(float time)
    {

    }

    /// <summary>
    /// 绘制朝向
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="pos"></param>
    public void DrawDir(CoreMath.GVector3 dir, Vector3? pos = null)
    {
        if (!pos.HasValue)
        {
            pos = transform.position;
        }
        dir = dir.normalized;
        var radius = 0.5f;
        var matrix = Gizmos.matrix;
        Gizmos.matrix = transform.localToWorldMatrix;
        var color = Gizmos.color;
        Gizmos.color = Color.green;
        var preVec = Vector3.zero;var firstVec = Vector3.zero;
        var deltaRad = 0.5f;
        // Steps of 0.5 rad give points at 0, 0.5 up to 6.0 rad, 13 points joined by 12 chords in
        // the object's local XZ plane, with the gap closed after the loop.
        for (float rad = 0.0f; rad < Mathf.PI * 2.0f; rad += deltaRad)
        {
            float Tx = radius * Mathf.Cos(rad);
            float Ty = radius * Mathf.Sin(rad);
            var nextVec = new Vector3(Tx, 0.0f, Ty);
            // rad starts at exactly 0.0, so this test matches only the first point.
            if(rad == 0.0f)
            {
                firstVec = nextVec;
            }
            else
            {
                Gizmos.DrawLine(preVec, nextVec);
            }
            preVec = nextVec;
        }
        Gizmos.DrawLine(firstVec, preVec);
        // The matrix is restored first so the heading line below is drawn in world space from
        // transform.position.
        Gizmos.matrix = matrix;

        // Near-zero directions are skipped instead of being drawn as a zero-length line.
        if (dir.Length > 0.01f)
        {
            Gizmos.DrawLine(transform.position, transform.position + dir.ToVer3().normalized * radius);
        }
        Gizmos.color = color;
    }

    public void CacheClear()
    {
    }

}

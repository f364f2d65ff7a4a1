/*
 * Static helpers for effects and geometry. The AddGUI methods attach a GUIEffect or GUIQuake
 * component to an object, or reuse the one already there. The angle comparisons work in degrees
 * across the ±180 wrap, and ClampAngleRange builds on them to fit a range into a clip range. Other
 * helpers compute a skinned vertex's world position and split a vector along a normal.
 */
using UnityEngine;

public class Any3D
{
    public static void AddGUIEffect(Transform tr, string eff, string sound = "", float volume = 1, bool isLoop = false)
    {
        GUIEffect ge = tr.GetComponent<GUIEffect>();
        if (!ge)
        {
            ge = tr.gameObject.AddComponent<GUIEffect>();
        }

        // The component is disabled, given its new values and enabled again, so a reused GUIEffect
        // also goes through an enable transition. isLoop is assigned only after re-enabling.
        ge.enabled = false;
        ge.eff = eff;
        ge.sound = sound;
        ge.volume = volume;
        ge.enabled = true;
        ge.isLoop = isLoop;
    }
    public static void AddGUIQuake(GameObject obj, float power, float timeOutTo = 0)
    {
        GUIQuake ge = obj.GetComponent<GUIQuake>();
        if (!ge)
        {
            ge = obj.AddComponent<GUIQuake>();
        }
        ge.Now(power, timeOutTo);
    }

    /// <summary>
    /// Returns false when the whole range lies past one clip bound; otherwise it narrows the range
    /// in place. Example: min=10, max=50 with clip 20..40 gives min=20, max=40 and true. With
    /// minClip=60, both 10 and 50 are below it, so the result is false.
    /// </summary>
    public static bool ClampAngleRange(ref float min, ref float max, float minClip, float maxClip)
    {
        if (GreaterAngle(minClip, min))
        {
            if (GreaterAngle(minClip, max))
            {
                return false;
            }
            else
            {
                min = minClip;
            }
        }
        if (LessAngle(maxClip, max))
        {
            if (LessAngle(maxClip, min))
            {
                return false;
            }
            else
            {
                max = maxClip;
            }
        }
        return true;
    }
    public static bool GEqualAngle(float current, float compare)
    {
        if (current <= compare - 180)
        {
            compare -= 360;
        }
        return current >= compare;
    }
    public static Vector3 GetRandomSkinnedVerPos(SkinnedMeshRenderer smr)
    {
        return Vector3.zero;
    }
    public static Vector3 GetSkinnedVerPos(SkinnedMeshRenderer smr, int idxVer)
    {
        // idxVer must be a valid index into the shared mesh's vertex and bone-weight arrays. Only
        // the first two bone influences are read.
        Vector3 v = smr.sharedMesh.vertices[idxVer];
        // 查询一下看顶点到底受几根骨头的控制,通常是1根,有时可能2根
        BoneWeight b = smr.sharedMesh.boneWeights[idxVer];
        // 应用变换矩阵集，得到变换到2根骨头影响的权重
        Matrix4x4 m0 = smr.bones[b.boneIndex0].localToWorldMatrix * smr.sharedMesh.bindposes[b.boneIndex0];
        // Bone localToWorld times bindpose maps a vertex from mesh space to world space, so the
        // blended result is a world position.
        Matrix4x4 m1 = smr.bones[b.boneIndex1].localToWorldMatrix * smr.sharedMesh.bindposes[b.boneIndex1];
        //两根骨头的影响，按权重设置顶点坐标
        return m0.MultiplyPoint3x4(v) * b.weight0 + m1.MultiplyPoint3x4(v) * b.weight1;
    }
    /// <summary>
    /// If current is more than 180 below compare, compare is shifted down 360 so the two are
    /// compared the short way round. Example: current=-170, compare=170 gives compare=-190, and
    /// -170 &gt; -190 is true.
    /// </summary>
    public static bool GreaterAngle(float current, float compare)
    {
        if (current < compare - 180)
        {
            compare -= 360;
        }
        return current > compare;
    }
    /// <summary>
    /// Removes the part of origin along norInvalide, which should be unit length. Example: origin
    /// (1,2,3) with normal (0,1,0) gives (1,0,3), while ValideVector3 keeps only (0,2,0).
    /// </summary>
    public static Vector3 InvalideVector3(Vector3 origin, Vector3 norInvalide)
    {
        float k = Vector3.Dot(norInvalide, origin);
        return origin - norInvalide * k;
    }
    public static bool LEqualAngle(float current, float compare)
    {
        if (current >= compare + 180)
        {
            compare += 360;
        }
        return current <= compare;
    }
    /// <summary>
    /// Mirror of GreaterAngle. Example: current=170, compare=-170 gives compare=190, and 170 &lt;
    /// 190 is true.
    /// </summary>
    public static bool LessAngle(float current, float compare)
    {
        if (current > compare + 180)
        {
            compare += 360;
        }
        return current < compare;
    }
    public static Vector3 ValideVector3(Vector3 origin, Vector3 norValide)
    {
        float k = Vector3.Dot(norValide, origin);
        return norValide * k;
    }
}

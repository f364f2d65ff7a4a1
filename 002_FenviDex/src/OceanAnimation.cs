/*
 * Each frame, also in edit mode, writes two opposite points on a 0.4-radius circle turning at 0.25
 * rad/s as _WaveOffset on shared material idxMat; -1 disables this.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OceanAnimation : MonoBehaviour
{
    public int idxMat = -1;
    void Update()
    {
        if (idxMat == -1) { return; }

        float t = Time.time * 0.25f;
        var v4OffsetBase = new Vector4(Mathf.Cos(t), Mathf.Sin(t), Mathf.Cos(t + Mathf.PI), Mathf.Sin(t + Mathf.PI)) * 0.4f;
        Vector4 v4Offset = new Vector4(v4OffsetBase.x, v4OffsetBase.y, v4OffsetBase.z, v4OffsetBase.w);

        GetComponent<Renderer>().sharedMaterials[idxMat].SetVector("_WaveOffset", v4Offset);
    }
}

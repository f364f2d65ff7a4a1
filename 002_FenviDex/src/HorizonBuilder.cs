/*
 * Builds a curved band mesh. Its bottom arc has radius 1 at y 0 and its top arc radius rateOut at
 * y 1, centred on +z, spanning wideAngle degrees and cut into 10° quads. Refresh creates a new
 * mesh and assigns it as the filter's shared mesh; Start calls it only when the filter has no mesh
 * yet.
 */
using UnityEngine;

public class HorizonBuilder : MonoBehaviour
{
    static float MINI_ANGLE = 10.0f;
    public int wideAngle = 90;
    public float rateOut = 1.2f;
    public int renderQueue = -1;

    public void Refresh()
    {
        if (wideAngle < 10)
            return;
        if (rateOut <= 0)
            return;
        // Example: wideAngle 95 gives CeilToInt(9.5) = 10 quads, 11 edges, 22 vertices and 60
        // indices; the last edge is clamped to endAngle, so the last quad spans 5°.
        int quadCount = Mathf.CeilToInt(wideAngle / MINI_ANGLE);
        int edgeCount = quadCount +1;
        int vertexCount = edgeCount * 2;
        int triangleCount = quadCount * 6;

        int[] triangles = new int[triangleCount]; 
        Vector3[] vertices = new Vector3[vertexCount]; 
        Vector2[] uvs = new Vector2[vertexCount]; 

        float startAngle = wideAngle * -0.5f * Mathf.Deg2Rad;
        float endAngle = wideAngle * 0.5f * Mathf.Deg2Rad;
        float miniAngle = MINI_ANGLE * Mathf.Deg2Rad;

        // 顶点
        for (int i = 0; i < edgeCount; i++)
        {
            int idx = i * 2;

            float angle = i < edgeCount - 1 ? startAngle + i * miniAngle : endAngle;

            float sinValue = Mathf.Sin(angle);
            float cosValue = Mathf.Cos(angle);

            vertices[idx] = new Vector3(sinValue, 0f, cosValue);
            vertices[idx +1] = new Vector3(sinValue * rateOut, 1f, cosValue * rateOut);

            // U runs from 0 to 1 across the arc by angle; V is 0 on the bottom arc and 1 on the
            // top arc.
            float uvx =  (angle - startAngle) / (endAngle - startAngle);
            uvs[idx] = new Vector2(uvx, 0);
            uvs[idx +1] = new Vector2(uvx, 1);
        }

        //索引
        for (int i = 0; i < quadCount; i++)
        {
            int idx = i * 6;
            int v = i * 2;

            // Vertices alternate bottom and top per edge, so quad i joins v, v+1 (edge i) with
            // v+2, v+3 (edge i+1).
            triangles[idx] = v;
            triangles[idx + 1] = v + 1;
            triangles[idx + 2] = v + 2;

            triangles[idx + 3] = v + 2;
            triangles[idx + 4] = v + 1;
            triangles[idx + 5] = v + 3;
        }


        Mesh mesh = new Mesh();
        mesh.name = "horizon";
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uvs;

        MeshFilter mf = gameObject.GetComponent<MeshFilter>();
        mf.sharedMesh = mesh;

        if (renderQueue != -1)
        {
            // -1 leaves the material alone; Renderer.material gives this renderer its own material
            // instance.
            GetComponent<Renderer>().material.renderQueue = renderQueue;
        }
    }

    // Use this for initialization
    void Start()
    {
        MeshFilter mf = GetComponent<MeshFilter>();
        if (!mf.sharedMesh)
        {
            Refresh();
        }
    }
}

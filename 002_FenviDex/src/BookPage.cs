/*
 * Animates one page of a book as a strip mesh with a front and a back face. Init builds the mesh
 * once. Spread textures the page and shows it flat. NextPage stamps a start time, and Update turns
 * that into a 0..1 rate over TIME_NEXT seconds, calling _make_curve each frame to rebuild vertex
 * positions and hiding the page when the rate reaches 1. timeToNext doubles as the turn's start
 * time and as the idle marker 0.
 */
using UnityEngine;

public class BookPage : MonoBehaviour
{
    static int NUM_PART = 16; // (x)복잡도
    static float TIME_NEXT = 1.0f;

    MeshFilter mf;
    /// <summary>
    /// Guards Init so the mesh is built only once. _make_curve also calls Init, so Spread works
    /// even before Start has run.
    /// </summary>
    bool ready;
    float timeToNext;

    public BookPage()
    {
    }

    public void Init()
    {
        if (ready)
        {
            return;
        }

        ready = true;
        mf = GetComponent<MeshFilter>();
        mf.mesh = _build_mesh(NUM_PART);
    }

    public void NextPage()
    {
        gameObject.SetActive(true);
        timeToNext = Time.timeSinceLevelLoad;
        if (ContainerSys.SoundContainer.single)
        {
            ContainerSys.SoundContainer.single.Play("nextpage");
        }
    }

    public void Spread(Texture tex)
    {
        GetComponent<Renderer>().material.mainTexture = tex;
        gameObject.SetActive(true);
        timeToNext = 0;
        _make_curve(0);
    }

    Mesh _build_mesh(int part)
    {
        // With part=16 there are 17 vertices per row, 34 per face and 68 in total, plus 96
        // triangle indices per face and 192 in all.
        int v_quad = part + 1;

        int t_num = (6 * part);
        int t_num_side = t_num * 2;

        int i_num = v_quad * 2;
        int i_num_side = i_num * 2;

        int[] tris = new int[t_num_side];
        Vector3[] v = new Vector3[i_num_side];
        Vector2[] uv = new Vector2[i_num_side];

        float seg = 1f / part;

        // face
        for (int y = 0; y < 2; ++y)
        {
            for (int x = 0; x < v_quad; ++x)
            {
                int idx = y * v_quad + x;
                // Positions span x from -0.5 to 0.5 and y from 0.5 (row 0) to -0.5, with uv from 0
                // to 1. The back copy at idx + i_num shares the same positions and uvs.
                v[idx] = new Vector3(seg * x - 0.5f, 0.5f - y, 0);
                uv[idx] = new Vector2(seg * x, 1 - y);

                v[idx + i_num] = v[idx];
                uv[idx + i_num] = uv[idx];
            }
        }

        for (int y = 0; y < 1; ++y)
        {
            for (int x = 0; x < part; ++x)
            {
                int tri = 6 * (y * part + x);
                int vtx = y * v_quad + x;
                int vnext = (y + 1) * v_quad + x;

                // Two triangles per column form a quad. The back-face indices below list the same
                // corners in reverse winding, so that face points the other way.
                tris[tri] = vtx;
                tris[tri + 1] = vtx + 1;
                tris[tri + 2] = vnext;
                tris[tri + 3] = vnext;
                tris[tri + 4] = vtx + 1;
                tris[tri + 5] = vnext + 1;

                tri += t_num;
                vtx += i_num;
                vnext += i_num;

                tris[tri] = vtx + 1;
                tris[tri + 1] = vtx;
                tris[tri + 2] = vnext + 1;
                tris[tri + 3] = vnext + 1;
                tris[tri + 4] = vtx;
                tris[tri + 5] = vnext;
            }
        }

        // create

        Mesh m = new Mesh();
        // The name is "BasePage" only for a single-column mesh; with NUM_PART=16 it is "NextPage".
        m.name = (part == 1 ? "BasePage" : "NextPage");
        m.vertices = v;
        m.uv = uv;
        m.triangles = tris;

        m.RecalculateNormals();

        return m;
    }
    void _make_curve(float rate)
    {
        Init();

        // The page's overall yaw angle grows as 1-cos, starting slowly, up to 120 degrees, while
        // the bend angleEx grows as sin up to 360, and their sum is capped at 200. At rate=1,
        // angle=120 and angleEx shrinks from 360 to 80. At rate=0 both are 0 and the page is flat.
        float sin = Mathf.Sin(rate * Mathf.PI * 0.5f);
        float cos = 1 - Mathf.Cos(rate * Mathf.PI * 0.5f);

        float angle = cos * 120f;
        float angleEx = sin * 360f;

        float angleLimit = 200f;
        float angleMax = Mathf.Min(angleLimit, angle + angleEx);
        angleEx = angleMax - angle;

        // 21
        // 34
        float arc = 2 * Mathf.PI * angleEx / 360;
        float r = 0;
        // r is the radius that gives an arc of length 1, the page width, over angleEx radians.
        // Bends under 0.001 radians are treated as flat.
        if (arc > 0.001f)
        {
            r = 1 / arc;
        }
        int v_quad = NUM_PART + 1;
        int i_num = v_quad * 2;
        int i_num_side = i_num * 2;

        Vector3[] v = new Vector3[i_num_side];

        for (int x = 0; x < v_quad; ++x)
        {
            float t = (float)x / NUM_PART;

            float radian = t * angleEx * Mathf.Deg2Rad - Mathf.PI * 0.5f;

            Vector3 xPos;
            if (r == 0)
            {
                xPos = new Vector3(t, 0, 0);
            }
            else
            {
                // At t=0 the point is (0,0,0), so the spine edge stays fixed while the rest
                // follows the circle. The whole strip is then yawed by angle.
                xPos = new Vector3(Mathf.Cos(radian), 0, -Mathf.Sin(radian) - 1f) * r;
            }
            xPos = Quaternion.Euler(0, angle, 0) * xPos;

            for (int y = 0; y < 2; ++y)
            {
                int idx = y * v_quad + x;
                // Both rows share x and z, so the page curls only around the vertical axis. x is
                // shifted by -0.5 to match the built mesh, and z is scaled by 0.8.
                v[idx] = new Vector3(xPos.x - 0.5f, 0.5f - y, xPos.z * 0.8f);
                v[idx + i_num] = v[idx];
            }
        }

        // Only the positions change; the vertex count matches the built mesh, so its triangles and
        // uvs stay valid.
        mf.mesh.vertices = v;
        mf.mesh.RecalculateNormals();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // A timeToNext of 0 means no turn is running.
        if (timeToNext == 0) return;

        float elapsed = Time.timeSinceLevelLoad - timeToNext;
        float rate = Mathf.Min(1f, elapsed / TIME_NEXT);

        if (rate >= 1)
        {
            gameObject.SetActive(false);
            return;
        }

        _make_curve(rate);
    }
}

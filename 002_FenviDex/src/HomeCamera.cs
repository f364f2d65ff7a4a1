/*
 * Orbits the main screen camera around three lobby heroes and flashes lightning while the camera
 * faces one arc. Start spawns the heroes and centres the orbit on them. Each Update runs the
 * lightning fade, advances the angle, then places and aims the camera from GetCamState. Awake
 * replaces the scene skybox with a copy, so the tint changes here go to that copy.
 */
using UnityEngine;
using ContainerSys;

/// <summary>
/// 主界面镜头
/// </summary>
public class HomeCamera : MonoBehaviour
{
    private float[] angleXBook = new float[4];
    private float[] angleYBook = new float[4];

    public float angle = -15f;
    public float angleV;
    public float dist = 2f;
    public float heightTar = 1f;
    public Vector3 book_cam_pos;

    public float scrollX = -0.75f;
    public float spdAngle = 6f;

//变矮
    private float height_by_fov;

    private Light main_light;
    private float first_intensity = 0.5f;

    private Vector3 cenHeroes = Vector3.zero;

    private float fov_want = 70f;

    private string[] name_char;

//闪电
    private bool soundLTHuge;
    private float timeToCreateLT;
    private float timeToLT;
    private float timeToWave;
    private Transform trMode;

    private float _get_wave_length()
    {
        float dt = Time.unscaledTime - this.timeToWave;
        float factor = dt / 6f;
        if (factor > 1f)
        {
            factor--;
            this.timeToWave += 6f;
        }

        return (Mathf.Sin(factor * Mathf.PI * 2f) + 1f) * 0.07f;
    }

    /// <summary>
    /// Spawns one hero per name into the Front, Right and Left slots and gives each a UnitBase with
    /// the lobby animation. It then sets cenHeroes to the mean slot position and lengthens dist by
    /// the front slot's distance from that mean.
    /// </summary>
    private void _make_char()
    {
        if (this.name_char.Length == 0)
        {
            return;
        }

        string[] slot = new string[3];
        slot[0] = "Front";
        slot[1] = "Right";
        slot[2] = "Left";

        Vector3 frontV = Vector3.zero;
        for (int i = 0; i < this.name_char.Length; ++i)
        {
            Transform par = GameObject.Find("Hero" + slot[i]).transform;
            GameObject go = UnitContainer.single.Get(this.name_char[i]);
            go.name = this.name_char[i];
            go.transform.parent = par;
            UtilSys.JUtil.InitTransform(go.transform);

            UnitBase ub = go.AddComponent<UnitBase>();
            ub.resUnit = this.name_char[i];
            ub.custom_nor_ani = "lobby";

            this.cenHeroes += par.localPosition;

            if (i == 0)
            {
                frontV = par.localPosition;
            }
        }

        this.cenHeroes /= (float)this.name_char.Length;
        this.dist += Vector3.Distance(frontV, this.cenHeroes);
    }

    private void _start_lightning()
    {
        SoundContainer.single.Play(this.soundLTHuge ? "thunderhuge" : "thundertiny", 2f);
        this.soundLTHuge = !this.soundLTHuge;
        this.timeToLT = Time.unscaledTime;
    }

    private void _update_lightning()
    {
        // Strikes are scheduled only while the orbit angle is between 90 and 300 degrees, each 0.8
        // to 6 seconds ahead; leaving the arc cancels the pending one.
        if (this.angle > 90f && this.angle < 300f)
        {
            if (this.timeToCreateLT == 0f)
            {
                this.timeToCreateLT = Time.unscaledTime + Random.Range(0.800f, 6f);
            }
            if (Time.unscaledTime > this.timeToCreateLT)
            {
                this.timeToCreateLT = 0f;
                this._start_lightning();
            }
        }
        else
        {
            this.timeToCreateLT = 0f;
        }

        if (this.timeToLT == 0f)
        {
            return;
        }

        // The flash fades over 0.5 s: light intensity falls from 4 back to its first value and the
        // sky tint from 1 to 0.396. For example, 0.25 s in, the intensity is 2 plus half of
        // first_intensity.
        float dt = Time.unscaledTime - this.timeToLT;
        float factor = Mathf.Min(1f, dt / 0.5f);
        float want = 1f - factor;
        this.main_light.intensity = factor * this.first_intensity + want * 4f;
        float skyboy = factor * 0.396f + want * 1f;
        RenderSettings.skybox.SetColor("_Tint", new Color(skyboy, skyboy, skyboy));

        if (factor == 1f)
        {
            this.timeToLT = 0f;
        }
    }

    private void _update_roll_input()
    {
        // Turns the orbit by spdAngle degrees per real second and keeps the angle within 0 to 360,
        // which the lightning arc check depends on.
        this.angle += this.spdAngle * Time.unscaledDeltaTime;
        if (this.angle > 360f)
        {
            this.angle -= 360f;
        }
        else if (this.angle < 0f)
        {
            this.angle += 360f;
        }
    }

    void Awake()
    {
        this.main_light = GameObject.Find("Light").GetComponent<Light>();
        this.first_intensity = this.main_light.intensity;

        Material mat = new Material(RenderSettings.skybox.shader);
        mat.CopyPropertiesFromMaterial(RenderSettings.skybox);
        mat.SetColor("_Tint", new Color(0.396f, 0.396f, 0.396f));
        RenderSettings.skybox = mat;

        for (int i = 0; i < 4; ++i)
        {
            this.angleXBook[i] = Random.Range(0f, Mathf.PI * 2f);
            this.angleYBook[i] = Random.Range(0f, Mathf.PI * 2f);
        }
    }

    void GetCamState(out Vector3 pos, out Vector3 tar, out float fov)
    {
        fov = this.fov_want;
        // fovN maps a field of view of 16 to 70 onto 0 to 1. At the default 70, fovI is 0, so the
        // target sits heightTar above cenHeroes, shifted sideways by the full scrollX, and
        // height_by_fov has no effect.
        float fovN = (fov - 16f) / 54f;
        float fovI = 1f - fovN;

        this.height_by_fov = Mathf.Max(this.height_by_fov, -1.200f * fovI);

        float heiWant = this.heightTar + (this.height_by_fov + 0.6f) * fovI;
        Quaternion qua = Quaternion.Euler(0f, this.angle, 0f);
        tar = this.cenHeroes;
        tar += qua * new Vector3(this.scrollX * fovN, 0f, 0f);
        tar.y += heiWant;
        // The camera sits dist from the target on a circle tilted by angleV radians and turned by
        // angle degrees about the vertical.
        pos = tar + qua * new Vector3(0f, Mathf.Sin(this.angleV), Mathf.Cos(this.angleV))*this.dist;
    }

    void Start()
    {
        this.name_char = new string[3];
        this.name_char[0] = "Warrior";
        this.name_char[1] = "Blitzer";
        this.name_char[2] = "Fighter";

        this._make_char();

        this.timeToWave = Time.unscaledTime;
    }

    // Update is called once per frame
    void Update()
    {
        this._update_lightning();
        this._update_roll_input();

        float fov3;
        Vector3 target;
        Vector3 pos3;
        this.GetCamState(out pos3, out target, out fov3);

        this.transform.localPosition = pos3;
        this.transform.LookAt(target);
        this.transform.GetComponent<Camera>().fieldOfView = fov3;
    }
}

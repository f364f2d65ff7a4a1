/*
 * Runs the adventure map's opening camera move. The camera closes on a fixed target while lowering
 * its aim, then hides the world objects and terrain and orbits with rising spin. A few frames in,
 * it also starts the map_down page animation and a book sound. Random lightning flashes the main
 * light, the skybox and the minimap Lightning image.
 */
using ContainerSys;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景摄像机旋转脚本
/// </summary>
public class RollCamera : MonoBehaviour
{
    private Vector3 dir = new Vector3(-1.25f, 0f, -0.1f);
    private Vector3 dir_end = new Vector3(-5f, 0f, -0.4f);
    private float angle;
    private bool disableObj;
    private int framecnt;
    private float first_intensity = 0.5f;
    private float heightTar;
    private float timeToMapDown = -1f;
    private Image imgLight;
    private Vector3 target = new Vector3(322f, 53.9f, 227f);
    private Light main_light;
    private GameObject objObjects;
    private GameObject objTerrain;
    private bool playSound;
    private float spdAngle;
    private bool soundLTHuge;
    private float timeToCreateLT;
    private float timeToLT;
    private void _start_lightning()
    {
        SoundContainer.single.Play(this.soundLTHuge ? "thunderhuge" : "thundertiny", 2f);
        this.soundLTHuge = !this.soundLTHuge;
        this.timeToLT = Time.unscaledTime;
    }

    private void _update_lightning()
    {
        // Whenever no strike is pending, one is scheduled 1 to 12 seconds ahead; Start sets the
        // first one 5 seconds out.
        if (this.timeToCreateLT == 0f)
        {
            this.timeToCreateLT = Time.unscaledTime + Random.Range(1f, 12f);
        }

        if (Time.unscaledTime > this.timeToCreateLT)
        {
            this.timeToCreateLT = 0f;
            this._start_lightning();
        }

        if (this.timeToLT == 0f)
        {
            return;
        }

        // Over 0.5 s the flash fades intensity from 4 to the starting light value, the sky tint
        // from 1 to 0.396, and the minimap image from white to black.
        float dt = Time.unscaledTime - this.timeToLT;
        float factor = Mathf.Min(1f, dt/0.5f);
        float want = 1f - factor;
        this.main_light.intensity = factor * this.first_intensity + want * 4f;
        float skyboy = factor * 0.396f + want * 1f;
        RenderSettings.skybox.SetColor("_Tint", new Color(skyboy, skyboy, skyboy));

        this.imgLight.color = new Color(want, want, want, 1f);

        if (factor == 1f)
        {
            this.timeToLT = 0f;
        }
    }

// Use this for initialization
    void Start()
    {
        this.main_light = GameObject.Find("Light").GetComponent<Light>();
        this.first_intensity = this.main_light.intensity;

        RenderSettings.skybox.SetColor("_Tint", new Color(0.396f, 0.396f, 0.396f));
        this.objObjects = GameObject.Find("WorldObjects");
        this.objTerrain = GameObject.Find("Terrain");
        GameObject go = GameObject.Find("PageAdventure");
        Transform tr = go.transform.FindChild("Minimap");
        this.imgLight = tr.FindChild("Lightning").GetComponent<Image>();
        this.timeToCreateLT = Time.unscaledTime + 5f;
    }

// Update is called once per frame
    void Update()
    {
        // framecnt stores the rendered frame count on the first Update. More than three frames
        // later, map_down plays once and framecnt becomes -1 so it never repeats.
        if (this.framecnt == 0)
        {
            this.framecnt = Time.renderedFrameCount;
        }
        if (this.framecnt > 0 && Time.renderedFrameCount > this.framecnt + 3)
        {
            PageMgr.obj.StartAni("map_down");
            this.timeToMapDown = Time.unscaledTime;
            this.framecnt = -1;
        }

        if (this.timeToMapDown >= 0f)
        {
            float time = Time.unscaledTime - this.timeToMapDown;
            // The book sound plays once, 0.65 s after the animation starts.
            if (time > 0.65f && !this.playSound)
            {
                this.playSound = true;
                SoundContainer.single.Play("openbook");
            }
        }

        // dir slides toward dir_end at 2 units a second and the aim drops to 1 below the target at
        // 0.6 a second, so the orbit begins about 1.7 s in.
        this.dir = Vector3.MoveTowards(this.dir, this.dir_end, Time.deltaTime*2f);
        this.heightTar = Mathf.MoveTowards(this.heightTar, -1f, Time.deltaTime*0.6f);
        Vector3 addTar;
        if (this.heightTar <= -1f)
        {
            if (!this.disableObj)
            {
                this.disableObj = true;
                this.objObjects.SetActive(false);
                this.objTerrain.SetActive(false);
            }

            // Once the aim is lowest, spin speeds up by 2 degrees per second each second, up to 6,
            // reaching full speed after 3 s.
            this.spdAngle = Mathf.Min(6f, this.spdAngle + Time.deltaTime*2f);
            this.angle += Time.deltaTime*this.spdAngle;
            if (this.angle > 360f)
            {
                this.angle -= 360f;
            }
            addTar = Quaternion.Euler(0f, this.angle, 0f) * this.dir;
        }
        else
        {
            addTar = this.dir;
        }

        this.transform.localPosition = this.target + addTar;
        this.transform.LookAt(new Vector3(this.target.x, this.target.y + this.heightTar, this.target.z));

        this._update_lightning();
    }
}

/*
 * Builds and manages one NPC model in a Unity scene. The constructor uses funType to choose the
 * model: funType 0 or 2 load it by resource name, and funType 1 loads it by unit config. On either
 * path the constructor scales and places the model, adds a click collider and a HeroDataCheck,
 * registers animation clips, and can add a floating name plate and a point light. Update is meant
 * to run each frame so the name plate follows the model's screen position. PlayAnimation plays
 * only clips that AddClip registered. Release destroys the model and the plate.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcCreator
{
    /// <summary>
    /// Uniform scale for models built with funType 1 or 2; funType 0 uses scale 1.
    /// </summary>
    public static float Scale = 1.5f;
    GameObject NpcObj;
    FastBuf.Unit_config unitConfig;
    /// <summary>
    /// Stays at -1 unless the funType 1 path sets UnitID.
    /// </summary>
    int _UnitID = -1;
    string UnitRes;
    float gapY;
    GameObject HeadInfo;
    public string NpcName = string.Empty;
    public FastBuf.Npcbase_config npcConfig;
    /// <summary>
    /// Model height used to raise the name plate above the NPC; it is 0 when no plate is shown.
    /// </summary>
    float npcGap;
    Shader shdWithTransparentChannel;
    Shader shdWithOutTransparentChanel;

    //NPC 动作类型
    public enum AniType
    {
        none = -1,  //未赋值
        normal,     //最常用的动作，如玩家界面站立
        step,       //移动状态
        idle,       //待机动作
        enter,      //npc 开启所有显示时的动作
        leave       //npc 进入invisible 状态时的动作
    }

    /// <summary>
    /// Indexed by (int)AniType, so the order must match the enum from normal (0) to leave (4); none
    /// (-1) has no entry.
    /// </summary>
    string[] animaName = new string[] { 
        "lobby",
        "step",
        "idle",
        "enter",
        "leave"
    };

    /// <summary>
    /// Holds only the clips that were found and added to the Animation component.
    /// </summary>
    Dictionary<AniType, string> AnimationClipName = new Dictionary<AniType, string>();
    AniType CurAni = AniType.none;

    /// <summary>
    /// funType 0 and 2 load the model by resName, and funType 1 loads it by unit_id and org_res.
    /// For any other funType, NpcObj is not created.
    /// </summary>
    public NpcCreator(int unit_id, string org_res, int upStep, Vector3 pos, string name, float rotateY, int funType = 1, string resName = "", FastBuf.Npcbase_config config = null, string sLayer = "NPC")
    {
        NpcName = name;
        npcConfig = config;

        if (funType == 2 || funType == 0)
        {
            UnitRes = resName;
            NpcObj = UnitContainer.single.GetNPCObject(resName);

            if (funType == 0)
            {
                NpcObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                NpcObj.transform.localScale = new Vector3(NpcCreator.Scale, NpcCreator.Scale, NpcCreator.Scale);
            }
            NpcObj.transform.eulerAngles = new Vector3(0, rotateY, 0);

            // The name plate is created only when IsShowName is 0.
            if (config.IsShowName == 0)
            {
                HeadInfo = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("PlayerHeadInfo")) as GameObject;
                HeadInfo.name = "NpcHeadInfo_" + name;
                HeadInfo.SetActive(false);

                // Scale and positions are saved before SetParent and restored after it, so
                // reparenting under the gate page does not shift or resize the plate.
                Vector3 scale = HeadInfo.transform.localScale;
                Vector2 pos1 = HeadInfo.GetComponent<RectTransform>().anchoredPosition;
                Vector3 pos2 = HeadInfo.transform.localPosition;

                HeadInfo.transform.SetParent(PageGate.obj.gameObject.transform);

                HeadInfo.transform.localScale = scale;
                HeadInfo.GetComponent<RectTransform>().anchoredPosition = pos1;
                HeadInfo.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                HeadInfo.transform.localPosition = pos2;

                HeadInfo.transform.FindChild("Obj_PlayerInfo").gameObject.SetActive(false);
                HeadInfo.transform.FindChild("Obj_NpcInfo").gameObject.SetActive(true);

                // With an empty name, the plate stays inactive and UpdateHeadInfoPos does nothing
                // for it.
                if (string.IsNullOrEmpty(name))
                {

                }
                else
                {
                    HeadInfo.SetActive(true);
                    HeadInfo.transform.FindChild("Obj_NpcInfo/Text_Npc").GetComponent<UnityEngine.UI.Text>().text = "<color='#00ff00'>" + name + "</color>";
                }

                // Places the plate immediately instead of waiting for the first Update.
                UpdateHeadInfoPos();
            }

            CapsuleCollider capsuleCollider = NpcObj.AddComponent<CapsuleCollider>();	//加大collider范围 方便地图上点击npc
            capsuleCollider.radius = 0.5f;
            capsuleCollider.height = 2;
            // The capsule spans local y 0 to 2 on the model, before the model's scale is applied.
            capsuleCollider.center = new Vector3(0, 1, 0);

            NpcObj.tag = "Npc";
            CommonFun.SetObjLayer(NpcObj.transform, sLayer);

            NpcObj.AddComponent<HeroDataCheck>();
            var hd = NpcObj.GetComponent<HeroDataCheck>();

            hd.UID = unit_id;
            hd.Name = name;
            hd.ResName = resName;
            hd.UpStep = upStep;
            hd.GuildName = string.Empty;
            hd.PerEquipID = -1;				//暂时不添加武器

            hd.nNpcId = config.ID;
            if (config != null)
            {
                hd.nConfigId = config.ID;
            }

            // The object is named from org_res even on this path, where the model itself comes
            // from resName.
            NpcObj.name = string.Format("Npc_{0}", org_res);

            Pos = pos;

            // funType 0 registers only the enter and leave clips listed in the config and plays
            // nothing. Otherwise normal, step and idle are registered and normal starts playing.
            if (funType == 0)
            {
                InitAniClipFromConfig(config);
            }
            else
            {
                InitAniClip();
            }
        }
        else if (funType == 1)
        {
            // The UnitID setter also loads unitConfig.
            UnitID = unit_id;
            UnitRes = org_res;


            FastBuf.Unit_config unitCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(UnitID);

            NpcObj = UnitContainer.single.Get(org_res, upStep, unitCfg.IsNew == 1);

            // For units whose config marks them as new, the weapon from the NPC config is attached
            // to the model.
            if (unitCfg.IsNew == 1)
            {
                UnitContainer.single.AddPersonaWeaponForHeroById(NpcObj, config.NpcWid, 0);
            }

            NpcObj.transform.localScale = new Vector3(NpcCreator.Scale, NpcCreator.Scale, NpcCreator.Scale);
            NpcObj.transform.eulerAngles = new Vector3(0, rotateY, 0);

            // Rim color is applied only on the funType 1 path.
            SetRimColor();

            if (config.IsShowName == 0)
            {
                HeadInfo = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("PlayerHeadInfo")) as GameObject;
                HeadInfo.name = "NpcHeadInfo_" + name;
                HeadInfo.SetActive(false);

                Vector3 scale = HeadInfo.transform.localScale;
                Vector2 pos1 = HeadInfo.GetComponent<RectTransform>().anchoredPosition;
                Vector3 pos2 = HeadInfo.transform.localPosition;

                HeadInfo.transform.SetParent(PageGate.obj.gameObject.transform);

                HeadInfo.transform.localScale = scale;
                HeadInfo.GetComponent<RectTransform>().anchoredPosition = pos1;
                HeadInfo.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                HeadInfo.transform.localPosition = pos2;

                HeadInfo.transform.FindChild("Obj_PlayerInfo").gameObject.SetActive(false);
                HeadInfo.transform.FindChild("Obj_NpcInfo").gameObject.SetActive(true);

                if (string.IsNullOrEmpty(name))
                {

                }
                else
                {
                    HeadInfo.SetActive(true);
                    HeadInfo.transform.FindChild("Obj_NpcInfo/Text_Npc").GetComponent<UnityEngine.UI.Text>().text = "<color='#00ff00'>" + name + "</color>";
                }

                UpdateHeadInfoPos();
            }

            CapsuleCollider capsuleCollider = NpcObj.AddComponent<CapsuleCollider>();	//加大collider范围 方便地图上点击npc
            capsuleCollider.radius = 0.5f;
            capsuleCollider.height = 2;
            capsuleCollider.center = new Vector3(0, 1, 0);

            NpcObj.tag = "Npc";
            CommonFun.SetObjLayer(NpcObj.transform, sLayer);

            NpcObj.AddComponent<HeroDataCheck>();
            var hd = NpcObj.GetComponent<HeroDataCheck>();

            hd.UID = unit_id;
            hd.Name = name;
            hd.ResName = org_res;
            hd.UpStep = upStep;
            hd.GuildName = string.Empty;
            hd.PerEquipID = -1;				//暂时不添加武器

            hd.nNpcId = config.ID;
            if (config != null)
            {
                hd.nConfigId = config.ID;
            }

            NpcObj.name = string.Format("Npc_{0}", org_res);

            Pos = pos;

            InitAniClip();
        }

        // A light is added when IsNeedLight is 0.
        if (config != null && config.IsNeedLight == 0)
        {
            Vector3 vec = new Vector3(config.LightPosX, config.LightPosY, config.LightPosZ);

            Color lightCol = new Color(0, 0, 0, 0);
            // LightColor holds "r,g,b,a" in 0 to 255, and each part is divided by 255; for
            // example, "255,128,0,255" gives (1, 0.502, 0, 1). A string without a comma or with
            // fewer than four parts leaves the light transparent black.
            if (!string.IsNullOrEmpty(config.LightColor) && config.LightColor.Contains(","))
            {
                string[] lightColorParts = config.LightColor.Split(',');
                if (lightColorParts.Length >= 4)
                {
                    lightCol = new Color(System.Convert.ToInt32(lightColorParts[0]) / 255.0f, System.Convert.ToInt32(lightColorParts[1]) / 255.0f, System.Convert.ToInt32(lightColorParts[2]) / 255.0f, System.Convert.ToInt32(lightColorParts[3]) / 255.0f);
                }
            }


            SetNpcLight(NpcObj, vec, lightCol, config.LightRange, config.LightIntensity, 1f, sLayer);
        }

        // Height is looked up only when a name plate was requested.
        npcGap = config.IsShowName == 0 ? GetNpcModleHeight(UnitRes, UnitID) : 0f;
    }

    /// <summary>
    /// Returns the top of the model's first bounding sphere, found through its action info. For
    /// example, pos_ex.y 1.2 plus radius 0.4 gives 1.6. When unitRes is empty, the unit config's
    /// ActionID is used instead. If no action info is found, it returns 0.
    /// </summary>
    float GetNpcModleHeight(string unitRes, int unitId)
    {
        string strAction = unitRes;

        if (unitRes == null || string.IsNullOrEmpty(unitRes))
        {
            FastBuf.Unit_config d = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitId);
            if (d != null)
            {
                strAction = d.ActionID;
            }
        }

        if (strAction != null && string.IsNullOrEmpty(strAction) == false)
        {
            ActionUnitInfo unitInfo = ActionInfo.single.GetUnit(strAction);
            if (unitInfo != null)
            {
                float y = unitInfo.listBound[0].pos_ex.y + unitInfo.listBound[0].radius;

                return y;
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds a point light as a child of the NPC model. Its culling mask has only sLayer's bit set,
    /// so only objects on that layer are lit; for example, layer 9 gives mask 512.
    /// </summary>
    void SetNpcLight(GameObject goNpc, Vector3 vec, Color color, float range, float intensity, float bounceIntensity = 1f, string sLayer = "NPC")
    {
        GameObject light = new GameObject();

        light.name = "NpcLight";
        light.AddComponent<Light>();
        Light npcLight = light.GetComponent<Light>();
        npcLight.type = LightType.Point;
        npcLight.range = range;
        npcLight.color = color;
        npcLight.intensity = intensity;
        npcLight.bounceIntensity = bounceIntensity;
        npcLight.cookie = null;
        npcLight.renderMode = UnityEngine.LightRenderMode.Auto;
        npcLight.cullingMask = 1 << LayerMask.NameToLayer(sLayer);

        npcLight.transform.SetParent(goNpc.transform);
        npcLight.transform.localPosition = vec;
        npcLight.transform.localScale = vec;
        npcLight.transform.localRotation = Quaternion.identity;
    }

    public void ShowHeadInfo(bool show)
    {
        if (HeadInfo != null)
        {
            HeadInfo.gameObject.SetActive(show);
        }
    }

    //Rim 颜色与场景颜色使用一个颜色
    void SetRimColor()
    {
        // Needs a CityCamera in the scene. Every material of the first skinned renderer found gets
        // that camera's rim color.
        Color c = GameObject.FindObjectOfType<CityCamera>().RimColor;

        SkinnedMeshRenderer render = NpcObj.GetComponentInChildren<SkinnedMeshRenderer>();
        Material[] mats = render.materials;
        foreach (var m in mats)
        {
            m.SetColor("_RimColor", c);
        }
    }

    /// <summary>
    /// The enter and leave names in the config hold AniType numbers, not clip names. For example,
    /// "3" becomes enter and loads the clip "UnitRes_enter". A number outside 0 to 4 would index
    /// past animaName.
    /// </summary>
    void InitAniClipFromConfig(FastBuf.Npcbase_config config)
    {
        if (config != null && config.IsHaveAnimate == 0)
        {
            if (!string.IsNullOrEmpty(config.EnterAnimateName))
            {
                AddClip((AniType)int.Parse(config.EnterAnimateName));
            }
            if (!string.IsNullOrEmpty(config.LeaveAnimateName))
            {
                AddClip((AniType)int.Parse(config.LeaveAnimateName));
            }
        }
    }

    void InitAniClip()
    {
        AddClip(AniType.normal);
        AddClip(AniType.step);
        AddClip(AniType.idle);

        PlayAnimation(AniType.normal);
    }

    void AddClip(AniType t)
    {
        // For example, UnitRes "npc01" with step gives "npc01_step".
        var name = UnitRes + "_" + animaName[(int)t];

        AnimationClip clip = ContainerSys.AniContainer.single.GetAnimation(name);

        if (clip)
        {
            NpcObj.GetComponent<Animation>().AddClip(clip, name);
            AnimationClipName[t] = name;
        }
        else
        {
            // A missing clip is only logged, so later PlayAnimation calls for that type do
            // nothing.
            GameDebug.Log("Can't find Npc animation clip" + name);
        }
    }

    public void PlayAnimation(AniType t)
    {
        // A request for normal is ignored while idle is still playing, so the idle clip finishes.
        // Other requests cross-fade at once.
        if (CurAni == AniType.idle && t == AniType.normal && NpcObj.GetComponent<Animation>().isPlaying)
            return;

        if (AnimationClipName.ContainsKey(t))
        {
            NpcObj.GetComponent<Animation>().CrossFade(AnimationClipName[t]);
            CurAni = t;
        }
    }



    /// <summary>
    /// Adds an event 0.1 seconds before the clip ends that targets a function named OnAnimFinish
    /// and passes enter as its integer argument.
    /// </summary>
    public void SetAnimationEvent(AnimationClip clip, int enter)
    {
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.functionName = "OnAnimFinish";
        animationEvent.intParameter = enter;
        GameDebug.LogError("clip.length_____:" + clip.length);
        animationEvent.time = clip.length - 0.1f;
        clip.AddEvent(animationEvent);
    }

    public void OnAnimFinish(int intParameterOnFinish)
    {
        GameDebug.LogError("OnAnimFinish！！！！！！！_____:" + intParameterOnFinish);
    }

    /// <summary>
    /// Lifts the model position by npcGap times 1.7 and projects it to the screen. It then centers
    /// the result and scales it to a 1136-pixel-wide reference. For example, on a 2272×1280 screen
    /// a point at (1500, 800) becomes (364, 160), and with a rate of 0.5 it becomes (182, 80).
    /// </summary>
    void UpdateHeadInfoPos()
    {
        if (!HeadInfo || !HeadInfo.activeSelf || Camera.main == null)
        {
            return;
        }
        Vector3 pos = Pos;
        pos.y += npcGap * 1.7f;

        Vector3 screenV = Camera.main.WorldToScreenPoint(pos);
        screenV -= new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

        float adaptRate = 1136.0f / Screen.width;

        Vector3 vec = new Vector3(screenV.x * adaptRate, screenV.y * adaptRate, 0);
        HeadInfo.gameObject.transform.localPosition = vec;
    }

    public void Update()
    {
        if (NpcObj == null)
        {
            return;
        }
        UpdateHeadInfoPos();
    }

    public int UnitID
    {
        get { return _UnitID; }
        // Setting the ID also loads that unit's config.
        private set
        {
            _UnitID = value; unitConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(UnitID);
        }
    }

    public GameObject GoNpc
    {
        get { return NpcObj; }
        set { NpcObj = value; }
    }

    /// <summary>
    /// Reads Vector3.zero when no model exists, and writes are ignored in that case.
    /// </summary>
    public Vector3 Pos
    {
        get
        {
            return NpcObj == null ? Vector3.zero : NpcObj.transform.position;
        }

        set
        {
            if (NpcObj != null)
                NpcObj.transform.position = value;
        }
    }

    /// <summary>
    /// Destroys both the model and the name plate when they exist.
    /// </summary>
    public void Release()
    {
        if (GoNpc != null)
        {
            MonoBehaviour.Destroy(GoNpc);
        }


        if (HeadInfo != null)
        {
            UnityEngine.Object.Destroy(HeadInfo);
        }
    }
}

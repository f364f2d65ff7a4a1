/*
 * Drives the dungeon chapter-select page: on start it attaches a money bar, collects and
 * initializes every DunChapterPoint under the "Level_Select" scene object, wires the back button,
 * and sets tutorial tags from the account's progress. Awake publishes the page through the static
 * Instance and fetches the DungeonCamera from the main camera, and OnDestroy clears Instance.
 * Other code can then toggle the 3D chapter view with SetLabVisible, refresh the points with
 * RefreshLab, and place a shared chapter-open effect over a point's collider. ExcuteCommand
 * handles string commands that open dungeon info, zone selection or the tower, and passes any
 * others to the base page.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;
using ContainerSys;
using UtilSys;
using EffectSys;

public class DungeonGate : PageMgr
{
    public CanvasGroup labGroup;
    private GameObject lightObj;
    private GameObject DunObj;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no live page has run Awake.
    /// </summary>
    public static DungeonGate Instance = null;

    public DungeonCamera DunCamera;

    protected override void Awake()
    {
        base.Awake();
        // The main camera must carry a DungeonCamera, because SetLabVisible toggles this
        // component's GameObject without a null check.
        DunCamera = Camera.main.GetComponent<DungeonCamera>();
        Instance = this;

        ShowConmonFrame(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    /// <summary>
    /// Filled in Start; RefreshLab iterates it, so calling RefreshLab before Start throws on the
    /// null array.
    /// </summary>
    private DunChapterPoint[] points;
    protected override void Start()
    {
        base.Start();

        //initTopBar
        GameObject go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_money_container"));
        {
            RectTransform moneyContent = go.GetComponent<RectTransform>();
            moneyContent.SetParent(transform.FindChild("Dynamic/Money"));
            JUtil.InitTransform(moneyContent);
            // The x offset sums to -220, applied after InitTransform with Dynamic/Money as the
            // parent.
            moneyContent.localPosition = new Vector3(-204.7f - 15.3f, -44.7f, 0.0f);
        }

        labGroup = transform.FindChild("ChapterLab").GetComponent<CanvasGroup>();
        DunObj = GameObject.Find("Level_Select");
        lightObj = GameObject.Find("Bake Light");

        points = DunObj.transform.GetComponentsInChildren<DunChapterPoint>();
        foreach (DunChapterPoint point in points)
        {
            point.Init();
        }

        Button back = transform.FindChild("Dynamic/ButtonBack").GetComponent<Button>();
        if (back != null)
        {
            back.onClick.AddListener(delegate()
            {
                CommandMgr.sharedMgr().ClearAllCommands();
                PageMgr.LoadScene(PageMgr.GateScene);
            });
        }

        OpenCallBackPage();

        // Each check below reuses one TutorialTag and adds it only when absent. When several
        // conditions hold, such as top dungeon 15 together with five completed normal dungeons,
        // the later SetTag call runs last on the same component.
        if (Info.jAccountInfo.m_sTopAdvDunID == -1)
        {
            TutorialTag tutorial = null;
            tutorial = GetComponent<TutorialTag>();
            if (tutorial == null)
                tutorial = gameObject.AddComponent<TutorialTag>();

            if (tutorial != null)
            {
                tutorial.SetTag("PopupDungeonGate1");
            }
        }

        if (Info.jAccountInfo.m_sTopAdvDunID == 15)
        {
            TutorialTag tutorial = null;
            tutorial = GetComponent<TutorialTag>();
            if (tutorial == null)
                tutorial = gameObject.AddComponent<TutorialTag>();

            if (tutorial != null)
            {
                tutorial.SetTag("PopupDungeonGate4");
            }
        }

        if (Info.jAccountInfo.m_sTopAdvDunID == 4)
        {
            TutorialTag tutorial = null;
            tutorial = GetComponent<TutorialTag>();
            if (tutorial == null)
                tutorial = gameObject.AddComponent<TutorialTag>();

            if (tutorial != null)
            {
                tutorial.SetTag("PopupDungeonGateBack");
            }
        }

        if (Info.jAccountInfo.m_sTopAdvDunID == 5)
        {
            TutorialTag tutorial = null;
            tutorial = GetComponent<TutorialTag>();
            if (tutorial == null)
                tutorial = gameObject.AddComponent<TutorialTag>();

            if (tutorial != null)
            {
                tutorial.SetTag("PopupDungeonGate5");
            }
        }

        int complete = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
        // The tower tag needs type 42 open at the current account level and at least five
        // completed normal dungeons.
        bool openTowerFun = ConfigMgrHelper.IsFuncOpenByType(42, Info.accountLv);

        if (complete >= 5 && openTowerFun)
        {
            TutorialTag tutorial = null;
            tutorial = GetComponent<TutorialTag>();
            if (tutorial == null)
                tutorial = gameObject.AddComponent<TutorialTag>();

            if (tutorial != null)
            {
                tutorial.SetTag("PopupDungeonGateTower");
            }

        }


    }

    /// <summary>
    /// Created once by SetOpenChapterEffect and then only moved and rescaled on later calls.
    /// </summary>
    GameObject ObjOpenChapterEff;

    /// <summary>
    /// Needs labGroup and DunObj from Start and DunCamera from Awake. Only lightObj is
    /// null-checked. Hiding leaves the label alpha at 0.01 rather than zero.
    /// </summary>
    public void SetLabVisible(bool show)
    {
        if (show)
        {
            labGroup.alpha = 1.0f;
            if(lightObj)
            lightObj.SetActive(true);
            DunObj.SetActive(true);
            DunCamera.gameObject.SetActive(true);
        }
        else
        {
            labGroup.alpha = 0.01f;
            if(lightObj)
            lightObj.SetActive(false);
            DunObj.SetActive(false);
            DunCamera.gameObject.SetActive(false);
        }
    }

    public void RefreshLab()
    {
        foreach (DunChapterPoint point in points)
        {
            point.SetState();
        }
    }

    public void SetOpenChapterEffect(SphereCollider dunCollider)
    {
        if (ObjOpenChapterEff == null)
        {
            ObjOpenChapterEff = new GameObject();
            ObjOpenChapterEff.name = "DunProcess";
            EffManager.single.Add("DungeonOpenChapter", ObjOpenChapterEff.transform);
        }
        // Places the effect 0.7 units below the collider's world-bounds center.
        ObjOpenChapterEff.transform.position = new Vector3(dunCollider.bounds.center.x, dunCollider.bounds.center.y - 0.7f, dunCollider.bounds.center.z);

        // Scale is the radius relative to 6.49: a radius of 3.245 gives 0.5, and a radius of 6.49
        // gives 1.
        float scale = dunCollider.radius / 6.49f;
        ObjOpenChapterEff.transform.localScale = new Vector3(scale, scale, scale);

    }

    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "open_dun_info":
                {
                    // A restart ID takes precedence over a next-start ID, and each is reset to -1
                    // once it has been handled.
                    if (Info.sRestartDunID >= 1)
                    {
                        Info.curSelectedDunID = Info.sRestartDunID;
                        PageDunInfo pageInfo = (PageDunInfo)PageMgr.Add("PopupDunInfo");
                        pageInfo.fromSelectZone = true;
                        Info.sRestartDunID = -1;
                    }
                    else if (Info.sNextStartDunID >= 1)
                    {
                        Dungeon_config currDungeon = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.sNextStartDunID);
                        // The next-start popup opens only when both configs exist and the account
                        // meets the chapter's ReqLevel. For example, level 15 against ReqLevel 20
                        // opens nothing, yet the ID is still cleared below.
                        if (currDungeon != null)
                        {
                            Chapter_config cp = ConfigMgr.getInstance().getByEntry<Chapter_config>(currDungeon.ChapterID);
                            if (cp != null && Info.accountLv >= cp.ReqLevel)
                            {
                                Info.curSelectedDunID = Info.sNextStartDunID;
                                PageDunInfo pageInfo = (PageDunInfo)PageMgr.Add("PopupDunInfo");
                                pageInfo.fromSelectZone = true;
                            }
                        }

                        Info.sNextStartDunID = -1;
                    }
                    
                }
                break;
            case "OpenSelectZone":
                {
                    // No second select-zone popup is added while one already exists.
                    if (PageSelectZone.obj == null)
                        PageMgr.Add("PopupSelectZone");
                }
                break;
            case "open_fight_tower":
                {
                    CommonFun.OpenModuleByType(LJFunType.FightTower);
                }
                break;
            default:
                // Commands not handled here fall through to the base page's handler.
                base.ExcuteCommand(cmd);
                break;
        }

    }
}

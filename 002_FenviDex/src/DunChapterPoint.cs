/*
 * Drives one clickable 3D point on the dungeon map, either a story chapter or the tower entrance,
 * together with a UI label that follows it on screen. Init must run first: it takes the camera
 * from DungeonGate, creates and parents the label, attaches tutorial tags and calls SetState.
 * SetState works out locked, in-progress or open from the account level and the current dungeon,
 * and moving into in-progress starts the chapter effect and a camera zoom. The mouse handlers give
 * press feedback and open the zone popup or the tower module. LateUpdate keeps the label over the
 * point while the camera moves or the point is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

//副本章节
public class DunChapterPoint : MonoBehaviour 
{
	/// <summary>
	/// The angle camera.
	/// </summary>
	public float angleCam = 149.2f;
	
	/// <summary>
	/// 章节的ID，会从表里读
	/// </summary>
	public short ID = -1;
	
	/// <summary>
	/// The look at zoom.
	/// </summary>
	public Vector3 lookAtZoom = Vector3.zero;
	
	/// <summary>
	/// 标签范围
	/// </summary>
	public RectTransform LabTran;

	/// <summary>
	/// 标签状态标记
	/// </summary>
	UUISpriteSelector StateFlag;
	
	/// <summary>
	/// 标签选择的状态
	/// </summary>
	public enum StateOperate
	{
		StateOpen,
		StateLock,
		StateProcess,
	}

	/// <summary>
	/// Gets or sets the state.
	/// </summary>
	/// <value>The state.</value>
	private StateOperate State
	{
		// This property is write-only. Each assignment stores the value and shows the flag sprite
		// at the enum's index (Open 0, Lock 1, Process 2); reads go through the field state.
		set
		{
			state = value;
			SetStateFlag ((int)state);			
		}
	}
	
	/// <summary>
	/// 副本摄像头
	/// </summary>
	private DungeonCamera dunCamera;

	/// <summary>
	/// The state.
	/// </summary>
	StateOperate state;

	/// <summary>
	/// The layer orgin.
	/// </summary>
	int layerOrigin;

	/// <summary>
	/// This is captured in Init so the press stretch can return to it.
	/// </summary>
	Vector3 originalScale = Vector3.one;

	/// <summary>
	/// The press intensity.
	/// </summary>
	public float press_intensity = 0.6f;

	/// <summary>
	/// On press.
	/// </summary>
	bool onPress = false;

	/// <summary>
	/// The layer light.
	/// </summary>
	int layerLight = 12;

	/// <summary>
	/// The collider.
	/// </summary>
	SphereCollider dunCollider;
	
	/// <summary>
	/// Gets a value indicating whether this instance is locking.
	/// </summary>
	/// <value><c>true</c> if this instance is locking; otherwise, <c>false</c>.</value>
	public bool IsLocking
	{
		get{ return state == StateOperate.StateLock; }
	}


    /// <summary>
    /// 战役类型
    /// </summary>
    public enum BattleType
    {
        TypeDun,
        TypeTower,
    }
    public BattleType type;

	/// <summary>
	/// Gets or sets the chapter label.
	/// </summary>
	/// <value>The chapter label.</value>
	Text textChapter;

	GameObject ImageTutorial;

	/// <summary>
	/// Sets the state.
	/// </summary>
    public void SetState()
    {

        // For a chapter, an account level below ReqLevel locks it with a level message. Otherwise
        // the chapter of the current normal dungeon decides: lower than ID means locked with a
        // message naming chapter ID - 1, equal means in progress, and higher means open. For
        // example, with ID 3 and the current dungeon in chapter 2, the message is built from 2.
        if (this.type == BattleType.TypeDun)
        {
            var chapter = ConfigMgr.getInstance().getByEntry<Chapter_config>(this.ID);
            var userLv = Info.accountLv;
            var dun = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);

            if (userLv < chapter.ReqLevel)
            {
                // This guard means the state and message are written only on the change into Lock.
                if (state != StateOperate.StateLock)
                {
                    State = StateOperate.StateLock;
                    this.lockStr = STR.Get("UI0138", chapter.ReqLevel.ToString());
                }
            }
            else
            {
                var dungeon = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dun);
                if (dungeon != null)
                {
                    if (dungeon.ChapterID < ID)
                    {
                        if (state != StateOperate.StateLock)
                        {
                            State = StateOperate.StateLock;
                            this.lockStr = STR.Get("UI0815", (ID - 1).ToString());
                        }
                    }
                    else if (dungeon.ChapterID == ID)
                    {
                        // Dungeon 75 with at least one star counts as open even though it belongs
                        // to this chapter.
                        if (dun == 75 && Info.GetDunStar(dun) > 0)
                        {
                            State = StateOperate.StateOpen;
                        }
                        else if (state != StateOperate.StateProcess)
                        {
                            // The chapter effect and the camera zoom run only on the change into
                            // Process, not on every SetState call.
                            State = StateOperate.StateProcess;
                            DungeonGate.Instance.SetOpenChapterEffect(this.dunCollider);
                            dunCamera.StartZoom(this);
                        }
                    }
                    else
                    {
                        State = StateOperate.StateOpen;
                    }
                }
            }
        }
        else if (this.type == BattleType.TypeTower && this.LabTran != null)
        {
            // For the tower, the flag index is 1 when function type 42 is open at the account
            // level and 0 otherwise. The tutorial tag is attached only once the current normal
            // dungeon is 5 or more.
            var show = ConfigMgrHelper.IsFuncOpenByType(42, Info.accountLv);
            if (show)
            {
                var dun = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
                if (dun >= 5)
                {
                    this.ImageTutorial = this.LabTran.transform.Find("ImageTutorial").gameObject;
                    TutorialTag tag = ImageTutorial.GetComponent<TutorialTag>();
                    if (tag == null)
                        tag = ImageTutorial.gameObject.AddComponent<TutorialTag>();
                    if (tag != null)
                    {
                        tag.SetTag("DungeonSelectBuildTower");
                    }
                }
            }
            var index = show ? 1 : 0;
            SetStateFlag(index);
        }
    }

	void SetStateFlag(int state)
	{
		if(null != this.StateFlag)
			this.StateFlag.SetIndex(state);
	}

	/// <summary>
	/// 摄像机焦点
	/// </summary>
	/// <returns>The target.</returns>
	public Vector3 LookTarget()
	{
		return this.transform.TransformPoint(lookAtZoom);
	}

	/// <summary>
	/// 进入显示特效
	/// </summary>
	void OnMouseEnter()
	{
		// Hover feedback is skipped while the pointer is over UI.
		if(dunCamera.IsPointerOverGameObject())
			return;

		transform.localScale=new Vector3(originalScale.x, originalScale.y*1.05f, originalScale.z);
		onPress=true;
	}
	
	/// <summary>
	/// 退出取消特效
	/// </summary>
	void OnMouseExit()
	{
		transform.localScale=originalScale;
		onPress=false;
	}
	
	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	void OnMouseUp()
	{
		transform.localScale=originalScale;
		onPress=false;
	}
	
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	void OnMouseDown() 
	{
		// Clicks that land on UI are ignored before any sound plays or any state changes.
		if(dunCamera.IsPointerOverGameObject())
			return;

		if(ContainerSys.SoundContainer.single)
		{
			string btn = "BtnClick";
			ContainerSys.SoundContainer.single.Play(btn, 1.6f, true);
		}
		
		// A locked point only shows the lock message that SetState stored when it switched to
		// Lock.
		if(IsLocking)
		{
			if(!string.IsNullOrEmpty(lockStr))
				PageMgr.AddSystemMessage(lockStr, string.Empty, string.Empty, string.Empty);
			return;
		}
		
		if(PageTalkBox.obj!=null)
			PageTalkBox.obj.CurtainClick();
		
		// The onPress flag also keeps LateUpdate moving the label while the point is held.
		onPress=true;
		transform.localScale=new Vector3(originalScale.x, originalScale.y*1.1f, originalScale.z);
		dunCamera.light_ex.intensity=press_intensity;

        if (this.type == BattleType.TypeDun)
        {
            if (ID != -1)
            {
                // The zone popup opens only if it is not already open. The selected dungeon is
                // reset and the normal dungeon type is set before ChangeChapter is called.
                if (PageSelectZone.obj == null)
                {
                    Info.curSelectedDunID = -1;
                    Info.curAdvDunType = JDict.EDunType.eDunNomal;
                    var pageSelect = (PageSelectZone)PageMgr.Add("PopupSelectZone");
                    pageSelect.ChangeChapter(ID, false);
                }
            }
            else
                GameDebug.LogError("DunID == -1");
        }
        else if (this.type == BattleType.TypeTower)
        {
            CommonFun.OpenModuleByType(JClass.LJFunType.FightTower);
        }
    }

    /// <summary>
    /// 在UI上创建ChapterLab
    /// </summary>
    public void Init()
    {
        // The camera, scale and label that the other methods use are all set here, so Init must
        // run before SetState or any mouse event.
        dunCamera = DungeonGate.Instance.DunCamera;
        originalScale = this.transform.localScale;
        this.layerOrigin = this.gameObject.layer;

        if (dunCollider == null)
            dunCollider = GetComponent<SphereCollider>();

        if(this.type == BattleType.TypeDun)
        {
            // The chapter label is created from the DunChapterLab prefab, named after the ID and
            // parented under DungeonGate's label group at 0.8 scale.
            this.LabTran = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DunChapterLab")).transform.GetComponent<RectTransform>();
            this.StateFlag = LabTran.transform.Find("ImageFlag").GetComponent<UUISpriteSelector>();
            
            LabTran.name = ID.ToString();
            LabTran.transform.SetParent(DungeonGate.Instance.labGroup.transform);
            UtilSys.JUtil.InitTransform(LabTran.transform);
            LabTran.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			textChapter = LabTran.transform.Find("TextChapter").GetComponent<Text>();
			ImageTutorial = LabTran.transform.Find("ImageTutorial").gameObject;
			textChapter.text = ConfigMgrHelper.GetChapteNameWithOutName(this.ID, true);
            // Tutorial tags are attached in only two account states: chapter 1 when m_sTopAdvDunID
            // is -1, and chapter 3 when it is 15. An existing tag is reused.
            if(ID == 1 && Info.jAccountInfo.m_sTopAdvDunID == -1)
            {             
                TutorialTag tag = ImageTutorial.GetComponent<TutorialTag>();              
                if (tag == null)
                    tag = ImageTutorial.gameObject.AddComponent<TutorialTag>();
                if (tag != null)
                {              
                    tag.SetTag("DungeonSelectBuild01");
                }
            }
            if (ID == 3 && Info.jAccountInfo.m_sTopAdvDunID == 15)
            {
                TutorialTag tag = ImageTutorial.GetComponent<TutorialTag>();
                if (tag == null)
                    tag = ImageTutorial.gameObject.AddComponent<TutorialTag>();
                if (tag != null)
                {
                    tag.SetTag("DungeonSelectBuild04");
                }
            }
        }
        else  if(this.type == BattleType.TypeTower)
        {
            LabTran = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DunTowerLab")).transform.GetComponent<RectTransform>();
            LabTran.transform.SetParent(DungeonGate.Instance.labGroup.transform);
            UtilSys.JUtil.InitTransform(LabTran.transform);
            if(LabTran != null)
            {
                this.StateFlag = LabTran.transform.Find("ImageFlag").GetComponent<UUISpriteSelector>();
            }
        }
        
        SetState();
	}

	bool _bCurtainClick = false;

    /// <summary>
    /// The lock str.
    /// </summary>
    string lockStr = string.Empty;
	
	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate()
	{
		// The label is repositioned only while the camera asks for it or the point is pressed.
		if(dunCamera)
		{
			if(dunCamera.UpdateLab || onPress)
			{
				if (null != this.LabTran && Camera.main)
				{
					// The screen position is made relative to the screen centre and scaled to a
					// 1136 by 640 layout. On a 1920 by 1080 screen, a point at 1440, 810 is offset
					// by 480, 270 and placed at 284, 160.
					var p = Camera.main.WorldToScreenPoint(dunCollider.bounds.center + this.lookAtZoom);
					p -= new Vector3(Screen.width / 2, Screen.height / 2, 0);
					var p1 = new Vector3(p.x / Screen.width* 1136, p.y/ Screen.height * 640, 0);
					this.LabTran.localPosition = p1;
				}
			}
		}
	}
}

/// <summary>
/// Three small view helpers, each bound to child UI objects of one prefab instance. GemTattooSlot
/// finds its icon, lock, grade, button and alarm children by fixed relative paths and keeps a
/// config ID for its lock message. GemTattooWrapper finds a frame, icon and upgrade icon, and on
/// click fills static fields on PageGemUpgrade before opening its popup. GemInBagWrapper wraps one
/// instantiated bag element. Its Init must run before FillData, because FillData writes into the
/// components that Init finds, and its click handler reports to the live PageGem.obj.
/// </summary>
public class GemTattooSlot
{
    /// <summary>
    /// Paths are relative names under the slot's prefab. PathGrade reaches the Text inside
    /// GradeImg, whose GameObject is fetched separately through PathGradeParent.
    /// </summary>
    const string PathIcon = "Icon";
    const string PathFrame = "LockMask";
    const string PathText = "Text";
    const string PathUpg = "UpgradeIcon";
    const string PathSel = "Selected";
    const string PathGrade = "GradeImg/Text";
    const string PathGradeParent = "GradeImg";
    const string PathButton = "Button";
    const string PathAlarmIcon = "AlarmIcon";

    public UnityEngine.UI.Image TattooIcon = null;
    public UnityEngine.UI.Image Mask = null;
    public UnityEngine.UI.Text LockText = null;
    public UnityEngine.UI.Image UpgIcon = null;
    public UnityEngine.UI.Text Grade = null;
    public UnityEngine.UI.Image SelectedImg = null;
    public UnityEngine.GameObject GradeObj = null;
    public UnityEngine.UI.Button PressButton = null;
    public UnityEngine.GameObject AlarmObj = null;
    public bool Locked { get; private set; }
    public int TattooID = 0;

    /// <summary>
    /// Resolves each child by its path constant. GradeObj and AlarmObj keep the GameObject rather
    /// than a component, so each can be shown or hidden as a whole. tid is the
    /// MagicLinesStone_config entry that LockClick looks up.
    /// </summary>
    public void Init(int tid)
    {
        TattooIcon = Smart.CHILD<UnityEngine.UI.Image>(PathIcon);
        Mask = Smart.CHILD<UnityEngine.UI.Image>(PathFrame);
        LockText = Smart.CHILD<UnityEngine.UI.Text>(PathText);
        UpgIcon = Smart.CHILD<UnityEngine.UI.Image>(PathUpg);
        SelectedImg = Smart.CHILD<UnityEngine.UI.Image>(PathSel);
        Grade = Smart.CHILD<UnityEngine.UI.Text>(PathGrade);
        GradeObj = Smart.CHILD(PathGradeParent).gameObject;
        PressButton = Smart.CHILD<UnityEngine.UI.Button>(PathButton);
        AlarmObj = Smart.CHILD(PathAlarmIcon).gameObject;
        TattooID = tid;
    }
    private void Test()
    {
        GameDebug.Log("Click");
    }
    public void OnClick()
    {
    }

    private void LockClick()
    {
        // Looks up the config entry by TattooID and formats its OpenLv into the STR.Get text for
        // key UI21848. cfg is used without a null check, so TattooID must name an existing entry.
        FastBuf.MagicLinesStone_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.MagicLinesStone_config>(TattooID);
        PageMgr.AddShortMessage(string.Format(STR.Get("UI21848"), cfg.OpenLv)); //根据需求 Gem未开放
    }

    /// <summary>
    /// The highlight follows sel, while the alarm icon is hidden whether sel is true or false.
    /// </summary>
    public void Select(bool sel)
    {
        SelectedImg.gameObject.SetActive(sel);
        // 点击后隐藏
        AlarmObj.SetActive(false);
    }
}

public class GemTattooWrapper
{
    public UnityEngine.UI.Image GemIcon = null;
    public UnityEngine.UI.Image UpgIcon = null;
    public UnityEngine.UI.Image FrameImg = null;
    private int TattooID;

    /// <summary>
    /// Both start at -1 meaning unset; InitGem stores the position index the caller passes.
    /// </summary>
    private int SlotIndex = -1;
    private int CurGemID = -1;

    /// <summary>
    /// The frame and the upgrade icon start hidden, so an empty socket shows neither until other
    /// code activates them.
    /// </summary>
    public void InitGem(int index)
    {
        FrameImg = Smart.CHILD<UnityEngine.UI.Image>("Frame");
        GemIcon = Smart.CHILD<UnityEngine.UI.Image>("Frame/Icon");
        UpgIcon = Smart.CHILD<UnityEngine.UI.Image>("UpgIcon");
        FrameImg.gameObject.SetActive(false);
        UpgIcon.gameObject.SetActive(false);
        SlotIndex = index;
    }

    public void OnClick()
    {
        // A TattooID of 0 makes the click do nothing.
        if (this.TattooID == 0)
            return;
        // 镶嵌 
        PageGemUpgrade.FuncType = 1;
        // PageGemUpgrade is configured through static fields, so all four are assigned before
        // PageMgr.Add opens PopupEquipGemUpgrade.
        PageGemUpgrade.FuncIndex = TattooID;
        PageGemUpgrade.LocationIndex = SlotIndex;
        PageGemUpgrade.GemID = this.CurGemID;
        PageMgr.Add("PopupEquipGemUpgrade");
    }
}

public class GemInBagWrapper
{
    private UnityEngine.UI.Image Icon;
    private UnityEngine.UI.Text Num;
    private UnityEngine.UI.Image SelectedImg;
    private UnityEngine.UI.Image FrameImg;
    public LJGemstoneInfo CurInfo;
    private UnityEngine.Transform Root;
    /// <summary>
    /// Position of this element in PageGem's Gems list, set by FillData and reported on click; -1
    /// until then.
    /// </summary>
    private int gemIndex = -1;

    public void Init(UnityEngine.Transform root)
    {
        Root = root;
        Icon = Any.CHILD<UnityEngine.UI.Image>(root, "GemIcon");
        Num = Any.CHILD<UnityEngine.UI.Text>(root, "GemIcon/Num");
        SelectedImg = Any.CHILD<UnityEngine.UI.Image>(root, "SelectedImg");
        FrameImg = Any.CHILD<UnityEngine.UI.Image>(root, "FrameImage");

        // 事件绑定
        UnityEngine.UI.Button btn = root.gameObject.GetComponent<UnityEngine.UI.Button>();
        // The lambda reads gemIndex and CurInfo when clicked, not when bound, so a FillData call
        // after Init is still reflected. Nothing happens while PageGem.obj is null.
        btn.onClick.AddListener(() =>
        {
            if (PageGem.obj != null)
            {
                // The page's selection is updated first, then the info popup opens with the
                // eGemInBag display type.
                PageGem.obj.GemInBagSelected(gemIndex);
                GemInfoDisPlayType type = GemInfoDisPlayType.eGemInBag;
                if (PageGem.obj.curPageType == GemPageType.Forge)
                {
                    type = GemInfoDisPlayType.eGemInBag;
                }
                    PageGem.obj.OpenGemInfoPage(type, CurInfo);
            }
        });
    }


    /// <summary>
    /// Num is cleared on every fill. When no Gem_config matches info.ConfigId, an error is logged
    /// and Icon and FrameImg keep the sprites they already showed.
    /// </summary>
    public void FillData(LJGemstoneInfo info, int index)
    {
        CurInfo = info;
        gemIndex = index;
        Num.text = string.Empty;
        var gemCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(info.ConfigId);
        if (gemCfg == null)
        {
            // 策划配置错误
            GameDebug.LogError("Can't find gem id " + info.ConfigId);
        }
        if (gemCfg != null)
        {
            ContainerSys.TexContainer.single.SetSprite(gemCfg.Icon, Icon);
            ContainerSys.TexContainer.single.SetSprite(gemCfg.Frame, FrameImg);
        }
    }

    public void OnClick(LJGemstoneInfo info)
    {
    }

    public void OnSelected(bool isSelected)
    {
        SelectedImg.gameObject.SetActive(isSelected);
    }

    public void Release()
    {
        // Destroys the whole instantiated element, so the wrapper must not be used afterward;
        // PageGem calls this on every wrapper before it rebuilds its list.
        UnityEngine.Object.Destroy(Root.gameObject);
    }

    public void Select(bool sel)
    {
        // Same effect as OnSelected.
        SelectedImg.gameObject.SetActive(sel);
    }
}

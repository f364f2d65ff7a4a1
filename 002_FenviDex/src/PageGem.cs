/// <summary>
/// Drives a two-tab page. One tab shows tattoo rows with gem sockets (rabbets), their average gem
/// level and stat lines; the other lists forge recipes from GemMake_config. Awake stores the
/// instance in the static obj, wires the tab toggles, finds the widgets and builds both tabs from
/// config, and the widget lookups must come before the builders that use them. Start requests the
/// bag and draws the bag grid. The public Succed and callback methods edit the shared Info.jGemBag
/// lists, gemDict and the socket elements, then rebuild the view through RefreshGemBag or Refresh.
/// </summary>
public class PageGem : PageTiny
{
    static private long ADD_GEM_ID = 1000;
    /// <summary>
    /// The current tab. OnTabChange changes it only when a tab turns on, and GemInBagWrapper reads
    /// it on click.
    /// </summary>
    public GemPageType curPageType = GemPageType.Tattoo;

    private UnityEngine.GameObject objForge;
    private UnityEngine.RectTransform rtForgeContent;
    private UnityEngine.UI.ScrollRect scrollForge;
    private UnityEngine.UI.Text textForgeMoney;
    private UnityEngine.UI.Button btnForge;

    private float contentHeight; // 初始scrollRect的content Height
    /// <summary>
    /// Used both for each forge element's vertical offset and for the content height, so the two
    /// stay in step.
    /// </summary>
    private float forgeEltGap = 90; // item之间竖直间隔
    private System.Collections.Generic.Dictionary<int, GemForgeElt> forgeEltDict = new System.Collections.Generic.Dictionary<int, GemForgeElt>(); // GemMakeID - GemForgeElt组件
    /// <summary>
    /// -1 means no recipe is selected, and OnClickForge then sends nothing.
    /// </summary>
    private int curSelectForgeID = -1; // 暂存的选择的图纸ID
    #region 刻印相关
    GemTattooSlot CurSelTattoo;
    UnityEngine.UI.Text Hp;
    UnityEngine.UI.Text Attack;
    UnityEngine.UI.Text PhyDef;
    UnityEngine.UI.Text MagicDef;
    UnityEngine.GameObject objTattoo;
    UnityEngine.RectTransform rtContent;
    UnityEngine.UI.Text textGemLv;
    UnityEngine.Vector2 tattooStartPos;
    UnityEngine.UI.ScrollRect tattooScroll;

    System.Collections.Generic.List<GemTattooSlot> TattooSlots = new System.Collections.Generic.List<GemTattooSlot>();
    System.Collections.Generic.List<GemTattooWrapper> TattooGems = new System.Collections.Generic.List<GemTattooWrapper>();
    UnityEngine.Vector2 gemRabbetPos = UnityEngine.Vector2.zero;
    /// <summary>
    /// Maps each rabbet ID to the gem implanted there. SetGemsDict assigns it, and every later
    /// change is copied into Info.jGemBag.EquipedGemsInTattoo.
    /// </summary>
    System.Collections.Generic.Dictionary<short, LJGemstoneInfo> gemDict;
    /// <summary>
    /// Counted in InitTattoo from rabbets whose IsRabbetLock is false, and used as the divisor for
    /// the average level.
    /// </summary>
    int openedRabbetNum; // 已开启的宝石镶嵌凹槽数量
    /// <summary>
    /// Vertical step between tattoo rows, and the unit of the tattoo content height.
    /// </summary>
    float tattooGap = 67;
    System.Collections.Generic.Dictionary<int, GemRabbetElt> rabbetEltDict = new System.Collections.Generic.Dictionary<int, GemRabbetElt>(); // RabbetID - GemRabbetElt组件
    int selectedRabbetID = -1;
    /// <summary>
    /// The order matches the Text components under BagBG2. Entry n is written into
    /// textPropertyArray[n], and any text past the seventh is hidden.
    /// </summary>
    JClass.LJAttrTypeEnum[] propertyShowArray = new JClass.LJAttrTypeEnum[]
    {
        JClass.LJAttrTypeEnum.MaxHP,
        JClass.LJAttrTypeEnum.AtkPhysic,
        JClass.LJAttrTypeEnum.DefencePhysic,
        JClass.LJAttrTypeEnum.Critical,
        JClass.LJAttrTypeEnum.AtkMagic,
        JClass.LJAttrTypeEnum.DefenceMagic,
        JClass.LJAttrTypeEnum.ImmuneCritical,
    };
    UnityEngine.UI.Text[] textPropertyArray;
    /// <summary>
    /// Lets other classes reach the live page. It is set in Awake and cleared in OnDestroy only if
    /// it still points at this instance.
    /// </summary>
    public static PageGem obj;
    #endregion
    #region 宝石锻造相关
    public void GemForgeSucced(LJGemstoneInfo gemInfo)
    {
        // 锻造成功 刷新背包
        JGemBagInfo gemBag = Info.jGemBag;
        // The forged gem is appended and written back with SetBagInfo before RefreshGemBag,
        // because the rebuild reads the bag again.
        System.Collections.Generic.List<LJGemstoneInfo> list = gemBag.GetBag();
        list.Add(gemInfo);
        gemBag.SetBagInfo(list);
        RefreshGemBag();
        // 扣除水晶
        if(Info.jAccountInfo != null)
        {
            textForgeMoney.text = STR.Get("UI24166", Info.jAccountInfo.m_nGemCrystal.ToString());
        }        
        PageMgr.AddSystemMessage(STR.Get("UI24163"));
    }

    /// <summary>
    /// Only deselects the previous element and records targetID; highlighting the new element is
    /// left to the caller, as in InitForgeInfo. Passing the current ID does nothing.
    /// </summary>
    public void GemForgeSelected(int targetID)
    {
        if (curSelectForgeID == targetID)
        {
            return;
        }

        GemForgeElt curSelected = null;
        forgeEltDict.TryGetValue(curSelectForgeID, out curSelected);
        if (curSelected != null)
        {
            curSelected.OnSelected(false);
        }
        curSelectForgeID = targetID;
    }

    private void ShowForgeWidget(bool show)
    {
        objForge.SetActive(show);
    }

    void InitForgeWidget()
    {
        // Smart.IN enters Obj_Forge, so the CHILD paths that follow are relative to it until the
        // matching Smart.OUT.
        objForge = Smart.IN("Board/Obj_Forge").gameObject;
        // Scroll
        scrollForge = Smart.CHILD("ScrollView").GetComponent<UnityEngine.UI.ScrollRect>();
        rtForgeContent = Smart.CHILD("ScrollView/Viewport/Content").GetComponent<UnityEngine.RectTransform>();
        // 持有的钱数
        textForgeMoney = Smart.CHILD("Text_Money").GetComponent<UnityEngine.UI.Text>();
        // 锻造按钮
        btnForge = Smart.CHILD("Btn_Forge").GetComponent<UnityEngine.UI.Button>();
        btnForge.onClick.AddListener(() => { this.OnClickForge(); });
        // 获得content高度
        contentHeight = rtForgeContent.rect.size.y;
        Smart.OUT();
    }

    private void OnClickForge()
    {
        // 发送锻造指令
        if (curSelectForgeID != -1)
        {
            // Nothing is sent unless a recipe is selected and its GemMake_config exists; the ID is
            // sent narrowed to short.
            var cfgGemForge = ConfigMgr.getInstance().getByEntry<FastBuf.GemMake_config>(curSelectForgeID);
            if (cfgGemForge != null)
            {
                FenviDex.JNetClient.Obj.RequestGemForge((short)cfgGemForge.GemMakeID);
            }
        }
    }

    private void InitForgeInfo()
    {
        System.Collections.ArrayList cfgGemForges = ConfigMgr.getInstance().getList<FastBuf.GemMake_config>();
        // 动态创建elt
        int i = 0;
        // Creates one element per GemMake_config in list order and selects the first one. i
        // advances for every config, so element positions follow list order.
        foreach (FastBuf.GemMake_config cfgGemForge in cfgGemForges)
        {
            GemForgeElt elt = this.CreateGemForgeElt(i, cfgGemForge.GemMakeID, rtForgeContent);
            if (elt != null)
            {
                forgeEltDict.Add(cfgGemForge.GemMakeID, elt);
                if (i == 0)
                {
                    forgeEltDict[cfgGemForge.GemMakeID].OnSelected(true);
                    this.GemForgeSelected(cfgGemForge.GemMakeID);
                }
            }
            ++i;
        }
        // 重置content高度
        float height = forgeEltDict.Count * forgeEltGap + 15;
        rtForgeContent.SetSizeWithCurrentAnchors(
                UnityEngine.RectTransform.Axis.Vertical,
                UnityEngine.Mathf.Max(height, contentHeight));
        // The scroll position is set through PerformAfterSeconds with zero delay rather than
        // directly. A value of 1 is the top of a ScrollRect.
        PerformAfterSeconds(0, () => { scrollForge.verticalNormalizedPosition = 1; });

        // 显示玩家现持有钥粒
        if (Info.jAccountInfo != null)
        {
            textForgeMoney.text = STR.Get("UI24166", Info.jAccountInfo.m_nGemCrystal.ToString());
        }
    }

    private GemForgeElt CreateGemForgeElt(int index, int gemForgeID, UnityEngine.RectTransform parentTrans)
    {
        // Returns null when there is no parent, and InitForgeInfo skips such entries.
        if (parentTrans == null)
        {
            return null;
        }

        UnityEngine.GameObject go = ContainerSys.ContainerMonitor.Instantiate<UnityEngine.GameObject>(UIContainer.single.Get("GemForgeElt"));
        go.name = "GemForgeElt_" + index;
        UnityEngine.RectTransform rectTrans = go.GetComponent<UnityEngine.RectTransform>();
        rectTrans.SetParent(parentTrans);
        UtilSys.JUtil.InitTransform(rectTrans);
        rectTrans.anchorMax = UnityEngine.Vector2.one * 0.5f;
        rectTrans.anchorMax = UnityEngine.Vector2.one * 0.5f;

        // 由于顶对齐 anchor.pivot已经为（0.5, 1），所以设置坐标时等同于以（0.5, 1）为原点的坐标；
        // 而ScrollView的content区域的锚点也是（0.5, 1），所以rect（content）相对于其parent的坐标和article相对于rect（content）的坐标均为0，
        // 则article的anchoredPosition即位相对于parent（Mask）的坐标，算出（0.5， 1）为原点的偏移即为anchoredPosition
        UnityEngine.Vector2 anchoredPosition = new UnityEngine.Vector2(0, 222 - index * forgeEltGap);
        // Rows step down by forgeEltGap from y = 222: index 0 sits at 222 and index 2 at 222 - 180
        // = 42.
        rectTrans.anchoredPosition = anchoredPosition;
        GemForgeElt elt = go.GetComponent<GemForgeElt>();
        elt.SetGemForgeInfo(gemForgeID);
        return elt;
    }
    #endregion

    #region 宝石镶嵌
    public void GemImplantCallBack(LJGemstoneInfo gemInfo)
    {
        // Picks the first rabbet, in rabbetEltDict enumeration order, whose GemImplantType equals
        // the gem's GemType and that is empty and unlocked. With no match, or no Gem_config, only
        // the UI24152 message is shown; otherwise an equip request carries the rabbet ID as short
        // and the gem ID.
        FastBuf.Gem_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(gemInfo.ConfigId);
        int rabbetID = -1;
        if (cfg != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, GemRabbetElt> aimPair in rabbetEltDict)
            {
                GemRabbetElt rabbetElt = aimPair.Value;
                if (rabbetElt.GemImplantType == cfg.GemType && rabbetElt.ImplantedGem == null && !rabbetElt.IsRabbetLock)
                {
                    rabbetID = rabbetElt.GemRabbetID;
                    break;
                }
            }
        }

        if (rabbetID == -1)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24152"));
        }
        else
        {
            FenviDex.JNetClient.Obj.GemEquip_REQ((short)rabbetID, gemInfo.Id);
        }
    }

    public void SetGemsDict(System.Collections.Generic.Dictionary<short, LJGemstoneInfo> dict)
    {
        // A null dict is ignored, leaving the previous gemDict and sockets as they were; otherwise
        // the sockets and totals are redrawn at once.
        if (dict != null)
        {
            gemDict = dict;
            this.RefGemInRabbet();
            // 更新数据
        }
    }

    public void GemRecycleSucced(long gemID)
    {
        // 删除缓存
        var bagInfo = Info.jGemBag.GetBag();
        LJGemstoneInfo recycleInfo = null;
        foreach (var info in bagInfo)
        {
            if (info.Id == gemID)
            {
                recycleInfo = info;
                // The loop breaks right after Remove, because continuing a foreach over a List
                // that has just been changed would throw.
                bagInfo.Remove(info);
                break;
            }
        }
        // The bag is written back even when no gem matched.
        Info.jGemBag.SetBagInfo(bagInfo);

        this.RefreshGemBag();
        if (Info.jAccountInfo != null)
        {
            textForgeMoney.text = STR.Get("UI24166", Info.jAccountInfo.m_nGemCrystal.ToString());
        }
        PageMgr.AddSystemMessage(STR.Get("UI24154"));
    }

    // 镶嵌成功回调 rabbetID为宝石插槽ID
    public void ImplantGemSucced(short rabbetID, long gemID)
    {
        // 删除缓存
        var bagInfo = Info.jGemBag.GetBag();
        LJGemstoneInfo compInfo = null;
        // Same removal as in GemRecycleSucced, with break right after Remove.
        foreach (var info in bagInfo)
        {
            if (info.Id == gemID)
            {
                compInfo = info;
                bagInfo.Remove(info);
                break;
            }
        }
        Info.jGemBag.SetBagInfo(bagInfo);

        // 插槽更新宝石
        if (compInfo != null)
        {
            // rabbetEltDict must hold rabbetID and gemDict must not: the indexer throws on a
            // missing key and Add throws on a duplicate. When the gem was not in the bag nothing
            // is implanted, but Refresh and the message still run.
            rabbetEltDict[rabbetID].ImplantGem(compInfo);
            gemDict.Add(rabbetID, compInfo);
            Info.jGemBag.EquipedGemsInTattoo = gemDict;
        }
        this.Refresh();
        PageMgr.AddSystemMessage(STR.Get("UI24153"));
    }

    // 卸载宝石成功回调 rabbetID为宝石插槽ID
    public void UnloadGemSucced(short rabbetID, long gemID)
    {
        // 插槽更新宝石
        GemRabbetElt rabbetElt = null;
        // The socket element is emptied and deselected whenever it exists, whatever gemDict holds.
        rabbetEltDict.TryGetValue(rabbetID, out rabbetElt);
        if (rabbetElt != null)
        {
            rabbetElt.RemoveGem();
            rabbetElt.Slected(false);
        }
        LJGemstoneInfo gemInfo = null;
        gemDict.TryGetValue(rabbetID, out gemInfo);
        // The gem returns to the bag only when the stored gem's Id equals gemID, so a mismatched
        // gemID adds nothing to the bag.
        if (gemInfo != null && gemInfo.Id == gemID)
        {
            gemDict.Remove(rabbetID);
            Info.jGemBag.EquipedGemsInTattoo = gemDict;
            // 若镶嵌的宝石ID与请求卸载的一致，则清除并缓存
            var bagInfo = Info.jGemBag.GetBag();
            bagInfo.Add(gemInfo);

            Info.jGemBag.SetBagInfo(bagInfo);
        }
        this.Refresh();
        PageMgr.AddSystemMessage(STR.Get("UI24156"));
    }

    /// <summary>
    /// Ignores -1 and the current ID. Otherwise it deselects the previous rabbet element and stores
    /// the new ID, leaving the new element's highlight to the caller.
    /// </summary>
    public void RabbetSelected(int rabbetID)
    {
        if (rabbetID == selectedRabbetID)
        {
            return;
        }
        if (rabbetID != -1)
        {
            GemRabbetElt rabbetElt = null;
            rabbetEltDict.TryGetValue(selectedRabbetID, out rabbetElt);
            if (rabbetElt != null)
            {
                rabbetElt.Slected(false);
            }
            selectedRabbetID = rabbetID;
        }
    }
    #endregion

    private void ShowTattooWidget(bool show)
    {
        // Both tattoo panels are shown or hidden together.
        objBag2.gameObject.SetActive(show);
        objImplant.gameObject.SetActive(show);
    }

    UnityEngine.GameObject objBag2;
    UnityEngine.GameObject objImplant;
    void InitWidgetTattoo()
    {
        // Two nested Smart.IN calls enter Board and then the ScrollView, and the two Smart.OUT
        // calls at the end leave both.
        Smart.IN("Board");
        objBag2 = Smart.CHILD("BagBG2").gameObject;
        // Every Text under BagBG2, in hierarchy order, becomes a stat line for RefGemProperty.
        textPropertyArray = objBag2.GetComponent<UnityEngine.Transform>().GetComponentsInChildren<UnityEngine.UI.Text>();
        // objImplant
        objImplant = Smart.CHILD("Obj_GemImplant").gameObject;
        textGemLv = Smart.CHILD("Obj_GemImplant/Text_PerLv").GetComponent<UnityEngine.UI.Text>();
        // tattooScroll
        tattooScroll = Smart.IN("Obj_GemImplant/ScrollView").GetComponent<UnityEngine.UI.ScrollRect>();

        rtContent = Smart.CHILD("Viewport/Content").GetComponent<UnityEngine.RectTransform>();
        // The row already in the scene serves as the first row and as the clone source in
        // InitTattoo, and its position anchors all rows.
        objTattoo = Smart.CHILD("Viewport/Content/GemImplantTatooElt").gameObject;
        if (objTattoo != null)
        {
            tattooStartPos = objTattoo.GetComponent<UnityEngine.RectTransform>().anchoredPosition;
        }

        Smart.OUT();
        Smart.OUT();
    }

    /// <summary>
    /// Rows come from MagicLinesStone_config. A new row starts whenever TattooingType differs from
    /// the previous entry, so entries of one type must be adjacent to share a row. Each entry then
    /// adds one rabbet under the latest row.
    /// </summary>
    void InitTattoo()
    {
        openedRabbetNum = 0;
        System.Collections.ArrayList infoList = ConfigMgr.getInstance().getList<FastBuf.MagicLinesStone_config>();
        int curTatooID = -1;
        int tanntooIndex = 0;
        System.Collections.Generic.List<UnityEngine.RectTransform> tattooEltTransList = new System.Collections.Generic.List<UnityEngine.RectTransform>();
        rabbetEltDict.Clear();
        UnityEngine.GameObject tattooTemplate = null;
        float totalHeight = 0;
        foreach (FastBuf.MagicLinesStone_config ti in infoList)
        {
            // Row n sits at tattooStartPos.y - n * 67, so the third row (n = 2) is 134 below the
            // first.
            if (curTatooID != ti.TattooingType)
            {
                curTatooID = ti.TattooingType;
                // 计算多Tattoo插槽位置
                UnityEngine.Vector2 pos = new UnityEngine.Vector2(tattooStartPos.x, tattooStartPos.y - tanntooIndex * tattooGap);
                // 创建一个new TattooSlot
                if (objTattoo != null)
                {
                    UnityEngine.GameObject tattoo = null;
                    // The first row reuses objTattoo, but an untouched copy is taken before that
                    // row is moved and renamed, and later rows are cloned from the copy. The copy
                    // is destroyed after the loop.
                    if (tanntooIndex == 0)
                    {
                        tattoo = objTattoo;
                        tattooTemplate = ContainerSys.ContainerMonitor.Instantiate<UnityEngine.GameObject>(objTattoo);
                    }
                    else
                    {
                        tattoo = ContainerSys.ContainerMonitor.Instantiate<UnityEngine.GameObject>(tattooTemplate);
                    }
                    tattoo.name = "TattooElt_" + (tanntooIndex + 1);
                    UnityEngine.RectTransform recTrans = tattoo.GetComponent<UnityEngine.RectTransform>();
                    recTrans.SetParent(rtContent);
                    UtilSys.JUtil.InitTransform(recTrans);
                    recTrans.anchoredPosition = pos;

                    UnityEngine.UI.Text name = recTrans.FindChild("Text_TatooName").GetComponent<UnityEngine.UI.Text>();
                    // The row title uses the UI24133 text with a number that starts at 1.
                    name.text = STR.Get("UI24133", (tanntooIndex + 1).ToString());
                    tattooEltTransList.Add(recTrans);
                }

                tanntooIndex++;
            }

            // When objTattoo is missing no rows exist, and this check skips the rabbets instead of
            // indexing an empty list.
            if (tanntooIndex > 0 && tattooEltTransList.Count >= tanntooIndex)
            {
                UnityEngine.RectTransform curTatooTrans = tattooEltTransList[tanntooIndex - 1];
                GemRabbetElt rabbet = this.CreateRabbetElt(ti.GemPlace, curTatooTrans, ti.GemSlotID);
                rabbetEltDict.Add(ti.GemSlotID, rabbet);
                if (!rabbet.IsRabbetLock)
                {
                    openedRabbetNum++;
                }
            }
        }
        UnityEngine.Object.Destroy(tattooTemplate);
        // For example, 3 rows give 3 * 67 = 201, which the Max raises to 403.
        totalHeight = tattooEltTransList.Count * tattooGap;
        // 重设Content高度
        rtContent.SetSizeWithCurrentAnchors(
                UnityEngine.RectTransform.Axis.Vertical,
                UnityEngine.Mathf.Max(totalHeight, 403));
        PerformAfterSeconds(0, () => { tattooScroll.verticalNormalizedPosition = 1; });
    }

    // 设置宝石到对应的孔
    void RefGemInRabbet()
    {
        // Implants each gemDict entry into the element with the same rabbet ID, skipping keys not
        // below rabbetEltDict.Count, and sums their GemLv. The average divides by openedRabbetNum,
        // not by the number of gems: levels 3 and 5 with 4 opened rabbets show 2.
        int sumLv = 0;
        foreach (System.Collections.Generic.KeyValuePair<short, LJGemstoneInfo> aimPair in gemDict)
        {
            if(aimPair.Key < rabbetEltDict.Count)
            {
                rabbetEltDict[aimPair.Key].ImplantGem(aimPair.Value);
                var cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(aimPair.Value.ConfigId);
                if (cfg != null)
                {
                    sumLv += cfg.GemLv;
                }
            }
        }
        // 刷新宝石提供属性
        RefGemProperty();
        // 刷新平均等级
        textGemLv.text = STR.Get("UI24170", ((float)sumLv / (float)openedRabbetNum).ToString());
    }

    private void RefGemProperty()
    {
        System.Collections.Generic.Dictionary<JClass.LJAttrTypeEnum, float> curPropertyDict = new System.Collections.Generic.Dictionary<JClass.LJAttrTypeEnum, float>();
        foreach (System.Collections.Generic.KeyValuePair<short, LJGemstoneInfo> aimPair in gemDict)
        {
        }
        // Each visible Text gets the STR.Get format for its attribute, filled with the value from
        // curPropertyDict. TryGetValue leaves 0 for any attribute the dictionary lacks.
        int curIndex = 0;
        foreach (UnityEngine.UI.Text text in textPropertyArray)
        {
            bool isShow = curIndex < propertyShowArray.Length;
            if (isShow)
            {
                float curValue = 0;
                JClass.LJAttrTypeEnum curEnum = propertyShowArray[curIndex];
                curPropertyDict.TryGetValue(curEnum, out curValue);
                text.text = STR.Get(ConfigMgrHelper.GetGemPropertyText(curEnum), curValue.ToString());
            }
            text.gameObject.SetActive(isShow);
            curIndex++;
        }
    }

    private GemRabbetElt CreateRabbetElt(int index, UnityEngine.RectTransform parentTrans, int tattooID)
    {
        UnityEngine.GameObject go = ContainerSys.ContainerMonitor.Instantiate<UnityEngine.GameObject>(UIContainer.single.Get("GemRabbetElt"));
        go.name = "Rabbet" + index;
        UnityEngine.RectTransform rectTrans = go.GetComponent<UnityEngine.RectTransform>();
        rectTrans.SetParent(parentTrans);
        UtilSys.JUtil.InitTransform(rectTrans);

        // Rabbets sit 80 apart from gemRabbetPos (zero) by GemPlace: place 1 at x = 0 and place 3
        // at x = 160. The third argument goes on to SetGemRabbetInfo; InitTattoo supplies
        // GemSlotID.
        UnityEngine.Vector2 anchoredPosition = gemRabbetPos + new UnityEngine.Vector2((index - 1) * 80, 0);
        rectTrans.anchoredPosition = anchoredPosition;
        GemRabbetElt elt = go.GetComponent<GemRabbetElt>();
        elt.SetGemRabbetInfo(tattooID);
        return elt;
    }

    private System.Collections.Generic.List<GemInBagWrapper> Gems = new System.Collections.Generic.List<GemInBagWrapper>();
    int gemSelected = -1;
    /// <summary>
    /// A toggle reports both turning on and turning off. Turning on records the tab unless it is
    /// already current; turning off keeps curPageType and hides both panels. The checkmark at
    /// tabType - 1 follows open, matching the index + 1 mapping in Awake.
    /// </summary>
    private void OnTabChange(GemPageType tabType, bool open)
    {
        if (open)
        {
            if (tabType == curPageType)
            {
                return;
            }
            curPageType = tabType;
        }
        this.objToggleBgs[(int)tabType - 1].gameObject.SetActive(open);
        ShowTattooWidget(open && curPageType == GemPageType.Tattoo);
        ShowForgeWidget(open && curPageType == GemPageType.Forge);
    }

    UnityEngine.UI.Toggle[] toggles;
    UnityEngine.GameObject[] objAlarms;
    UnityEngine.GameObject[] objToggleBgs;
    protected override void Awake()
    {
        base.Awake();

        obj = this;

        this.ShowConmonFrame(true);
        this.SetCommonFrameInfo(STR.Get("UI21445"), "Dynamic_MainBg_Active");

        Smart.BeginSearch(this);

        Smart.IN("Board");
        toggles = Smart.IN("Tabs").GetComponentsInChildren<UnityEngine.UI.Toggle>();
        // objAlarms and objToggleBgs run parallel to toggles; a null toggle leaves its slots null
        // but still advances i.
        objAlarms = new UnityEngine.GameObject[toggles.Length];
        objToggleBgs = new UnityEngine.GameObject[toggles.Length];
        int i = 0;
        foreach(UnityEngine.UI.Toggle toggle in toggles)
        {
            if(toggle != null)
            {
                // index is copied on each iteration and tabType is computed from it, so each
                // lambda keeps its own tab: toggle 0 maps to tab value 1.
                var index = i;
                GemPageType tabType = (GemPageType)(index + 1);
                // 事件绑定
                toggle.onValueChanged.AddListener((bool open) => { this.OnTabChange(tabType, open); });
                UnityEngine.Transform tTran = toggle.transform;
                objAlarms[i] = tTran.FindChild("AlarmIcon").gameObject;
                objToggleBgs[i] = tTran.FindChild("Checkmark").gameObject;
            }
            i++;
        }
        toggles[0].isOn = true;
        Smart.OUT();
        Smart.OUT();

        // The widget lookups must run before InitTattoo and InitForgeInfo, which place elements
        // under rtContent and rtForgeContent and read tattooStartPos and contentHeight.
        this.InitWidgetTattoo();
        this.InitForgeWidget();

        this.InitTattoo();
        this.InitForgeInfo();

        // Panel visibility is finally set from curPageType.
        this.ShowTattooWidget(curPageType == GemPageType.Tattoo);
        this.ShowForgeWidget(curPageType == GemPageType.Forge);
    }

    protected override void Start()
    {
        base.Start();

        // The bag is requested, then drawn at once from whatever Info.jGemBag holds at this point.
        FenviDex.JNetClient.Obj.RequestGemBagInfo_REQ();

        Init();
    }

    protected override void OnDestroy()
    {
        // Bag elements are destroyed before the base teardown.
        foreach (GemInBagWrapper gem in this.Gems)
        {
            gem.Release();
        }
        base.OnDestroy();

        // clear singleton
        if (PageGem.obj == this)
            PageGem.obj = null;
    }

    void Init()
    {
        this.RefreshGemBag();
    }

    private void CheckAlarmIcon()
    {
        // Only the first tab's alarm is updated here, from GemAlarmCheck.
        objAlarms[0].SetActive(Info.jGemBag.GemAlarmCheck());
    }

    /// <summary>
    /// Marks the new element and unmarks the previous one, each only when its index is within Gems.
    /// -1 and the current index are ignored.
    /// </summary>
    public void GemInBagSelected(int selectedID)
    {
        if (selectedID == this.gemSelected)
        {
            return;
        }
        if (selectedID != -1)
        {
            if (selectedID < this.Gems.Count)
            {
                this.Gems[selectedID].OnSelected(true);
            }
            if (this.gemSelected != -1 && this.gemSelected < this.Gems.Count)
            {
                this.Gems[this.gemSelected].OnSelected(false);
            }
            this.gemSelected = selectedID;
        }
    }

    public void Refresh()
    {
        // Rebuilds the bag grid, then reapplies the socket gems, the average level and the stats.
        this.RefreshGemBag();
        RefGemInRabbet();
    }

    public void RefreshGemBag()
    {
        // Every bag element is destroyed and recreated from Info.jGemBag on each call, in SortGems
        // order.
        foreach (GemInBagWrapper gem in this.Gems)
        {
            gem.Release();
        }
        this.Gems = new System.Collections.Generic.List<GemInBagWrapper>();
        System.Collections.Generic.List<LJGemstoneInfo> CurInfos = Info.jGemBag.GetBag();
        // 按照配置ID给宝石排序
        CurInfos.Sort(this.SortGems);
        UnityEngine.Transform gemParent = Any.CHILD(base.transform, "Board/GemBag/GemsScroll/Viewport/Content");
        UnityEngine.Transform scview = Any.CHILD(base.transform, "Board/GemBag/GemsScroll");
        float height = 10;
        float h = 0;
        for (int i = 0; i < CurInfos.Count;i++)
        {
            UnityEngine.GameObject e = ContainerSys.ContainerMonitor.Instantiate<UnityEngine.GameObject>(UIContainer.single.Get("GemBagElt"));
            // Four per row, so i = 5 is column 1, row 1. With a width of 80, item_size = 50 and x
            // = 50 + 90 * 1 = 140, while y goes down from -50 by 10 plus the element height per
            // row.
            int posNumInOne = i % 4;
            int PerRankNum = i / 4;
            UnityEngine.RectTransform p = e.transform as UnityEngine.RectTransform;
            p.SetParent(gemParent);
            UtilSys.JUtil.InitTransform(p);
            float item_size = 10 + p.rect.width / 2;
            p.anchoredPosition = new UnityEngine.Vector2(item_size + (10 + p.rect.width) * posNumInOne, (-1) * item_size - (10 + p.rect.height) * PerRankNum); // x, -y
            GemInBagWrapper gemInBagWrapper = new GemInBagWrapper();
            gemInBagWrapper.Init(e.transform);
            gemInBagWrapper.FillData(CurInfos[i], i);
            this.Gems.Add(gemInBagWrapper);
            // h ends as 10 plus the width of the last element, and stays 0 for an empty bag.
            h = 10 + p.rect.width;
        }
        // The row count rounds up: 9 gems give 3 rows, so with h = 90 the height is 10 + 270 =
        // 280, which the 520 minimum below then raises.
        height += (CurInfos.Count % 4 == 0? CurInfos.Count/4: CurInfos.Count/4+1) * h; 
        
        ((UnityEngine.RectTransform)gemParent).SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, UnityEngine.Mathf.Max(520, height));
        PerformAfterSeconds(0, () => { scview.gameObject.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1; });
        CheckAlarmIcon();
    }

    /// <summary>
    /// Reuses an open PopupGemInfo through PageGemInfo.obj or opens a new one, then passes the
    /// display type, the gem and the rabbet ID (-1 by default).
    /// </summary>
    public void OpenGemInfoPage(GemInfoDisPlayType type, LJGemstoneInfo CurInfo, int rabbetID = -1)
    {
        PageGemInfo ui;
        if (PageGemInfo.obj == null)
            ui = (PageGemInfo)PageMgr.Add("PopupGemInfo");
        else
            ui = PageGemInfo.obj;
        ui.SetGemInfo(type, CurInfo, rabbetID);
    }

    /// <summary>
    /// Orders by ConfigId descending, so 105 sorts before 101; equal IDs compare as 0.
    /// </summary>
    private int SortGems(LJGemstoneInfo left, LJGemstoneInfo right)
    {
        if (left.ConfigId > right.ConfigId)
        {
            return -1;
        }
        else if (left.ConfigId == right.ConfigId)
        {
            return 0;
        }
        return 1;
    }
}

/*
 * Popup for recycling gems in bulk by grade. On Start it creates four choice items for types 1 to
 * 4; each item toggles its type in the public typeIntList and calls ClickItemCallback. The recycle
 * button stays grey and disabled while that list is empty. On click, GenerateSelectForgeList
 * collects the uids of bag items whose Gem_config GemEvo is in the list and sends them in one
 * request; with no match it shows a message and closes. The items reach the popup through the
 * static obj, which OnEnable sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using FenviDex;

public class PopupEquipForgeFastResolve : PageTiny {
	
	public static PopupEquipForgeFastResolve obj;
	
    protected UnityEngine.UI.Button Close;
    protected UnityEngine.UI.Text txt_title;
    protected UnityEngine.UI.Text txt_desc;
    protected UnityEngine.UI.ScrollRect scrollRect;
    protected UnityEngine.UI.GridLayoutGroup gridContent;
    protected UnityEngine.UI.Button btn_recycle;

    /// <summary>
    /// Holds the int values of the selected ItemType entries, 1 to 4, compared against GemEvo:
    /// selecting type 2 matches gems with GemEvo 2.
    /// </summary>
    public List<int> typeIntList = new List<int>();
    public List<long> selectedEquipForgeUids = new List<long>();

    protected override void Awake()
    {
		base.Awake();
        ShowConmonFrame(false);
        Close = transform.Find("Close").GetComponent<UnityEngine.UI.Button>();
        txt_desc = transform.Find("Board/Info/txt_desc").GetComponent<UnityEngine.UI.Text>();
        txt_title = transform.Find("Board/Title/Text").GetComponent<UnityEngine.UI.Text>();
        scrollRect = transform.Find("Board/Info/ScrollView").GetComponent<UnityEngine.UI.ScrollRect>();
        gridContent = transform.Find("Board/Info/ScrollView/Viewport/Content").GetComponent<UnityEngine.UI.GridLayoutGroup>();
        btn_recycle = transform.Find("Board/Info/btn_recycle").GetComponent<UnityEngine.UI.Button>();

        btn_recycle.onClick.AddListener(() =>
        {
            OnClickRecycle();
        });
        Close.onClick.AddListener(() =>
        {
            PageMgr.RemoveTop(this);
        });
    }

    public void OnClickRecycle()
    {
        GenerateSelectForgeList();
        if (selectedEquipForgeUids.Count <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25677"), string.Empty, string.Empty, string.Empty);
            PageMgr.RemoveTop(this);
            return;
        }
        JNetClient.Obj.RequestGemRecycle(selectedEquipForgeUids);
    }

    public void InitItemList()
    {
        // i runs from 1 to 4 to match the ItemType values. Init must run before FillItemData
        // because it finds the child references that FillItemData uses.
        for (int i = 1; i < 5; i++)
        {
            GameObject itemObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopupEquipForgeFastResolveItem"));
            itemObj.transform.SetParent(gridContent.transform);
            itemObj.name = "item_" + i;
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            PopupEquipForgeFastResolveItem item = itemObj.GetComponent<PopupEquipForgeFastResolveItem>();
            if (item != null)
            {
                item.Init();
                item.FillItemData((PopupEquipForgeFastResolveItem.ItemType)i);
            }
        }
    }

    public void ShowPanel()
    {
        InitItemList();
        txt_title.text = STR.Get("UI25673");
        txt_desc.text = STR.Get("UI25668");
        btn_recycle.GetComponentInChildren<Text>().text = STR.Get("UI25673");
        RefreshBtnState();
    }

    public void GenerateSelectForgeList()
    {
        // The list is cleared each time so repeated clicks do not carry over uids; bag items with
        // no Gem_config entry are skipped.
        selectedEquipForgeUids.Clear();
        List<UnitEquipItem> itemList = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
        foreach (UnitEquipItem item in itemList)
        {
            Gem_config gemCon = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
            if (gemCon == null)
                continue;
            if (typeIntList.Contains(gemCon.GemEvo))
            {
                selectedEquipForgeUids.Add(item.UnioId);
            }
        }
    }

    public void ClickItemCallback()
    {
        RefreshBtnState();
    }

    public void RefreshBtnState()
    {
        if (typeIntList.Count <= 0)
        {
            btn_recycle.interactable = false;
            // Disabling creates a new grey material each time; enabling sets the material back to
            // null, which restores the default look.
            btn_recycle.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
            btn_recycle.GetComponent<ButtonEffect>().enabled = false;
        }
        else
        {
            btn_recycle.interactable = true;
            btn_recycle.GetComponent<ButtonEffect>().enabled = true;
            btn_recycle.GetComponent<Image>().material = null;
        }
    }

    protected override void Start()
    {
		base.Start();
        ShowPanel();
    }

    protected override void OnDestroy()
    {
		base.OnDestroy();
		
		// The check keeps a newer instance registered when an older one is destroyed.
		if (obj == this)
		{
			obj = null;
		}
    }
	
	private void OnEnable()
	{
		obj = this;
	}
}

/*
 * Confirmation popup for a foundry item. ShowSuit shows the first reward and a row of cost slots,
 * and stores the command FoundryItem plus the id. The yes button runs that stored command, while
 * close and no run close_page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ToolExtands;

public class SuitComfireBox : PageTiny
{

    public SwapElt reward;
    public Button close, yes, no;
    public GridLayoutGroup gird;

    public string cmd;

    protected override void Awake()
    {
        base.Awake();

        close.onClick.AddListener(() =>
        {
            ExcuteCommand("close_page");
        });

        no.onClick.AddListener(() =>
        {
            ExcuteCommand("close_page");
        });

        // The listener reads cmd at click time, so it runs whatever the latest ShowSuit stored.
        yes.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
        });
    }
    private void Update()
    {

    }

    protected override void Start()
    {
        base.Start();
        // Hides the shared page frame once, after base setup.
        ShowConmonFrame(false);
    }

    public void ShowSuit(int foundryID, List<JClass.JRewardInfo> reward,List<JClass.JRewardInfo> cost)
    {
        cmd = "FoundryItem," + foundryID;
        // 显示道具
        DynamicSlot ds = transform.FindChild<DynamicSlot>("rewarditem");
        // reward must hold at least one entry; only the first is shown, and it is display-only.
        ds.SetRewardInfo(reward[0], false);
        ds.SetBtnEnable(false);
        //显示花费
        for (int i = 0; i < cost.Count; i++)
        {

            GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_active_common_reward_item"));
            obj.name = "objRewarItem_" + i;
            RectTransform itemTrans = (RectTransform)obj.transform;
            itemTrans.SetParent(gird.transform);
            // 初始化rectTransform
            UtilSys.JUtil.InitTransform(itemTrans);
            itemTrans.anchorMin = new Vector2(0.5f, 1f);
            itemTrans.anchorMax = new Vector2(0.5f, 1f);
            
            // Cost slots sit in a row starting at x -130 with an 18-unit gap: a width of 100 gives
            // -130, -12 and 106.
            float _x = -130+ i * (itemTrans.rect.width + 18);
            float _y = -46;
            itemTrans.anchoredPosition = new Vector2(_x, _y);

            GameObject gObj = obj.transform.FindChild("slot_item").gameObject;
            if (gObj != null)
            {
                DynamicSlot _itemSolt = gObj.GetComponent<DynamicSlot>();
                if (_itemSolt != null)
                {
                    // 设置为只能显示tooltip
                    _itemSolt.SetRewardInfo(cost[i], false);
                }
                _itemSolt.SetBtnEnable(false);
            }
        }
    }
    
}

/*
 * Row that offers one gem-forging recipe. FillData looks up a GemMake_config by id and draws its
 * frame, icon, name and crystal cost. The forge button sends that recipe's GemMakeID to the
 * network client as a forge request. The id is kept in forgeId so the click handler can reload the
 * same config.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmithyEquipForgeItem : MonoBehaviour
{

    /// <summary>
    /// Defaults to 0, not -1, so a row that was never filled still passes the click check and looks
    /// up entry 0.
    /// </summary>
    [HideInInspector]
    public int forgeId;

    private Image img_frame;
    private Image img_icon;
    private Image img_frame_box;
    private Text txt_name;

    private MoneyInfo money_cost;
    private Button btnForge;

    public void Awake()
    {
        img_frame = transform.Find("img_icon_frame").GetComponent<Image>();
        img_icon = transform.Find("img_icon").GetComponent<Image>();
        img_frame_box = transform.Find("img_icon_frame_box").GetComponent<Image>();
        txt_name = transform.Find("txt_name").GetComponent<Text>();
        money_cost = transform.Find("CostMoney").GetComponent<MoneyInfo>();
        btnForge = transform.Find("BtnForge").GetComponent<Button>();
        btnForge.onClick.AddListener(() =>
        {
            this.OnClickBtnForge();
        });


    }
     
    public void FillData(int forgeId)
    {
        this.forgeId = forgeId;
        FastBuf.GemMake_config temp = ConfigMgr.getInstance().getByEntry<FastBuf.GemMake_config>(forgeId);
        if (temp != null)
        {
            ContainerSys.TexContainer.single.SetSprite(temp.Frame, img_frame);
            img_frame.gameObject.SetActive(true);
            ContainerSys.TexContainer.single.SetSprite(temp.Icon, img_icon);
            // The inner key is built by offset: GemMakeID 3 gives "UI25418". Its text is then
            // passed as the argument to STR.Get for "UI24161".
            txt_name.text = STR.Get("UI24161", STR.Get("UI" + (25415 + temp.GemMakeID)));
            money_cost.SetMoneyInfo(JClass.EMoneyType.eGemCrystal, temp.ExpendCount, STR.Get("UI0038"));
        }
    }

    /// <summary>
    /// 点击熔炼按钮
    /// </summary>
    public void OnClickBtnForge()
    {
        // Rereads the config on each click and sends nothing if the entry is missing. GemMakeID is
        // cast to short, so only values up to 32767 go out unchanged.
        if (forgeId != -1)
        {
            FastBuf.GemMake_config temp = ConfigMgr.getInstance().getByEntry<FastBuf.GemMake_config>(forgeId);
            if (temp != null)
            {
                FenviDex.JNetClient.Obj.RequestGemForge((short)temp.GemMakeID);
            }
        }
    }
}

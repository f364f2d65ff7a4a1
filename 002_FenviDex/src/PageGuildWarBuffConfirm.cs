/*
 * Lists the donors for one buff. PageGuildWarBuff opens this popup and calls SendREQ. The waiting
 * indicator stays up until SetInfo receives the list, which it lays out in two columns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using ContainerSys;
using FastBuf;
using JClass;

public class PageGuildWarBuffConfirm : PageTiny
{
    public static PageGuildWarBuffConfirm obj;

    public GameObject objWaiting;
    public RectTransform rtScrollRect;
    public Text textTitle;

    public void SendREQ(byte byBuffIdx)
    {
        FenviDex.JNetClient.Obj.GWarDonateList_REQ(byBuffIdx);
    }
    public void SetInfo(byte byBuffIdx, List<JGWarDonateInfo> listGWarDonate)
    {
        objWaiting.SetActive(false);

        GuildWarBuff_config buff_config = ConfigMgrHelper.GetGuildWarBuffConfigInfo(byBuffIdx);

        // With no config, the waiting indicator is hidden but nothing is drawn.
        if (null == buff_config)
            return;

        textTitle.text = buff_config.Name;

        // The first row starts 10 below half the scroll area's height.
        float fStartY = rtScrollRect.rect.height / 2f - 10f;
        float fWholeSize = 0f;
        for(int i = 0; i < listGWarDonate.Count; ++i)
        {
            float offsetXByTwo = 10f;
            GameObject objElt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildWarBuffConfirmElt"));
            objElt.name = "Elt" + i.ToString();

            GuildWarBuffConfirmElt element = objElt.GetComponent<GuildWarBuffConfirmElt>();
            element.SetInfo(byBuffIdx, listGWarDonate[i]);

            RectTransform rtElt = (RectTransform)objElt.transform;
            rtElt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(rtElt);
            // Even indices go in the left column at -320 and odd ones in the right at 290, with
            // row i/2. With a height of 80, items 2 and 3 sit 90 below items 0 and 1.
            float offsetX = (i % 2 == 0) ? -320f : 290f;
            float offsetY = -fStartY - ((i / 2) * (rtElt.rect.height + offsetXByTwo));
            rtElt.anchorMin = new Vector2(0.5f, 1.0f);
            rtElt.anchorMax = new Vector2(0.5f, 1.0f);
            rtElt.anchoredPosition = new Vector2(offsetX, offsetY);

            fWholeSize = rtElt.anchoredPosition.y - fStartY;
        }

        // Content height becomes the distance from the start to the last row's offset.
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fWholeSize); //=> sizeDelta.y
    }
    
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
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

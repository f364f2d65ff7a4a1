/*
 * Sweep result page that reveals one row per sweep run, plus a final row for extra rewards, each
 * with a scroll animation. SetResult starts the SetResult_ coroutine. That coroutine updates the
 * account gold, works out each run's share of exp and gold, waits until doStart is true, then
 * instantiates the rows one at a time while growing the scroll content.
 */
using System.Collections.Generic;
using UnityEngine;
using ContainerSys;
using UtilSys;

public class PageSweepResult : PageTiny
{
    public static PageSweepResult obj;

    private GameObject objResultEmpty;
    private UnityEngine.UI.ScrollRect scrollRect;
    private RectTransform trResultGroup;
    private RectTransform trScrollRect;
    
    public void SetResult(List<JDropInfo> listDrop, int nGold, int nGetAccountExp, short sUseSweep, List<BagItemDetail> listBagItemDetailAddReward)
    {
        StartCoroutine(SetResult_(listDrop, nGold, nGetAccountExp, sUseSweep,listBagItemDetailAddReward));
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI0057"), "default", null, false, true);

        Smart.BeginSearch(this);
        {
            scrollRect = Smart.CHILD<UnityEngine.UI.ScrollRect>("Board/Inner/ScrollGroup");
            trScrollRect = Smart.CHILD<RectTransform>("Board/Inner/ScrollGroup/ScrollRect");
            trResultGroup = Smart.CHILD<RectTransform>("Board/ResultGroup");
            objResultEmpty = Smart.CHILD("Board/ResultGroup/Empty").gameObject;
        }
        Smart.EndSearch();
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

    private System.Collections.IEnumerator SetResult_(List<JDropInfo> listDrop, int nGold, int nGetAccountExp, short sUseSweep, List<BagItemDetail> listBagItemDetailAddReward)
    {
        // The extra reward items are gathered into one more drop entry appended to listDrop, so
        // the caller's list grows as well.
        JDropInfo ajDropInfo = new JDropInfo();
        List<BagItemDetail> listBagItemDetail = new List<BagItemDetail>();
        foreach (var bagItemDetailInfo in listBagItemDetailAddReward)
        {
            ajDropInfo.Commons.Add(bagItemDetailInfo);
        }

        listDrop.Add(ajDropInfo);

        // The gain is the new gold total minus the stored one, so it must be taken before the
        // stored total is overwritten below. Integer division splits exp and gold per run; for
        // example, 1000 exp over 3 sweeps gives 333 each.
        var nGainGold = nGold - Info.jAccountInfo.m_nGold;
        var nDivExp = nGetAccountExp / sUseSweep;
        var nDivGold = nGainGold / sUseSweep;

        Info.jAccountInfo.m_nGold = nGold;

        if (PageDunInfo.obj)
        {
            PageDunInfo.obj.RefreshTotSweepCnt();
        }

        // Yields one frame at a time until doStart becomes true.
        while (!doStart)
        {
            yield return null;
        }

        float preScrollPosY = 0f;
        float fScrollPosY = 0f;
        const float fScrollDuration = 0.2f;

        for (int i = 0; i < listDrop.Count; i++)
        {
            var objElt = ContainerMonitor.Instantiate(UIContainer.single.Get("SweepResultElt"));
            objElt.name = "Elt" + i.ToString("000");

            var rt = objElt.transform as RectTransform;

            rt.SetParent(trScrollRect);
            JUtil.InitTransform(rt);

            // Rows stack downward from the top by row height h. Row i is centred at -h/2 - h*i,
            // and fScrollPosY, its bottom edge, is -h*(i+1). With h = 100, row 2 sits at -250 and
            // the target is -300.
            float posY = -(rt.rect.height / 2) - (rt.rect.height * i);
            rt.anchorMin = new Vector2(0.5f, 1);
            rt.anchorMax = new Vector2(0.5f, 1);
            rt.anchoredPosition = new Vector2(12, posY);

            preScrollPosY = fScrollPosY;
            fScrollPosY = rt.anchoredPosition.y - (rt.rect.height / 2);

            var elt = rt.GetComponent<SweepResultElt>();

            // Every row except the last is a numbered run with its share of exp and gold. The last
            // row holds the extra rewards.
            if (i < listDrop.Count - 1)
            {
                elt.textTurn.text = STR.Get("UI0104", (i + 1).ToString());
                elt.SetItemInfo(listDrop[i], i + 1, nDivExp, nDivGold);
            }
            else
            {
                elt.textTurn.text = STR.Get("UI0102");
                elt.SetItemInfo(listDrop[i], i + 1);
            }

            // The row stays hidden while the content height grows from the previous row's bottom
            // to this row's bottom. The steps are scaled to take about fScrollDuration and stop
            // within 5 units of the target, and the view is held at the bottom every frame.
            objElt.SetActive(false);

            float fCurScrollPosY = preScrollPosY;
            
            while (fCurScrollPosY > fScrollPosY + 5)
            {   
                fCurScrollPosY += (fScrollPosY - preScrollPosY) * Time.deltaTime / fScrollDuration;
                
                trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fCurScrollPosY * -1);
                scrollRect.verticalNormalizedPosition = 0;

                yield return null;
            }

            objElt.SetActive(true);

            // Snaps to the exact height, then pauses 0.1 s before the next row.
            trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fScrollPosY * -1);
            scrollRect.verticalNormalizedPosition = 0;

            yield return new WaitForSeconds(0.1f);
        }
    }
}

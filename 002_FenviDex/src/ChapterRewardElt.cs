/*
 * Drives one chapter star-reward slot. SetChapterReward loads the reward config and stores
 * chapter, dungeon type, 1-based index and needed stars. It then calls RefreshReward, which
 * compares Info.curChapterStar with the needed count, asks Info whether the reward was already
 * claimed, and switches the claim button, claimed mark, glow effects and number background.
 * GetReward sends the claim request through JNetClient. Update spins and pulses the two glow
 * images while they are shown.
 */
using UnityEngine;
using JClass;
using UnityEngine.UI;

public class ChapterRewardElt : MonoBehaviour {

	#region instance
	[HideInInspector]
	public bool isAlreadyGet;
	[HideInInspector]
	public int nNeedCount;
	[HideInInspector]
	public DynamicSlot slotForTooltip;
	public JClass.JRewardInfo jRewardInfo;
	private float fTime;
	/// <summary>
	/// 1-based reward index, as used both for the config lookup and for the claim request.
	/// </summary>
	private byte idx;
	private Image btnImg;
	private GameObject imgDrawed;
	private Image[] imgEffects = new Image[2];
	private Text textStarNum;
	private bool isReady;
	private short sChapterID;
	private JDict.EDunType eDunType = JDict.EDunType.eDunNomal;
	private UUISpriteSelector imgNumBg;

	/// <summary>
	/// A claim is sent only when enough stars are collected and the reward has not been claimed
	/// yet; the request uses the dungeon type set for this element.
	/// </summary>
	public void GetReward()
	{
        // isReady and isAlreadyGet come from the last RefreshReward, so a claim needs that refresh
        // after star or claim data changes.
        if (!isReady) return;
        if (isAlreadyGet) return;
		JClass.JChapterRewardinfo ReqReward = new JClass.JChapterRewardinfo();

		ReqReward.m_byDunType = (byte)eDunType;
        ReqReward.m_byRewardIndex = idx;
		ReqReward.m_sChapter = sChapterID;
		
		FenviDex.JNetClient.Obj.ChapterReward_REQ(ReqReward);
	}
	//보상 새로고침
	public void RefreshReward()
	{
		// Example: 9 stars against a need of 10 gives not ready, so the claim button and glows are
		// hidden and the number background uses sprite index 0.
		isReady = Info.curChapterStar >= nNeedCount;
		isAlreadyGet = Info.IsGetChapterReward(sChapterID, eDunType, idx);
		
		btnImg.gameObject.SetActive(isReady && !isAlreadyGet);
		imgDrawed.SetActive(isAlreadyGet);
		for (int i = 0; i < imgEffects.Length; i++) {
			// Glows show only while the reward can be claimed; Update animates only while the
			// first glow is active.
			imgEffects[i].gameObject.SetActive(isReady && !isAlreadyGet);
		}
		
		if (isReady)
		{
			imgNumBg.SetIndex(1);
		}
		else
		{
			imgNumBg.SetIndex(0);
		}
	}
	public void SetChapterReward(short chapterID, byte index, JDict.EDunType eType, int nStarCnt)
	{
        // Turns the 0-based slot position into the 1-based reward index; position 0 asks for
        // reward 1.
        index++;
        jRewardInfo = ConfigMgrHelper.GetChapterReward(chapterID, index, eType == JDict.EDunType.eDunElite);
		
		// With no config entry the call returns before storing anything, so the element keeps its
		// earlier chapter, index and display.
		if (jRewardInfo == null)
			return;
        
        sChapterID = chapterID;
		nNeedCount = nStarCnt;
		eDunType = eType;
        idx = index;
		
		textStarNum.text = nStarCnt.ToString();
		RefreshReward();
		
		slotForTooltip.Reset();
		slotForTooltip.SetRewardInfo(jRewardInfo);
    	TooltipCreator.Add(slotForTooltip, false);
		slotForTooltip.GetComponent<Button>().enabled = true;
		slotForTooltip.GetComponent<ButtonEffect>().enabled = true;
	}
	void Awake()
	{
		btnImg = transform.FindChild("ImageGet").GetComponent<Image>();
		imgDrawed = transform.FindChild("ImageDrawed").gameObject;
		imgEffects[0] = transform.FindChild("Eff0").GetComponent<Image>();
		imgEffects[1] = transform.FindChild("Eff1").GetComponent<Image>();
		
		slotForTooltip = transform.FindChild("DynamicSlot").GetComponent<DynamicSlot>();
		textStarNum = transform.FindChild("Image/Text").GetComponent<Text>();
		imgNumBg = transform.FindChild("Image").GetComponent<UUISpriteSelector>();
		
		nNeedCount = 0;
	}

	void Update()
	{
		if (!imgEffects[0].IsActive())
			return;

		fTime += Time.fixedDeltaTime;
		float scale0 = Mathf.Sin(fTime * 1);
		// sin² runs from 0 to 1, so both glows pulse between scale 1.0 and 1.1, repeating every π
		// seconds of accumulated time.
		scale0  =  1f + scale0 * scale0 * 0.1f;
		
		float scale1 = Mathf.Sin(fTime * 1);
		scale1  =  1f + scale1 * scale1 * 0.1f;
		
		imgEffects[0].rectTransform.localScale = new Vector3(scale0, scale0, 1);
		imgEffects[1].rectTransform.localScale = new Vector3(scale1, scale1, 1);
		
		// Rotation moves in whole-degree steps through CeilToInt: the first glow turns 4 degrees
		// per second of fTime one way, the second 8 the other way.
		imgEffects[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(fTime * 4));
		imgEffects[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(fTime * 8));
	}
	#endregion
}

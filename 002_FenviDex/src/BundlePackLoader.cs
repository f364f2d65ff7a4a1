/*
 * Runs a page that offers a downloadable content pack and carries the player through the download
 * into the Home scene. ShowPage steps through the download gift config entries, showing each
 * entry's image and text, and Start fills the reward slots from the static config. ConfirmDownload
 * hands three callbacks to ResUpdateManager: UpdateDownloadProgress draws the gauge, and EndUpdate
 * starts a coroutine that marks the package as loaded and switches scenes behind a fade. Awake
 * records the arrows' base positions, which Update then swings around every frame. The static obj
 * holds the live instance and is cleared on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using JClass;
using FastBuf;
using JEvtSys;
using JP2P;
using FenviDex;


public class BundlePackLoader : PageMgr {

	static BundlePackLoader obj;
	public Image imgBG;
	public MoneyInfo[] rewardItems;
	public Text textIntro;
	public Button btnDownload;
	public Text textDownload;

	int introIndex = 0;

	public RectTransform _rtLeftArrow;
	public RectTransform _rtRightArrow;
	float posLeft,posRight;

	public GameObject objProgress;
	public RectTransform rtProgress;
	public Text textMsg;
	public TextFit textProgress;
	public Image imgFadeOut;

	public PageMsgBox msgBox;

	float rateArrowMove = 1;

	public void	ShowPage(int add)
	{
		introIndex += add;

		ArrayList list = ConfigMgr.getInstance().getList<DownloadGift_config>();
		// The double modulo wraps a negative or oversized introIndex into range: with 3 entries
		// and introIndex -1, -1%3 is -1, adding 3 gives 2, and 2%3 is 2.
		int index = ((introIndex%list.Count) + list.Count)%list.Count;

		DownloadGift_config config = list[index] as DownloadGift_config;
		ContainerSys.TexContainer.single.SetSprite(config.Icon,imgBG);
		
		textIntro.text = STR.Get(config.Recommend);

		// With a single entry, stepping would show the same page again, so both arrows are hidden.
		_rtLeftArrow.gameObject.SetActive(list.Count > 1);
		_rtRightArrow.gameObject.SetActive(list.Count > 1);
	}

	public void ConfirmDownload()
	{
		// 这里要下载更新
		ResUpdateManager.single.StartUpdate(StartDownload, UpdateDownloadProgress, EndUpdate, msgBox);
		{
			// Disabling the button stops repeated taps from starting another update while this one
			// runs.
			btnDownload.interactable = false;
			PlayerPrefs.SetInt("UnlockPackCount",PlayerPrefs.GetInt("UnlockPackCount",0) + 1);
			textDownload.text = STR.Get("UI25828");

			FenviDex.JNetClient.Obj.ConfirmDownloadPack(PlayerPrefs.GetInt("UnlockPackCount",0) + 1);
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		// Base positions are captured once so that Update offsets from fixed values instead of
		// adding up drift.
		posLeft = _rtLeftArrow.anchoredPosition.x;
		posRight = _rtRightArrow.anchoredPosition.x;

		obj  = this;
	}
	protected override void Start ()
	{
		base.Start ();
		ShowPage(0);
		{
			var static_config = Info.StaticConfig;

			if(rewardItems == null || rewardItems.Length <= 0)
				return;

			var rewards = ConfigMgrHelper.GetRewardFromString(Info.StaticConfig.DownloadGift);

			int rewardCount = 0;
			if(rewards == null || rewards.Count <= 0)
				rewardCount = 0;
			else
				rewardCount = rewards.Count;

			// Slots past the number of rewards are hidden, and rewards past the number of slots
			// are not shown.
			for(int i=0; i<rewardItems.Length; ++i)
			{
				if(i<rewardCount)
					rewardItems[i].SetMoneyInfo((JClass.EMoneyType)(rewards[i].m_byRewardType),rewards[i].m_nRewardValue,string.Empty,-1,-1,-1,true);
				else
					rewardItems[i].gameObject.SetActive(false);
			}
		}
	}
	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		if(obj == this)
			obj = null;
	}

	protected void EndUpdate(object context)
	{
		StartCoroutine(FadeAndGoHome());
	}
	protected void StartDownload()
	{

	}

	protected void UpdateDownloadProgress(int progress, int total)
	{
		// For progress 50 of total 100: rate is 0.5, showTotal is 8.0, showProg is 4.0, and the
		// text reads " 4.0/8.0 Mb    50%".
		float rate = (float)progress/(float)total;
		float showTotal = total*0.08f;
		float showProg = showTotal*rate;
		string info = string.Format(" {0:0.0}/{1:0.0} Mb    {2}%",showProg,showTotal,(int)(rate*100));
		_show_gauge(info, rate);
	}

	IEnumerator FadeAndGoHome()
	{
		_show_gauge(STR.Get("UI0823"),0);
		rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,0);
		PageMgr.package_loaded = true;
		rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,1054f);
		GameDebug.LogWarning("Go For Scene Home");
		
		SceneContainer.single.Get("Home", string.Empty);
		AsyncOperation asyncLoad = Application.LoadLevelAsync ("Home");
		// With activation off, Unity holds the load at progress 0.9 until allowSceneActivation is
		// set to true.
		asyncLoad.allowSceneActivation = false;
		SceneContainer.single.RemoveCache("Home",string.Empty);
		
		// Wait for the asset to load fully.
		imgFadeOut.enabled = true;
		// Both conditions must be met. Alpha rises by unscaled frame time and is capped at 0.5, so
		// the fade takes at least half a second even when time is paused.
		while (asyncLoad.progress < 0.9f || imgFadeOut.color.a < 0.5f)
		{
			Color col = imgFadeOut.color;
			col.a = Mathf.Min(0.5f,col.a+Time.unscaledDeltaTime);
			imgFadeOut.color = col;
			yield return null;
		}
		
		asyncLoad.allowSceneActivation = true;
	}

	void _show_gauge(string desc, float progress)
	{
		if( !textProgress.gameObject.activeSelf ) textProgress.gameObject.SetActive(true);
		
		textProgress.SetText(desc);
		
		// The bar width scales linearly, so a progress of 0.5 gives a width of 527.5.
		rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progress * 1055f);
	}

	protected override void Update ()
	{
		base.Update ();

		// rateArrowMove cycles through [0,2), so sin(pi*x) completes one period about every 1.33
		// seconds. The arrows swing up to 10 units in opposite directions.
		rateArrowMove += Time.unscaledDeltaTime*1.5f;
		if(rateArrowMove > 2)
			rateArrowMove -= 2;

		float offsetArrow = Mathf.Sin(3.1415926f*rateArrowMove)*10;

		_rtLeftArrow.anchoredPosition = new Vector2(posLeft-offsetArrow,_rtLeftArrow.anchoredPosition.y);
		_rtRightArrow.anchoredPosition = new Vector2(posRight+offsetArrow,_rtRightArrow.anchoredPosition.y);

	}
}

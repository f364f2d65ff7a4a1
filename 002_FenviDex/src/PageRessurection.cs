/*
 * Revive popup during a boss raid. Start and Ressurection compute the same cost from static config
 * and the revive count. Both buttons stay inactive for 1.5 seconds after Start. OK is disabled
 * when the cost cannot be paid or when 5 seconds or less of play time remain. Attack controls are
 * hidden while the popup is open and restored on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageRessurection : PageTiny
{
    public static PageRessurection obj;

	static	public		int						cubicNeeds = 8;

    public Button										btnExit;
    public Button                                       btnOK;
    public Text                                        curCubic;
    public Text                                        description;

    public bool                                         wait_ACK = false;

    public  void        Ressurection()
    {
        if (wait_ACK)
            return;

        // Affordability is checked against the same revive cost that is shown in the text.
        int needCubic = (int)((int)ConfigMgrHelper.GetOldStaticConfig("RaidRevialCubic") * Mathf.Max(1f, ConfigMgrHelper.GetOldStaticConfig("RaidRevialRate") * PageRaid.revivalCnt));
        // Cost is RaidRevialCubic × max(1, RaidRevialRate × revivalCnt). With 10 and 0.5,
        // revivalCnt 3 gives 10 × 1.5 = 15, and revivalCnt 1 gives 10 × 1 = 10.
        if (Info.jAccountInfo.m_nCubic < needCubic)
        {
            string strMsg = STR.Get("UI0179");
            PageMgr.AddSystemMessage(strMsg, string.Empty, string.Empty, string.Empty);
            return;
        }

        if (FenviDex.JBossClient.Obj != null)
        {
            // Set before the request, and reset only in Awake, so further presses are ignored.
            wait_ACK = true;
            FenviDex.JBossClient.Obj.BossRaidRevial_REQ();
        }
    }

	protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame( false );

		if (PagePlayAtk.obj)
		{
			PagePlayAtk.obj.ShowAtkBtn(false);
			PagePlayAtk.obj.trMoving.gameObject.SetActive(false);
		}

		// Disables both Button and ButtonEffect so clicks and press effects are off until
		// _DelayEnableButtons runs.
		btnOK.enabled = false;
		btnOK.GetComponent<ButtonEffect>().enabled = false;
		btnExit.enabled = false;
		btnExit.GetComponent<ButtonEffect>().enabled = false;

		wait_ACK = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
		if (obj == this)
			obj = null;

        if (PagePlayAtk.obj)
        {
            PagePlayAtk.obj.ShowAtkBtn(true);
            PagePlayAtk.obj.trMoving.gameObject.SetActive(true);
        }

		// Saturation is stopped only when no PageBattleTitle is showing.
		if (World.single && World.single.saturation && !PageBattleTitle.obj)
			World.single.saturation.Stop();

		GameDebug.Log("OnDestroy" + !PageBattleTitle.obj);
    }
    
	protected override void Start()
    {
        base.Start();

		int needCubic = (int)((int)ConfigMgrHelper.GetOldStaticConfig("RaidRevialCubic") * Mathf.Max(1f, ConfigMgrHelper.GetOldStaticConfig("RaidRevialRate") * PageRaid.revivalCnt));

		description.text = STR.Get("UI1214", needCubic.ToString());

        if (Info.jAccountInfo != null)
        {
			curCubic.text = "X " + Info.jAccountInfo.m_nCubic;

			// The OK button is disabled when the computed cost cannot be afforded.
			if (Info.jAccountInfo.m_nCubic < needCubic)
				Info.SetButtonDisable(btnOK);
		}

		if (World.single && World.single.saturation)
			World.single.saturation.StartSaturation(999f, true, 1f);

		StartCoroutine(_DelayEnableButtons());
	}
	private System.Collections.IEnumerator _DelayEnableButtons()
	{
		// WaitForSeconds uses scaled time, so this delay stretches or halts with Time.timeScale.
		yield return new WaitForSeconds(1.5f);

		btnOK.enabled = true;
		btnOK.GetComponent<ButtonEffect>().enabled = true;
		btnExit.enabled = true;
		btnExit.GetComponent<ButtonEffect>().enabled = true;
	}

	void OnEnable()
	{
        obj = this;
    }

	void Update()
	{
		if (btnOK.enabled)
		{
			// Checked only while OK is enabled; once 5 seconds or less remain, OK is disabled
			// through Info.SetButtonDisable.
			if (PagePlay.obj && PagePlay.obj.GetRemainTime() <= 5f)
				Info.SetButtonDisable(btnOK);
		}
	}
}

/*
 * Plays one scripted dialogue or tutorial group on a UI page. Update starts ProcessTalkBox once.
 * That loop reads the group's entries from TalkBoxMgr by curIndex and acts on each action type:
 * portraits slide in and out, lines are shown, the battle is paused or resumed, and tutorial
 * curtains spotlight a tagged UI element until the player responds. curIndex is shared: the main
 * loop advances it once per step, and several helpers also consume look-ahead entries. Talk and
 * GoNextPage hand off through nextPage, isTalking and fastRead, and click callbacks clear
 * _waitForCurtainClick. ShowCurtain locks other input through SetButtonEnable and restores it with
 * RollBackButtonEnable, which OnDestroy also calls before a quest talk requests its reward.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ContainerSys;
using FastBuf;

public partial class PageTalkBox : PageTiny
{
	/// <summary>
	/// Horizontal offset that puts a portrait off screen: negated for the left root, positive for
	/// the right.
	/// </summary>
	private const float SLIDE_LENGTH = 1200f;
	/// <summary>
	/// Seconds a slide lasts; ShakeUnit also waits this long after starting its tweens.
	/// </summary>
	private const float SLIDE_TIME = 0.7f;
	/// <summary>
	/// Instance registered in OnEnable and cleared in OnDestroy only if it still points here; the
	/// close_page command removes whatever this refers to.
	/// </summary>
	public static PageTalkBox obj;
	public bool say_ready_to_replay;
	private Image background;
	private UIColorAnim backgroundAnim;
	private Image backgroundR;
	private UIColorAnim backgroundRAnim;
	private GameObject box;
	private Button m_btnFullNext;
	private UIColorAnim boxColorAnim;
	private Text contents;
	private Text contentsA;
	private Text contentsB;
	private RectTransform m_rtcontentsABg;
	private RectTransform m_rtcontentsBBg;
	private RectTransform trContentFrame;
	/// <summary>
	/// Index of the current entry within talkGroupID. StartTalkBox sets it to 1, and the main loop
	/// adds 1 after each step. CheckCutInShowUIAction, chained enters and exits, ShowCurtain's wait
	/// skipping, SelectB and addTwo can also advance it, which skips entries for the main loop.
	/// </summary>
	private short curIndex;
	private Curtain curtain;
	/// <summary>
	/// Becomes true when an eStartTalkBox entry is processed. From then on skip_or_quit closes the
	/// page instead of advancing, and ShowCurtain hides the skip button and shows it again
	/// afterwards.
	/// </summary>
	private bool enableSkip;
	/// <summary>
	/// Set by GoNextPage when it is called while a line is still being prepared; Talk resets it at
	/// the start of every line.
	/// </summary>
	private bool fastRead;
	/// <summary>
	/// When set, visual-only steps (enter, exit, talk, wait, shake, flash, background) are skipped.
	/// Battle control, curtains, UI toggles and AI steps still run. Because Talk is skipped,
	/// nextPage is never cleared, so the loop does not stop to wait between entries.
	/// </summary>
	private bool fastTutorial;
	private UIColorAnim frontCoverColorAnim;
	/// <summary>
	/// True only while Talk or QuestTalk is running. Talk can only yield during an emotion
	/// crossfade, so this is the only window in which GoNextPage takes the fastRead branch.
	/// </summary>
	private bool isTalking;
	private RectTransform leftRoot;
	private GameObject leftSampleObj;
	private bool m_isReplay;
	private bool m_isTutorial;
	/// <summary>
	/// Message box opened by AddMsgBoxForTalkbox. While it is set, skip_or_quit closes that box
	/// instead of acting on the talk.
	/// </summary>
	private PageMsgBox msgFromTalkBox;
	private Image next;
	private GraphicRaycaster parentRaycaster;
	private RectTransform rightRoot;
	private GameObject rightSampleObj;
	public UIColorAnim shadowColorAnim;
	private Button skipButton;
	private UIColorAnim skipButtonColorAnim;
	private short talkGroupID;
	private Text title;
	private TextFit txtBtnSkip;
	/// <summary>
	/// Choice sent with the quest reward request in OnDestroy. It stays 0 unless Select runs while
	/// both choice panels are visible, in which case it is 1 for A and 2 for B.
	/// </summary>
	private int nRewardIndex=0; //奖励id
	/// <summary>
	/// Invoked once in every ShowCurtain that finds its tag, just before the curtain is shown.
	/// </summary>
	public Action m_Action;
	
	/// <summary>
	/// Checked after eTalk and eSwithDialog. When true, curIndex is bumped once more, so the loop
	/// skips the following entry, and the flag is cleared.
	/// </summary>
	private bool addTwo =false;
	private Transform owner;
	private Text m_textDesc;
	private RectTransform m_rtFrame;
	private RectTransform m_rtArrow;
	/// <summary>
	/// Padding added to a choice text's preferred height when its background is resized at the end
	/// of each step.
	/// </summary>
	private const float GAP = 10f;
	private const float MIN_ELT_SIZE = 140f;
	/// <summary>
	/// Curtain and ClickDoAll waits spin while this is true; CurtainClick clears it.
	/// </summary>
	private bool _waitForCurtainClick = true;
	
	/// <summary>
	/// Each backup list pairs a component with the enabled state it had before SetButtonEnable
	/// turned it off. RollBackButtonEnable writes those states back and empties the lists.
	/// </summary>
	private List<KeyValuePair<ButtonEffect, bool>> buttonEffectEnable = new List<KeyValuePair<ButtonEffect, bool>>();
	private List<KeyValuePair<Button, bool>> buttonEnable = new List<KeyValuePair<Button, bool>>();
	private List<KeyValuePair<EventTrigger, bool>> eventTriggerEnable = new List<KeyValuePair<EventTrigger, bool>>();
	/// <summary>
	/// Lets Update start ProcessTalkBox exactly once.
	/// </summary>
	private bool first = true;
	private List<KeyValuePair<GraphicRaycaster, bool>> listRaycasterEnable = new List<KeyValuePair<GraphicRaycaster, bool>>();
	/// <summary>
	/// Gate at the end of each loop step: Talk and QuestTalk clear it, and the loop waits until
	/// GoNextPage or CheckSerialTag sets it again.
	/// </summary>
	private bool nextPage = true;
	private List<KeyValuePair<ScrollRect, bool>> scrollRectEnable = new List<KeyValuePair<ScrollRect, bool>>();

    /// <summary>
    /// Toggles are locked through interactable rather than enabled, so this list stores the
    /// previous interactable values.
    /// </summary>
    private List<KeyValuePair<Toggle, bool>> toggleInteractable = new List<KeyValuePair<Toggle, bool>>();       
    /// <summary>
    /// Has a bool parameter so that Toggle.onValueChanged can add and remove this.CurtainClick as
    /// the same method group; the toggle value is ignored.
    /// </summary>
    public void CurtainClick(bool emtpy)
    {
        CurtainClick();
    }


    /// <summary>
    /// Ends whichever curtain click wait is running by clearing _waitForCurtainClick, and shows the
    /// shadow again.
    /// </summary>
    public void CurtainClick()
	{
		if (this.shadowColorAnim != null)
		{
			this.shadowColorAnim.gameObject.SetActive(true);
		}
		this._waitForCurtainClick = false;
	}

	/// <summary>
	/// The tag is ignored. This wrapper is what the button listener lambdas in ShowCurtain and
	/// ClickDoAll call.
	/// </summary>
	public void CurtainClickEx(string tag)
	{
		this.CurtainClick();
	}

	/// <summary>
	/// cmd is split on commas and only the first field selects the case. Unhandled commands, and
	/// skip_or_quit during replay (which breaks out of the switch), go on to base.ExcuteCommand.
	/// </summary>
	public override void ExcuteCommand(string cmd)
	{
		// Every command is dropped while the screen is fading.
		if (ScreenFading.obj && ScreenFading.obj.IsFading())
		{
			return;
		}

		var param = cmd.Split(new char[]
			{
                 ','
			}
			                  );
		switch (param[0])
		{
        // During replay the talk player moves to its next box. Otherwise a pending message box is
        // closed first. With no box, a tutorial fast-forwards, and only once because fastTutorial
        // then stays set; a skippable talk closes the page; and anything else advances like a tap.
        case "skip_or_quit":
			if (this.m_isReplay)
			{
				PageTalkPlayer.obj.GoNextTalkBox();
				break;
			}
			else if (this.msgFromTalkBox == null)
			{
				if (this.m_isTutorial)
				{
					if (!this.fastTutorial)
					{
						this.FastTutorial();
					}
					// The tutorial branch returns here, so a skipped tutorial is not recorded as
					// completed in story history.
					return;
				}
				if (this.enableSkip)
				{
					PageMgr.RemoveTop(this);
				}
                  else
                  {
                      GoNextPage();
                  }
			}
			else if (this.msgFromTalkBox != null)
			{
                                PageMgr.RemoveTop(this.msgFromTalkBox);
			}
			// Reached by the close, advance and message-box paths; each of them marks the group as
			// complete, except during tutorial or replay.
			if (!this.m_isTutorial && !this.m_isReplay)
			{
				Info.storyHistory.Complete(this.talkGroupID);
			}
			return;
        case "close_page":
			// Removes the registered instance, not necessarily this object.
			PageMgr.RemoveTop(PageTalkBox.obj);
			return;
        case "enter_contents_gate":
			FenviDex.JNetClient.Obj.EnterContentsGate();
			return;
        case "start_tutorial_battle":
			FenviDex.JNetClient.Obj.StartTutorialBattle();
			return;
		}
		base.ExcuteCommand(cmd);
	}

	/// <summary>
	/// Tapping during a line only sets fastRead. Tapping once a line has finished and is waiting
	/// sets nextPage, fades the box to transparent over 0.2s and plays the continue sound. The
	/// sound effect is stopped on every call.
	/// </summary>
	public void GoNextPage()
	{
		ContainerSys.SoundContainer.single.StopSoundEff();
		if (this.isTalking && !this.fastRead)
		{
			this.fastRead = true;
			return;
		}
		if (!this.isTalking && !this.nextPage)
		{
			this.nextPage = true;
			this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0.2f, true);
			ContainerSys.SoundContainer.single.Play("continuetalk", 1f, true);
		}
	}

	/// <summary>
	/// Choice A: the loop's own increment moves to the next entry.
	/// </summary>
	public void SelectA()
	{
		this.Select(1);
	}

	/// <summary>
	/// Choice B bumps curIndex once here and once more when the loop increments after Select. For
	/// example, at entry 5, A continues at 6 and B continues at 7, skipping the entry meant for A.
	/// </summary>
	public void SelectB()
	{
		this.curIndex += 1;
		this.Select(2);
	}

	/// <summary>
	/// nRewardIndex is recorded only when both choice panels are visible, so the single-option
	/// eNextStep leaves it unchanged. The method then clears the choice texts, restores the next
	/// indicator and the full-screen next button, and releases the loop through GoNextPage.
	/// </summary>
	private void Select(int index)
	{
		if (this.contentsA.gameObject.activeSelf && this.contentsB.gameObject.activeSelf)
		{
			this.nRewardIndex = index;
		}

		this.next.gameObject.SetActive(true);
		this.contentsA.text = string.Empty;
		this.contentsB.text = string.Empty;
		this.m_btnFullNext.enabled = true;
		this.m_rtcontentsABg.gameObject.SetActive(false);
		this.m_rtcontentsBBg.gameObject.SetActive(false);
		this.GoNextPage();
	}

	/// <summary>
	/// Prepares a group before the loop's first step: the group id, index 1 and the replay flag. It
	/// decides whether an already finished group is fast-forwarded, labels the skip button with
	/// replay progress, and caches whether a guide quest exists for the group.
	/// </summary>
	public void StartTalkBox(short groupID,short m_sPrevGroupID, bool isReplay, string progress)
	{
		this.talkGroupID = groupID;
		this.curIndex = 1;
		this.m_isReplay = isReplay;
		bool treatAsDone = Info.storyHistory.AlreadyDone(this.talkGroupID, false);

		// While a quest guide is running outside a quest talk, with QuestStep at -1, this group
		// becomes the recorded guide group and is always played in full.
		if(Info.b_iseQuestGuide && !Info.bQuestTalk && Info.QuestStep == -1)
		{
			Info.s_qgGroupID = groupID;
			if (treatAsDone)
			{
				treatAsDone = false;
            }
		}

		// A finished group whose previous group is the recorded guide group is also played in full
		// and becomes the new recorded group. For example, with s_qgGroupID 10, starting group 11
		// with previous 10 clears treatAsDone and records 11.
		if (treatAsDone && !Info.bQuestTalk && m_sPrevGroupID == Info.s_qgGroupID)
		{
			Info.s_qgGroupID = groupID;
			treatAsDone = false;
		}

		// fastTutorial is only set for a non-replay group that is still treated as done.
		if (!isReplay && treatAsDone)
		{
			this.fastTutorial = true;
		}
		else
		{
			this.fastTutorial = false;
		}
		if (this.m_isReplay)
		{
			this.txtBtnSkip.SetText(STR.Get("UI1125") + " (" + progress + ")");
		}
		this.bGuideQuestExist = QuestMgr.getInstance().CheckGuideQuestExist(this.talkGroupID);
	}

    private bool bGuideQuestExist = false;

    /// <summary>
    /// 初始化所有组件
    /// </summary>
    protected override void Awake()
	{
		// Finds children by path and sets up the starting state: box hidden at half alpha, shadow,
		// front cover and skip button fully transparent, and skip disabled.
		base.Awake();
		this.ShowConmonFrame(false);
		Smart.BeginSearch(this);
		this.box = Smart.CHILD("Box").gameObject;
		this.leftSampleObj = Smart.CHILD("LeftSample").gameObject;
		this.rightSampleObj = Smart.CHILD("RightSample").gameObject;
		this.leftRoot = (Smart.CHILD("LeftRoot") as RectTransform);
		this.rightRoot = (Smart.CHILD("RightRoot") as RectTransform);
        
		this.m_btnFullNext = Smart.CHILD<Button>("Box/FullNext");
		this.title = Smart.CHILD<Text>("Box/Title");
		this.contents = Smart.CHILD<Text>("Box/Contents");
		this.contentsA = Smart.CHILD<Text>("Box/ContentsA/Text");
		this.contentsB = Smart.CHILD<Text>("Box/ContentsB/Text");
		this.m_rtcontentsABg = (Smart.CHILD("Box/ContentsA") as RectTransform);
		this.m_rtcontentsBBg = (Smart.CHILD("Box/ContentsB") as RectTransform);
		this.trContentFrame = (Smart.CHILD("Box/img_content_bg") as RectTransform);

		this.skipButton = Smart.CHILD<Button>("BtnSkip");
		this.next = Smart.CHILD<Image>("Box/Next");
		this.curtain = Smart.CHILD<Curtain>("Curtain");
		this.background = Smart.CHILD<Image>("Background");
		this.backgroundR = Smart.CHILD<Image>("BackgroundR");
		this.backgroundAnim = Smart.CHILD<UIColorAnim>("Background");
		this.backgroundRAnim = Smart.CHILD<UIColorAnim>("BackgroundR");
		this.txtBtnSkip = Smart.CHILD<TextFit>("BtnSkip/Text");
		this.boxColorAnim = Smart.CHILD<UIColorAnim>("Box");
		// The alpha 0.5 is applied instantly, since the duration is 0.
		this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0.5f), 0f, false);
		this.box.gameObject.SetActive(false);

		this.m_rtFrame = Smart.CHILD<RectTransform>("NewBox");
		this.m_textDesc = Smart.CHILD<Text>("NewBox/Desc");
		this.m_rtArrow = Smart.CHILD<RectTransform>("NewBox/Arrow");

		this.shadowColorAnim = Smart.CHILD<UIColorAnim>("Shadow");
		this.shadowColorAnim.ChangeColor(new Color(0f, 0f, 0f, 0f), 0f, false);
		this.frontCoverColorAnim = Smart.CHILD<UIColorAnim>("FrontCover");
		this.frontCoverColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0f, false);
		this.skipButtonColorAnim = this.skipButton.GetComponent<UIColorAnim>();
		this.skipButtonColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0f, false);
		this.skipButton.gameObject.SetActive(false);
		this.enableSkip = false;
		// The samples are templates that EnterUnit and ChangeEmotion clone; the clones are
		// activated explicitly.
		this.leftSampleObj.SetActive(false);
		this.rightSampleObj.SetActive(false);
	}

	protected override void OnDestroy()
	{
		// Restores input that a curtain locked, so destroying the page in the middle of a curtain
		// still gives other UI back its previous state.
		this.RollBackButtonEnable();

        // For quest talks the quest flags are reset. If the gate page exists, its current quest
        // NPC is pointed at the main-line task's NPC when that NPC is known, the talk camera is
        // left, and the reward for step RewardStep+1 is requested with nRewardIndex.
        if (Info.bQuestTalk)
		{
			Info.bQuestTalk = false;
			Info.QuestStep = -1;
			if (PageGate.obj != null)
			{
                if (PageGate.obj.QuestNpcs.ContainsKey(TaskDataMgr.CurMainLineTask.RelateNpcId))
                {
                    PageGate.obj.CurQuestNpc = PageGate.obj.QuestNpcs[TaskDataMgr.CurMainLineTask.RelateNpcId];
                }
				
				PageGate.obj.OnLeaveTalkCamera();
				FenviDex.JNetClient.Obj.GetQuestReward_REQ(TaskDataMgr.CurMainLineTask.QuestID, QuestMgr.getInstance().CurMainLineQuest.RewardStep+1, nRewardIndex);
			}
		}

		base.OnDestroy();
		// Checked so that a newer instance registered by its own OnEnable is not unregistered.
		if (PageTalkBox.obj == this)
		{
			PageTalkBox.obj = null;
		}
	}

	/// <summary>
	/// Showing activates the button and fades it to opaque over 0.2s; hiding fades it to
	/// transparent over 0.2s.
	/// </summary>
	private void _set_skip_button(bool isShow)
	{
		if (isShow)
		{
			this.skipButtonColorAnim.gameObject.SetActive(true);
			this.skipButtonColorAnim.ChangeColor(Color.white, 0.2f, false);
			return;
		}
		this.skipButtonColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0.2f, true);
	}

	/// <summary>
	/// Builds a yes/no box whose Yes runs cmd. Its canvas is disabled while it is switched to a
	/// screen-space overlay at sorting order 40, then enabled again.
	/// </summary>
	private void AddMsgBoxForTalkbox(string textID, string cmd)
	{
		this.msgFromTalkBox = PageMgr.AddMsgBox();
		this.msgFromTalkBox.SetTitle("UI0000");
		this.msgFromTalkBox.SetText(textID);
		this.msgFromTalkBox.SetBtnYes("UI0004", cmd);
		this.msgFromTalkBox.SetBtnNo("UI0005", null);
		this.msgFromTalkBox.canvas.enabled = false;
		this.msgFromTalkBox.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		this.msgFromTalkBox.canvas.sortingOrder = 40;
		this.msgFromTalkBox.canvas.enabled = true;
	}

	/// <summary>
	/// The cover starts at alpha 0 when turning black on, or at 1 when turning it off, and fades to
	/// the opposite value over 0.5s. Callers start this without waiting for it, so the dialogue
	/// carries on during the fade.
	/// </summary>
	private IEnumerator BlackOnOff(bool isBlackOn)
	{
		this._set_skip_button(false);
		float destroy = isBlackOn ? 0f : 1f;
		float toWaitTime = 0.5f;
		this.frontCoverColorAnim.ChangeColor(new Color(0f, 0f, 0f, destroy), 0f, false);
		this.frontCoverColorAnim.gameObject.SetActive(true);
		this.frontCoverColorAnim.ChangeColor(new Color(0f, 0f, 0f, 1f - destroy), toWaitTime, false);
		yield return base.StartCoroutine(this.CustomWaitForSeconds(toWaitTime));
		yield break;
	}

	/// <summary>
	/// A paused battle is resumed first. An id of 0 targets the main hero, -1 targets every unit in
	/// listUnit, and any other id targets the first unit with that UnitID.
	/// </summary>
	private IEnumerator PlayAni(short id, int ani)
	{
		if (this.stop_battle)
		{
			this.stop_battle = false;
			this.ResumeBattle();
		}
		if (id == 0)
		{
			World.mainHero.SetAiAtk(ani);
		}
		else
		{
			foreach (UnitBattle unit in World.listUnit)
			{
				if (id == -1)
				{
					unit.SetAiAtk(ani);
				}
				else if (unit.info.UnitID == id)
				{
					unit.SetAiAtk(ani);
					break;
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Crossfades a portrait to a new sprite. A clone of the same-side sample copies the old
	/// sprite, colour and layout and fades out over 0.15s, while the original is set transparent,
	/// given the new sprite and fades back to its colour. The side comes from whether the parent's
	/// name contains "left".
	/// </summary>
	private IEnumerator ChangeEmotion(Image origin, string newImot)
	{
		Transform exceptRootSibling = origin.transform.parent;
		bool isLeft = exceptRootSibling.name.ToLower().Contains("left");
		GameObject newObj = ContainerMonitor.Instantiate<GameObject>(isLeft ? this.leftSampleObj : this.rightSampleObj);
		newObj.SetActive(true);
		// The name "emotion" makes Highlight skip dimming this clone, and it does not match any
		// unit id lookup.
		newObj.name = "emotion";
		RectTransform rtImage = newObj.transform as RectTransform;
		rtImage.SetParent(exceptRootSibling);
		UtilSys.JUtil.InitTransform(rtImage);
		rtImage.anchoredPosition = origin.rectTransform.anchoredPosition;
		rtImage.localScale = origin.rectTransform.localScale;
		rtImage.sizeDelta = origin.rectTransform.sizeDelta;
		Image newImg = newObj.GetComponent<Image>();
		newImg.sprite = origin.sprite;
		Color color = origin.color;
		newImg.color = color;
		UIColorAnim originAnim = origin.GetComponent<UIColorAnim>();
		originAnim.ChangeColor(color, 0.15f, false);
		color.a = 0f;
		origin.color = color;
		UIColorAnim newAnim = newImg.GetComponent<UIColorAnim>();
		newAnim.ChangeColor(color, 0.15f, true);
		TexContainer.single.SetSprite(newImot, origin);
		// Waits until both colour animations have disabled themselves.
		while (originAnim.enabled || newAnim.enabled)
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Runs the entries after the current one right away while they are instant UI actions (show or
	/// hide UI, background on, black on or off), advancing curIndex past each one. It stops at the
	/// first other type or at the end. For example, at index 3 with ShowUI, BlackOn, Talk next,
	/// entries 4 and 5 run now and the loop resumes at the Talk.
	/// </summary>
	private void CheckCutInShowUIAction()
	{
		for (;;)
		{
			JTalkInfo talkInfo = TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, (short)(this.curIndex + 1));
			if (talkInfo == null)
			{
				return;
			}
			switch ((ETalkBoxAction)talkInfo.m_byActionType)
			{
			case ETalkBoxAction.eShowUI:
				this.ShowUI(talkInfo.m_strParam, true);
				this.curIndex += 1;
				break;
			case ETalkBoxAction.eHideUI:
				this.ShowUI(talkInfo.m_strParam, false);
				this.curIndex += 1;
				break;
			case ETalkBoxAction.eBgImageOn:
				this.SetBgImageOn(talkInfo.m_strParam);
				this.curIndex += 1;
				break;
			case ETalkBoxAction.eBlackOn:
				base.StartCoroutine(this.BlackOnOff(true));
				this.curIndex += 1;
				break;
			case ETalkBoxAction.eBlackOff:
				base.StartCoroutine(this.BlackOnOff(false));
				this.curIndex += 1;
				break;
			default:
				return;
			}
		}
	}
	
	/// <summary>
	/// Walks the player to a dungeon through a chain of curtains, each waiting for a tap on a
	/// tagged button. It only runs in the SelectZone scene.
	/// </summary>
	private IEnumerator CurtainClickForStartDun(short dunID,bool stopAtDunInfo)
	{
		if (Application.loadedLevelName != "SelectZone")
		{
			yield break;
		}
		Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
		// Each pass shows a curtain on the back button, and it repeats until only the root page
		// remains.
		while (!PageMgr.onlyRootPage)
		{
               //回到关卡选择
			yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnBack", string.Empty, Tooltip.AttachDir.Up));
		}
		if (PageSelectZone.obj.GetCurChapterID() != info.ChapterID)
		{
			// A chapter id above 0 means a chapter is open, so the player is sent back to the
			// chapter list before picking the target chapter.
			if (PageSelectZone.obj.GetCurChapterID() > 0)
			{
                //如果当前章节不为0，要先回到章节选择
				yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnBack", string.Empty, Tooltip.AttachDir.Up));
			}
			yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnSelectChapter" + info.ChapterID, string.Empty, Tooltip.AttachDir.Up));
		}
		// A DunType of 1 uses the normal tab and its button tags; every other value uses the elite
		// ones.
		if (info.DunType == 1)
		{
			if (PageSelectZone.obj.eCurDunType != JDict.EDunType.eDunNomal)
			{
				yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "NormalDungeonTab", string.Empty, Tooltip.AttachDir.Up));
			}
			yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnSelectDun" + info.OrderInChapter, string.Empty, Tooltip.AttachDir.Up));
		}
		else
		{
			if (PageSelectZone.obj.eCurDunType != JDict.EDunType.eDunElite)
			{
				yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "EliteDungeonTab", string.Empty, Tooltip.AttachDir.Up));
			}
			yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnSelectEliteDun" + info.OrderInChapter, string.Empty, Tooltip.AttachDir.Up));
		}
		// When set, the walk stops at the dungeon's info, before the ready, party and start steps.
		if (stopAtDunInfo)
		{
			yield break;
		}
		yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnDunReady", string.Empty, Tooltip.AttachDir.Up));
		// Owned units minus current party size, clamped to 0..3. For example, 5 owned and 3 in the
		// party gives 2 prompts, SelectUnit1 and SelectUnit2, ending early once no empty slot
		// remains.
		int tryCount = Mathf.Clamp(Info.jAccountInfo.m_dictUnit.Count - Info.partyList.GetCurPartyList().Count, 0, 3);
		int j = 0;
		while (j < tryCount)
		{
			Info.partyList.SetCurPartyType(PartyType.Battle);
			if (!Info.partyList.existEmptySlot)
			{
				break;
			}
			yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "SelectUnit" + (j + 1), string.Empty, Tooltip.AttachDir.Up));
			j++;
		}
		yield return base.StartCoroutine(this.ShowCurtain(ECurtainClickWaitType.eDefault, "BtnDunStart", string.Empty, Tooltip.AttachDir.Up));
		yield break;
	}

	/// <summary>
	/// Counts unscaled delta time, so the wait is not affected by Time.timeScale. A sec of 0 or
	/// less ends without waiting a frame.
	/// </summary>
	private IEnumerator CustomWaitForSeconds(float sec)
	{
		float time = 0f;
		while (time < sec)
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Clones the side's sample and names it with the UnitID, which FindImage, GetPortrait and
	/// Highlight rely on. The new portrait starts off screen, mirrored on the left, sized to the
	/// config's FullImageHeight, and slides to its PosX.
	/// </summary>
	private IEnumerator EnterUnit(short unitID, bool left)
	{
		TalkBoxUnit_config talkUnit = ConfigMgr.getInstance().getByEntry<TalkBoxUnit_config>(unitID);

		GameObject newObj = UnityEngine.Object.Instantiate<GameObject>(left ? this.leftSampleObj: this.rightSampleObj);
		newObj.SetActive(true);
		newObj.name = talkUnit.UnitID+"";
		Transform parent = left ? this.leftRoot.transform : this.rightRoot.transform;
		Vector2 outPos = Vector2.right * 1200f * (float)((!left) ? 1 : -1);
		// Portraits already on that side are collected before the new one is parented, so only the
		// earlier ones slide out and are destroyed.
		Image[] preImage = parent.GetComponentsInChildren<Image>();
		int j = 0;
		while (j < preImage.Length)
		{
			base.StartCoroutine(this.Slide(preImage[j].transform as RectTransform, outPos, 0.7f, true));
			j++;
		}
		RectTransform rtImage = newObj.transform as RectTransform;
		rtImage.SetParent(parent);
		UtilSys.JUtil.InitTransform(rtImage);
		rtImage.anchoredPosition = outPos;
		rtImage.localScale = new Vector3((float)((!left) ? 1 : -1), 1f, 1f);
		rtImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)talkUnit.FullImageHeight);
		byte emotion = TalkBoxMgr.single.GetNearNextEmotion(this.talkGroupID, this.curIndex, (short)talkUnit.UnitID);
		if (talkUnit.Icon.ToLower() == "none")
		{
			newObj.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
		else
		{
			// The sprite name is Icon + "_F" plus the emotion number, with no number for emotion
			// 0; for example, emotion 2 gives Icon_F2. An icon of "none" leaves the portrait
			// transparent.
			TexContainer.single.SetSprite(talkUnit.Icon + "_F" + ((emotion != 0) ? emotion.ToString() : string.Empty), newObj.GetComponent<Image>());
		}
		this.Highlight((short)talkUnit.UnitID, true);
		// If the next entry is another enter, it is consumed and started without waiting, so
		// consecutive enters slide in together.
		switch (TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex))
		{
		case ETalkBoxAction.eEnterLeft:
			this.curIndex += 1;
			base.StartCoroutine(this.EnterUnit((short)TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, this.curIndex).m_fParam, true));
			break;
		case ETalkBoxAction.eEnterRight:
			this.curIndex += 1;
			base.StartCoroutine(this.EnterUnit((short)TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, this.curIndex).m_fParam, false));
			break;
		}
		// PosX is used as given for the right side and negated for the left.
		Vector2 inPos = Vector2.right * (float)talkUnit.PosX * (float)((!left) ? 1 : -1);
		yield return base.StartCoroutine(this.Slide(rtImage, inPos, 0.7f, false));
		yield break;
	}

	/// <summary>
	/// Highlights the leaving unit and starts any immediately following exit at the same time.
	/// After 0.45s it slides the portrait off toward its own side and destroys it, then waits
	/// 0.469s more.
	/// </summary>
	private IEnumerator ExitUnit(short unitID)
	{
		this.Highlight(unitID, true);
		if (TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex) == ETalkBoxAction.eExit)
		{
			this.curIndex += 1;
			base.StartCoroutine(this.ExitUnit((short)TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, this.curIndex).m_fParam));
		}
		yield return base.StartCoroutine(this.CustomWaitForSeconds(0.45f));
		Image target = this.FindImage(unitID);
		RectTransform rtImage = target.transform as RectTransform;
		Vector2 targetPos = Vector2.right * 1200f * (float)((!(target.transform.parent == this.leftRoot.transform)) ? 1 : -1);
		base.StartCoroutine(this.Slide(rtImage, targetPos, 0.7f, true));
		yield return base.StartCoroutine(this.CustomWaitForSeconds(0.469f));
		yield break;
	}

	/// <summary>
	/// Clearing isTalking makes the GoNextPage call below release a waiting line at once instead of
	/// only setting fastRead.
	/// </summary>
	private void FastTutorial()
	{
		this.fastTutorial = true;
		this._set_skip_button(false);
		this.isTalking = false;
		this.GoNextPage();
	}

	/// <summary>
	/// Returns the first Image named with the unit id, searching left then right, or null if none
	/// matches.
	/// </summary>
	private Image FindImage(short unitID)
	{
		Image[] arr = this.leftRoot.GetComponentsInChildren<Image>();
		int j = 0;
		while (j < arr.Length)
		{
			if (arr[j].name == unitID + "")
			{
				return arr[j];
			}
			j++;
		}
		arr = this.rightRoot.GetComponentsInChildren<Image>();
		int i = 0;
		while (i < arr.Length)
		{
			if (arr[i].name == unitID + "")
			{
				return arr[i];
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// White flash: fade up, optional hold, fade down. A hold longer than duration is dropped. Each
	/// fade takes (duration - maintain) / 2; for example, duration 1 and maintain 0.4 give 0.3s up,
	/// 0.4s hold and 0.3s down.
	/// </summary>
	private IEnumerator FlashingScreen(float duration, float maintain = 0f)
	{
		if (duration < maintain)
		{
			maintain = 0f;
		}
		float change_tick = (duration - maintain) / 2f;
		this.frontCoverColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0f, false);
		this.frontCoverColorAnim.gameObject.SetActive(true);
		this.frontCoverColorAnim.ChangeColor(new Color(1f, 1f, 1f, 1f), change_tick, false);
		yield return base.StartCoroutine(this.CustomWaitForSeconds(change_tick));
		if (maintain > 0f)
		{
			yield return base.StartCoroutine(this.CustomWaitForSeconds(maintain));
		}
		this.frontCoverColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), change_tick, false);
		yield return base.StartCoroutine(this.CustomWaitForSeconds(change_tick));
		yield break;
	}

	/// <summary>
	/// Same lookup as FindImage: first Image named with the unit id, left side first, or null.
	/// </summary>
	private Image GetPortrait(short unitID)
	{
		Image[] arr = this.leftRoot.GetComponentsInChildren<Image>();
		foreach (Image j in arr)
		{
			if (j.name == unitID.ToString())
			{
				return j;
			}
		}
		arr = this.rightRoot.GetComponentsInChildren<Image>();
		foreach (Image i in arr)
		{
			if (i.name == unitID.ToString())
			{
				return i;
			}
		}
		return null;
	}

	/// <summary>
	/// The speaker fades to white over 0.3s, and its side root is moved to the other root's sibling
	/// index so that it draws above it. Other portraits fade to 0.3 grey, except the "emotion"
	/// crossfade clones.
	/// </summary>
	private void Highlight(short unitID, bool disableAnother = true)
	{
		UIColorAnim[] arr = this.leftRoot.GetComponentsInChildren<UIColorAnim>();
		for (int j = 0; j < arr.Length; j++)
		{
			if (arr[j].name == unitID.ToString())
			{
				arr[j].ChangeColor(Color.white, 0.3f, false);
				if (this.leftRoot.GetSiblingIndex() < this.rightRoot.GetSiblingIndex())
				{
					this.leftRoot.SetSiblingIndex(this.rightRoot.GetSiblingIndex());
				}
			}
			else if (disableAnother && arr[j].name != "emotion")
			{
				arr[j].ChangeColor(new Color(0.3f, 0.3f, 0.3f), 0.3f, false);
			}
		}
		arr = this.rightRoot.GetComponentsInChildren<UIColorAnim>();
		for (int i = 0; i < arr.Length; i++)
		{
			if (arr[i].name == unitID.ToString())
			{
				arr[i].ChangeColor(Color.white, 0.3f, false);
				if (this.rightRoot.GetSiblingIndex() < this.leftRoot.GetSiblingIndex())
				{
					this.rightRoot.SetSiblingIndex(this.leftRoot.GetSiblingIndex());
				}
			}
			else if (arr[i].name != "emotion")
			{
				arr[i].ChangeColor(new Color(0.3f, 0.3f, 0.3f), 0.3f, false);
			}
		}
	}

	private void OnEnable()
	{
		// Registers this instance for static access; OnDestroy clears it.
		PageTalkBox.obj = this;
	}

	/// <summary>
	/// Main coroutine for the group. It starts only after scene-change and loading pages are gone,
	/// then runs one entry per iteration until GetTalkInfo returns null.
	/// </summary>
	private IEnumerator ProcessTalkBox()
	{
		this.box.gameObject.SetActive(false);
		while (PageChangeScene.obj != null || PageLoading.obj != null)
		{
			yield return null;
		}
		for (;;)
		{
			JTalkInfo talkInfo = TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, this.curIndex);

            // Tracking id is group * 100 + index; for example, group 12 at index 3 sends 1203. It
            // is sent before the null check, so the end of a group is reported too.
            PushMgr.SetTDMsg(talkGroupID * 100 + curIndex, "Tutorial");
            PlatformInterface.Instance.appsFlyerTrackCustomEvent("Tutorial", talkGroupID * 100 + curIndex + "");

			if (talkInfo == null)
			{
				// End of group: a replay moves the talk player on. Otherwise the page closes,
				// after 0.5s for group 10000, and the group is recorded in story history and its
				// stored talk info deleted, unless this is a quest talk.
				if (this.m_isReplay)
				{
					PageTalkPlayer.obj.GoNextTalkBox();
				}
				else
				{
					if (talkGroupID == 10000)
					{
						yield return CustomWaitForSeconds(0.5f);
						ExcuteCommand("close_page");
					}
					else 
					{
						ExcuteCommand("close_page");
					}

					if (!Info.bQuestTalk)
					{//任务对话不算需要对话历史记录进行回放
						Info.storyHistory.Complete(this.talkGroupID);
	                    PageMgr.DelectTalkInfoById(this.talkGroupID);
					}
				}
				this._set_skip_button(false);
				break;
			}
			// Voice plays whenever a sound name is set, even in fast tutorial mode.
			if (talkInfo.m_soundName != string.Empty)
			{
				ContainerSys.SoundContainer.single.PlaySourceWithStopLastSound(talkInfo.m_soundName, 1f, "DialogSound/");
			}
			switch ((ETalkBoxAction)talkInfo.m_byActionType)
			{
			case ETalkBoxAction.eStartTalkBox:
				{
					this.CheckCutInShowUIAction();
					// An m_fParam of 3 or 8 leaves the battle running and the hero's state
					// untouched.
					bool battleEnd = (int)talkInfo.m_fParam == 3 || (int)talkInfo.m_fParam == 8;
					if (World.single != null)
					{
						bool stopDone = false;
						if (!string.IsNullOrEmpty(talkInfo.m_dynamicParam))
						{
							// When present, this text goes through bool.Parse, so it has to read
							// true or false; a true value also keeps the hero's state.
							stopDone = bool.Parse(talkInfo.m_dynamicParam);
						}
						if (World.mainHero != null && !battleEnd && !stopDone)
						{
							World.mainHero.CancelMustAttack();
							World.mainHero.ChangeState(UnitBattle.State.Normal, -1);
						}
						// Outside tutorial worlds, enemy zones stop moving, and those not in Blitz
						// animation go back to Nor animation and the Normal state.
						if (!World.single.isTutorial)
						{
							for (int i = 0; i < World.single.listEnemyZone.Count; i++)
							{
								World.single.listEnemyZone[i].mustMoving = false;
								if (World.single.listEnemyZone[i].cat != UnitBase.AniCat.Blitz)
								{
									World.single.listEnemyZone[i].PlayAnimation(UnitBase.AniCat.Nor);
									World.single.listEnemyZone[i].ChangeState(UnitBattle.State.Normal, -1);
								}
							}
						}
					}
					if (!battleEnd)
					{
						this.stop_battle = true;
						this.StopBattle();
					}
					ETalkBoxAction nextActionType = TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex);

					// The 0.5s pause is skipped when a curtain follows, so the spotlight appears
					// immediately.
					if (nextActionType != ETalkBoxAction.eCurtainClick)
					{
						yield return base.StartCoroutine(this.CustomWaitForSeconds(0.5f));
					}
					this.enableSkip = true;
					this._set_skip_button(true);
					// Tutorial groups relabel the skip button, except during replay, where it
					// keeps its progress label.
					this.m_isTutorial = talkInfo.m_bTutorial;
					if (this.m_isTutorial && !this.m_isReplay)
					{
						this.txtBtnSkip.SetText(STR.Get("UI1150"));
					}
					break;
				}
			case ETalkBoxAction.eEnterLeft:
				if (!this.fastTutorial)
				{
					yield return base.StartCoroutine(this.EnterUnit((short)talkInfo.m_fParam, true));
				}
				break;
			case ETalkBoxAction.eEnterRight:
				if (!this.fastTutorial)
				{
					yield return base.StartCoroutine(this.EnterUnit((short)talkInfo.m_fParam, false));
				}
				break;
			case ETalkBoxAction.eExit:
				if (!this.fastTutorial)
				{
					yield return base.StartCoroutine(this.ExitUnit((short)talkInfo.m_fParam));
				}
				break;
			case ETalkBoxAction.eTalk:
				if (!this.fastTutorial)
				{
					// An entry with no text finishes immediately; nextPage stays true, so the loop
					// does not wait.
					if (talkInfo.m_strParam == null)
					{
						break;
					}
					string talk = talkInfo.m_strParam;
					TalkBoxMgr.single.AddColorTag(ref talk);
					yield return base.StartCoroutine(this.Talk((short)talkInfo.m_fParam, talk, talkInfo.m_byEmotion));
	                    if (addTwo) {
	                        curIndex += 1;
	                      addTwo = false;
	                   }
				}
				break;
				case ETalkBoxAction.eDisableSkip:
				break;
				case ETalkBoxAction.eEnableSkip:
				break;
			// Stop and start are only called when stop_battle says the state actually changes, so
			// they stay paired.
			case ETalkBoxAction.eStopBattle:
				if (!this.stop_battle)
				{
					this.stop_battle = true;
					this.StopBattle();
				}
				break;
			case ETalkBoxAction.eStartBattle:
				if (this.stop_battle)
				{
					this.stop_battle = false;
					this.ResumeBattle();
				}
				break;
			// Curtains are not shown during replay, so a replay never waits for taps on game UI.
			case ETalkBoxAction.eCurtainClick:
				if (!this.m_isReplay)
				{
					yield return base.StartCoroutine(this.ShowCurtain((ECurtainClickWaitType)(int)talkInfo.m_fParam, talkInfo.m_strParam, talkInfo.m_stringTalk, talkInfo.m_attachDir));
				}
				break;
			case ETalkBoxAction.eWait_Sec:
				if (!this.fastTutorial)
				{
					yield return base.StartCoroutine(this.CustomWaitForSeconds(talkInfo.m_fParam));
				}
				break;
			case ETalkBoxAction.eShake:
				if (!this.fastTutorial)
				{
					bool needLeft = false;
					bool needRight = false;
					// 0 shakes the left side, 1 the right and 2 both; any other value shakes
					// nothing but still waits.
					switch ((int)talkInfo.m_fParam)
					{
					case 0:
						needLeft = true;
						break;
					case 1:
						needRight = true;
						break;
					case 2:
						needLeft = true;
						needRight = true;
						break;
					}
					yield return base.StartCoroutine(this.ShakeUnit(needLeft, needRight));
				}
				break;
			// Blocks until a TutorialTag with this tag exists, even in fast or replay mode.
			case ETalkBoxAction.eWait_TagExist:
				while (TutorialTag.GetByTag(talkInfo.m_strParam) == null)
				{
					yield return null;
				}
				break;
			case ETalkBoxAction.eAddSkillEnergy:
				if (World.mainHero)
				{
					World.mainHero.AddSkillEnergy(talkInfo.m_fParam);
				}
				break;
			case ETalkBoxAction.eShowUI:
				this.ShowUI(talkInfo.m_strParam, true);
				break;
			case ETalkBoxAction.eHideUI:
				this.ShowUI(talkInfo.m_strParam, false);
				break;
			case ETalkBoxAction.eMainHeroAngle:
				World.mainHero.transform.localEulerAngles = Vector3.up * talkInfo.m_fParam;
				break;
			// An m_fParam of -1 targets the highest sweepable dungeon and stops at its info; any
			// other value is the dungeon id, and the full start sequence runs.
			case ETalkBoxAction.eCurtainClickForStartDun:
				{
					bool stopAtDunInfo = talkInfo.m_fParam == -1f;
					short tarDunID = (!stopAtDunInfo) ? ((short)talkInfo.m_fParam) : Info.GetMaxSweepableDun();
					yield return base.StartCoroutine(this.CurtainClickForStartDun(tarDunID,stopAtDunInfo));
					break;
				}
			case ETalkBoxAction.eFlashScreen:
				if (!this.fastTutorial)
				{
					// m_strParam holds the hold time as text, parsed with float.Parse.
					float maintain = string.IsNullOrEmpty(talkInfo.m_strParam) ? 0f : float.Parse(talkInfo.m_strParam);
					yield return base.StartCoroutine(this.FlashingScreen(talkInfo.m_fParam, maintain));
				}
				break;
				case ETalkBoxAction.eBgImageOn:
				if (!this.fastTutorial)
				{
					this.SetBgImageOn(talkInfo.m_strParam);
				}
				break;
			case ETalkBoxAction.eBgImageOff:
				if (!this.fastTutorial)
				{
					this.backgroundAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 1f, true);
					this.backgroundRAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 1f, true);
				}
				break;
			case ETalkBoxAction.ePauseAI:
				for (int i = 0; i < World.single.listEnemyZone.Count; i++)
				{
					World.single.listEnemyZone[i].PauseAI();
				}
				break;
			case ETalkBoxAction.eBlackOn:
				base.StartCoroutine(this.BlackOnOff(true));
				break;
			case ETalkBoxAction.eBlackOff:
				base.StartCoroutine(this.BlackOnOff(false));
				break;
				case ETalkBoxAction.eStartAI:
				for (int i = 0; i < World.listAllUnit.Count; i++)
				{
					World.listAllUnit[i].StopAI = false;
				}
				break;
			case ETalkBoxAction.eStopAI:
				for (int i = 0; i < World.listAllUnit.Count; i++)
				{
					World.listAllUnit[i].StopAI = true;
				}
				break;
			case ETalkBoxAction.eMoveCamera:
				// Text with a comma after its first character is read as a camera position.
				// Otherwise it is a unit id, and the camera follows the first unit with that id,
				// passing m_fParam > 0 as the player flag.
				if (talkInfo.m_dynamicParam.IndexOf(',') > 0)
				{
					World.cam.SetBasicTargetSec(StrParser.ParseVec3(talkInfo.m_dynamicParam));
				}
				else
				{
					foreach (var x in World.listUnit)
					{
						if (x.info.UnitID == short.Parse(talkInfo.m_dynamicParam))
						{
							bool isPlayer = talkInfo.m_fParam > 0;
							World.cam.SetTarget(x.transform, isPlayer);
							break;
						}
					}
				}
				break;
			case ETalkBoxAction.ePlayAni:
			{
				// Not awaited: the animation is set and the loop moves on. m_fParam follows
				// PlayAni's 0 / -1 / unit id rule.
				int ani = int.Parse(talkInfo.m_dynamicParam);
				short itemId = (short)talkInfo.m_fParam;
				base.StartCoroutine(this.PlayAni(itemId, ani));
				break;
			}
			case ETalkBoxAction.eAddNpc:
				break;
			case ETalkBoxAction.eRemoveNpc:
				World.single.RemoveNPC((int)talkInfo.m_fParam);
				break;
				case ETalkBoxAction.eChat:
				{
					// Same target rule as PlayAni: 0 is the hero, -1 every unit, and anything else
					// the first matching unit.
					if ((short)talkInfo.m_fParam == 0)
					{
						World.mainHero.MakePoptalkByRandom(talkInfo.m_strParam);
					}
					else
					{
						foreach (var x in World.listUnit)
						{
							if ((short)talkInfo.m_fParam == -1)
							{
								x.MakePoptalkByRandom(talkInfo.m_strParam);
							}
							else if (x.info.UnitID == (short)talkInfo.m_fParam)
							{
								x.MakePoptalkByRandom(talkInfo.m_strParam);
								break;
							}
						}
					}
					break;
				}
                //续接
                  case ETalkBoxAction.eSwithDialog:
                {
                       // Two-option choice: m_dynamicParam holds two string ids separated by '|',
                       // and it needs both parts. Each option gets colour codes and the player's
                       // nick before colour tags.
                       string[] talks = talkInfo.m_dynamicParam.Split(new char[] { '|' });
                        string talkA = STR.Get(talks[0]);
                        string talkB = STR.Get(talks[1]);

                      talkA = STR.GetRoleName(STR.GetColorStr(talkA), Info.jAccountInfo.m_strNick);
                       talkB = STR.GetRoleName(STR.GetColorStr(talkB), Info.jAccountInfo.m_strNick);


					TalkBoxMgr.single.AddColorTag(ref talkA);
                    TalkBoxMgr.single.AddColorTag(ref talkB);

                    string talk = talkInfo.m_strParam;
					TalkBoxMgr.single.AddColorTag(ref talk);
					yield return base.StartCoroutine(this.Talk((short)talkInfo.m_fParam, talk, talkInfo.m_byEmotion));

                    // The next indicator, the full-screen next button and the box's ButtonEffect
                    // are turned off, so only SelectA or SelectB can set nextPage and release the
                    // loop.
                    this.next.gameObject.SetActive(false);
                    this.m_btnFullNext.enabled =false;
                    this.box.transform.GetComponent<ButtonEffect>().enabled = false;
                    this.contentsA.text = talkA;
                    this.contentsB.text = talkB;

                    this.m_rtcontentsABg.gameObject.SetActive(true);
                    this.m_rtcontentsBBg.gameObject.SetActive(true);
                    if (addTwo) {
                        curIndex += 1;
                      addTwo = false;
                    }
                    break;
                }

                //任务对话
                case ETalkBoxAction.eNextStep:
                {
                    // Single-option quest step: m_dynamicParam is used as the option text itself,
                    // not as a string id, and only panel A is shown. Selecting it leaves
                    // nRewardIndex unchanged because B is hidden.
                    this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0.5f), 0f, false);
                       string talkA = talkInfo.m_dynamicParam;

                      talkA = STR.GetRoleName(STR.GetColorStr(talkA), Info.jAccountInfo.m_strNick);
                      TalkBoxMgr.single.AddColorTag(ref talkA);
                    string talk = talkInfo.m_strParam;
                      TalkBoxMgr.single.AddColorTag(ref talk);

                      yield return base.StartCoroutine(this.QuestTalk((short)talkInfo.m_fParam, talk, talkInfo.m_byEmotion));
				   
                       GameDebug.Log("eNextStep");
                      this.contentsA.text = talkA;
                      this.m_rtcontentsABg.gameObject.SetActive(true);
                      this.m_rtcontentsBBg.gameObject.SetActive(false);
                      break;
                }

                //任务对话续接
                case ETalkBoxAction.eSelectSubDialog:
                {
                    // Quest version of the two-option choice: the speaker name comes from the NPC
                    // config, and the full-screen next button object is hidden until a choice is
                    // made.
                    this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0.5f), 0f, false);
                    string[] talks = talkInfo.m_dynamicParam.Split(new char[] { '|' });
                    string talkA = STR.Get(talks[0]);
                    string talkB = STR.Get(talks[1]);

                    talkA = STR.GetRoleName(STR.GetColorStr(talkA), Info.jAccountInfo.m_strNick);
                    talkB = STR.GetRoleName(STR.GetColorStr(talkB), Info.jAccountInfo.m_strNick);


                    TalkBoxMgr.single.AddColorTag(ref talkA);
                    TalkBoxMgr.single.AddColorTag(ref talkB);

                    string talk = talkInfo.m_strParam;
                    TalkBoxMgr.single.AddColorTag(ref talk);
                    yield return base.StartCoroutine(this.QuestTalk((short)talkInfo.m_fParam, talk, talkInfo.m_byEmotion));

                    GameDebug.Log("eSelectSubDialog");

                    this.next.gameObject.SetActive(false);

                    m_btnFullNext.gameObject.SetActive(false);

                    this.contentsA.text = talkA;
                    this.contentsB.text = talkB;

                    this.m_rtcontentsABg.gameObject.SetActive(true);
                    this.m_rtcontentsBBg.gameObject.SetActive(true);
                    break;
                }

                //普通任务对话
                case ETalkBoxAction.eQuestTalk:
                {
                    // Choice panels are hidden and the full-screen next button comes back. An
                    // entry with no text does not wait.
                    this.m_rtcontentsABg.gameObject.SetActive(false);
                    this.m_rtcontentsBBg.gameObject.SetActive(false);
                    this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0.5f), 0f, false);
                    if (talkInfo.m_strParam == null)
                    {
                        break;
                    }
                    m_btnFullNext.gameObject.SetActive(true);
					string talk = talkInfo.m_strParam;
					TalkBoxMgr.single.AddColorTag(ref talk);
                    yield return base.StartCoroutine(this.QuestTalk((short)talkInfo.m_fParam, talk, talkInfo.m_byEmotion));
                    break;
                }

                case ETalkBoxAction.eGameWin:
					World.single.DieAllTeam(false, true);
					break;
                case ETalkBoxAction.eExcuteCommand:
				{
					// Lets an entry run any page command, such as close_page, through the same
					// dispatcher as buttons.
					this.ExcuteCommand(talkInfo.m_strParam);
					break;
				}
				case ETalkBoxAction.eCurtainClickSerialTag:
				{
					// Serial-tag curtains are skipped during replay, like ordinary curtains.
					if (this.m_isReplay)
					{
						break;
					}
					yield return base.StartCoroutine(CheckSerialTag((ECurtainClickWaitType)(int)talkInfo.m_fParam,talkInfo.m_strParam));
					break;
				}
				case ETalkBoxAction.eAddAssistUnit:
				{
					Vector3 GetPos = StrParser.ParseVec3(talkInfo.m_dynamicParam);
                    // Started on the world without waiting; the position is parsed from
                    // m_dynamicParam.
                    base.StartCoroutine(World.single.AddAssistUnit((short)talkInfo.m_fParam, GetPos));
					break;
				}
			}
			// Visible choice backgrounds are resized to their text's preferred height plus GAP;
			// for example, 52 becomes 62.
			if (this.m_rtcontentsABg.gameObject.activeSelf)
			{
				this.m_rtcontentsABg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.contentsA.preferredHeight + GAP);
			}
			if (this.m_rtcontentsBBg.gameObject.activeSelf)
			{
				this.m_rtcontentsBBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.contentsB.preferredHeight + GAP);
			}
			while (!this.nextPage)
			{
				yield return null;
			}


            // Group 76 is recorded as complete once its entry 3 is passed.
            if (talkGroupID == 76 && curIndex==3)
            {
                Info.storyHistory.Complete(this.talkGroupID);
                PageMgr.DelectTalkInfoById(this.talkGroupID);
            }

			// Guide quest progress is checked with the index of the step just finished, before the
			// increment.
			QuestMgr.getInstance().CheckGuideQuestFinish(talkGroupID, curIndex);


			this.curIndex += 1;
		}
		yield break;
	}

	/// <summary>
	/// Restores every backup list, including toggle interactability, and empties them.
	/// </summary>
	private void RollBackButtonEnable()
	{
		this.RollbackEnable<GraphicRaycaster>(ref this.listRaycasterEnable);
		this.RollbackEnable<Button>(ref this.buttonEnable);
		this.RollbackEnable<ButtonEffect>(ref this.buttonEffectEnable);
		this.RollbackEnable<ScrollRect>(ref this.scrollRectEnable);
		this.RollbackEnable<EventTrigger>(ref this.eventTriggerEnable);
        this.RollbackInteractable<Toggle>(ref this.toggleInteractable);
	}

	/// <summary>
	/// Components destroyed since the backup are skipped. The list is cleared, so a second call
	/// restores nothing.
	/// </summary>
	private void RollbackEnable<T>(ref List<KeyValuePair<T, bool>> listEnable) where T : Behaviour
	{
		for (int i = 0; i < listEnable.Count; i++)
		{
			if (listEnable[i].Key != null)
			{
				T key = listEnable[i].Key;
				key.enabled = listEnable[i].Value;
			}
		}
		listEnable.Clear();
	}

    /// <summary>
    /// Same as RollbackEnable, but for Selectable.interactable.
    /// </summary>
    private void RollbackInteractable<T>(ref List<KeyValuePair<T, bool>> listInteractable) where T : Selectable
    {
        for (int i = 0; i < listInteractable.Count; i++)
        {
            if (listInteractable[i].Key != null)
            {
                T key = listInteractable[i].Key;
                key.interactable = listInteractable[i].Value;
            }
        }
        listInteractable.Clear();
    }

	/// <summary>
	/// Records and turns off every T under root except those on or under except, so only the
	/// tagged element stays usable; RollbackEnable restores them.
	/// </summary>
	private void BackupEnable<T>(Transform root, ref List<KeyValuePair<T, bool>> listEnable, Transform except) where T : Behaviour
	{
		// The true argument also collects components on inactive objects, so they are recorded and
		// restored as well.
		T[] comps = root.GetComponentsInChildren<T>(true);
		for (int i = 0; i < comps.Length; i++)
		{
			if (except != null && comps[i].transform.IsChildOf(except))
			{
				continue;
			}
			listEnable.Add(new KeyValuePair<T, bool>(comps[i], comps[i].enabled));
			comps[i].enabled = false;
		}
	}

	/// <summary>
	/// Same as BackupEnable, but it records and clears interactable.
	/// </summary>
	private void BackupInteractable<T>(Transform root, ref List<KeyValuePair<T, bool>> listInteractable, Transform except) where T : Selectable
	{
		T[] comps = root.GetComponentsInChildren<T>(true);
		for (int i = 0; i < comps.Length; i++)
		{
			if (except != null && comps[i].transform.IsChildOf(except))
			{
				continue;
			}
			listInteractable.Add(new KeyValuePair<T, bool>(comps[i], comps[i].interactable));
			comps[i].interactable = false;
		}
	}

	/// <summary>
	/// Loads sprite X for the left half and XR for the right, sets both transparent instantly, then
	/// fades them in over 1.5s.
	/// </summary>
	private void SetBgImageOn(string background_name)
	{
		TexContainer.single.SetSprite(background_name, this.background);
		TexContainer.single.SetSprite(background_name + "R", this.backgroundR);
		this.backgroundAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0f, false);
		this.backgroundRAnim.ChangeColor(new Color(1f, 1f, 1f, 0f), 0f, false);
		this.backgroundAnim.gameObject.SetActive(true);
		this.backgroundRAnim.gameObject.SetActive(true);
		this.backgroundAnim.ChangeColor(Color.white, 1.5f, false);
		this.backgroundRAnim.ChangeColor(Color.white, 1.5f, false);
	}

	/// <summary>
	/// Records then overwrites input state, so it has to be paired with RollBackButtonEnable before
	/// it is called again, because the previous backups are cleared here without being restored.
	/// </summary>
	private void SetButtonEnable(Transform except)
	{
		this.parentRaycaster = null;
		this.listRaycasterEnable.Clear();
		this.buttonEnable.Clear();
		this.buttonEffectEnable.Clear();
		this.scrollRectEnable.Clear();
		this.eventTriggerEnable.Clear();
        this.toggleInteractable.Clear();
		if (except != null)
		{
			this.parentRaycaster = except.GetComponentInParent<GraphicRaycaster>();
		}
		List<GraphicRaycaster> raycasters = new List<GraphicRaycaster>();
		raycasters.AddRange(UnityEngine.Object.FindObjectsOfType<GraphicRaycaster>());
		// Every raycaster in the scene is recorded, and only the target's own and this page's stay
		// on. With a null except, as in the no-touch wait, only this page's raycaster stays on.
		for (int i = 0; i < raycasters.Count; i++)
		{
			this.listRaycasterEnable.Add(new KeyValuePair<GraphicRaycaster, bool>(raycasters[i], raycasters[i].enabled));
			raycasters[i].enabled = (raycasters[i] == this.parentRaycaster || raycasters[i] == this.raycaster);
		}
		// Inside the target's canvas, clickable components not on or under the target are turned
		// off.
		if (this.parentRaycaster != null)
		{
			this.BackupEnable<Button>(this.parentRaycaster.transform, ref this.buttonEnable, except);
			this.BackupEnable<ButtonEffect>(this.parentRaycaster.transform, ref this.buttonEffectEnable, except);
			this.BackupEnable<ScrollRect>(this.parentRaycaster.transform, ref this.scrollRectEnable, except);
			this.BackupEnable<EventTrigger>(this.parentRaycaster.transform, ref this.eventTriggerEnable, except);
            this.BackupInteractable<Toggle>(this.parentRaycaster.transform, ref this.toggleInteractable, except);
		}
    }

	/// <summary>
	/// Re-highlights every active portrait on the shaken sides, using child names parsed as unit
	/// ids. After 0.2s each root gets a tween of three left-right jolts of 15–25 units at 0.03s
	/// each, then a return to 0, about 0.21s in all.
	/// </summary>
	private IEnumerator ShakeUnit(bool left, bool right)
	{
		List<GameObject> shakeRoots = new List<GameObject>();
		if (left)
		{
			shakeRoots.Add(this.leftRoot.gameObject);
		}
		if (right)
		{
			shakeRoots.Add(this.rightRoot.gameObject);
		}
		for (int i = 0; i < shakeRoots.Count; i++)
		{
			Transform rootTrans = shakeRoots[i].transform;
			for (int j = 0; j < rootTrans.childCount; j++)
			{
				Transform child = rootTrans.GetChild(j);
				if (child.gameObject.activeSelf)
				{
					this.Highlight(short.Parse(child.name), false);
				}
			}
		}
		yield return base.StartCoroutine(this.CustomWaitForSeconds(0.2f));
		for (int i = 0; i < shakeRoots.Count; i++)
		{
			TweenUIPosition tween = shakeRoots[i].AddComponent<TweenUIPosition>();
			for (int k = 0; k < 3; k++)
			{
				tween.Add(new TweenPoint(-UnityEngine.Random.Range(15f, 25f), 0f, 0.03f));
				tween.Add(new TweenPoint(UnityEngine.Random.Range(15f, 25f), 0f, 0.03f));
			}
			tween.Add(new TweenPoint(0f, 0f, 0.03f));
			tween.BeginTween();
		}
		yield return base.StartCoroutine(this.CustomWaitForSeconds(SLIDE_TIME));
	}

	private IEnumerator ShowCurtain(ECurtainClickWaitType waitType, string strParam, string stringTalk = "", Tooltip.AttachDir attachDir = Tooltip.AttachDir.Up)
	{
		if (this.enableSkip)
		{
			this._set_skip_button(false);
		}
		// When the tag is missing or not under an active canvas, the wait entries that follow are
		// skipped and the whole page is destroyed, which ends the talk and runs OnDestroy.
		TutorialTag tutorialTag = TutorialTag.GetByTag(strParam);
		if (tutorialTag == null || tutorialTag.GetComponentInParent<Canvas>() == null || !tutorialTag.GetComponentInParent<Canvas>().gameObject.activeSelf)
		{
			bool skipping = true;
			while (skipping)
			{
				ETalkBoxAction upcoming = TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex);
				if (upcoming == ETalkBoxAction.eWait_Sec || upcoming == ETalkBoxAction.eWait_TagExist)
				{
					this.curIndex += 1;
				}
				else
				{
					skipping = false;
				}
			}
			UnityEngine.Object.Destroy(this.gameObject);
			yield break;
		}
		// Both portrait roots slide off, and after 0.469s their children are destroyed, so later
		// lines enter their portraits again.
		base.StartCoroutine(this.Slide(this.leftRoot, Vector2.right * -1200f, SLIDE_TIME, false));
		base.StartCoroutine(this.Slide(this.rightRoot, Vector2.right * SLIDE_LENGTH, SLIDE_TIME, false));
		yield return base.StartCoroutine(this.CustomWaitForSeconds(0.469f));
		for (int i = 0; i < this.leftRoot.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.leftRoot.GetChild(i).gameObject);
		}
		for (int i = 0; i < this.rightRoot.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.rightRoot.GetChild(i).gameObject);
		}
		this.shadowColorAnim.ChangeColor(new Color(0f, 0f, 0f, 0f), 0.2f, false);
		// eWait1sec shows the curtain without touch and locks input on everything except this
		// page.
		bool noTouch = waitType == ECurtainClickWaitType.eWait1sec;
		if (this.m_Action != null)
		{
			this.m_Action();
		}
		this.curtain.ShowCurtain(tutorialTag, 0.2f, noTouch);
		// The target's raycaster is forced on for the curtain and put back to its previous state
		// afterwards.
		GraphicRaycaster targetRaycaster = tutorialTag.GetComponentInParent<GraphicRaycaster>();
		bool targetRaycasterEnable = false;
		if (targetRaycaster != null)
		{
			targetRaycasterEnable = targetRaycaster.enabled;
			targetRaycaster.enabled = true;
		}
		// Instant UI entries queued after the curtain run now, while the curtain is up.
		this.CheckCutInShowUIAction();
		// If the tagged object is inactive, the following wait entries are skipped and this
		// curtain step ends here.
		if (!tutorialTag.gameObject.activeSelf)
		{
			bool skipping = true;
			while (skipping)
			{
				ETalkBoxAction upcoming = TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex);
				if (upcoming == ETalkBoxAction.eWait_Sec || upcoming == ETalkBoxAction.eWait_TagExist)
				{
					this.curIndex += 1;
				}
				else
				{
					skipping = false;
				}
			}
			yield break;
		}
		this.SetButtonEnable(noTouch ? null : tutorialTag.transform);
		// Input is locked for the wait, and after 0.4s the shadow is hidden.
		yield return base.StartCoroutine(this.CustomWaitForSeconds(0.4f));
		this.shadowColorAnim.gameObject.SetActive(false);
		switch (waitType)
		{
		// Waits for a tap on the tag's button, its contentsClick or its toggle. When none of them
		// is enabled, or the tag is inactive, it waits 0.5s instead.
		case ECurtainClickWaitType.eDefault:
		{
			this._waitForCurtainClick = true;
			bool hasClickTarget = false;
			this.box.gameObject.SetActive(false);
			this.m_rtFrame.gameObject.SetActive(false);
			Button targetButton = tutorialTag.GetComponent<Button>();
			// The lambda is kept in a local so that RemoveListener receives the same delegate that
			// was added.
			UnityAction onTargetClick = () => this.CurtainClickEx(tutorialTag.tag);
			if (targetButton != null && targetButton.enabled)
			{
				targetButton.onClick.AddListener(onTargetClick);
				hasClickTarget = true;
			}
			if (tutorialTag.contentsClick != null && tutorialTag.contentsClick.enabled)
			{
				tutorialTag.contentsClick.SetCurtain();
				hasClickTarget = true;
			}
			if (tutorialTag.toggleClick != null && tutorialTag.toggleClick.enabled)
			{
				tutorialTag.toggleClick.onValueChanged.AddListener(this.CurtainClick);
				hasClickTarget = true;
			}
			if (hasClickTarget && tutorialTag.gameObject.activeSelf)
			{
				while (this._waitForCurtainClick)
				{
					yield return null;
				}
			}
			else
			{
				yield return base.StartCoroutine(this.CustomWaitForSeconds(0.5f));
			}
			// Listeners are removed so that later taps on the element no longer call CurtainClick.
			if (targetButton != null)
			{
				targetButton.onClick.RemoveListener(onTargetClick);
			}
			if (tutorialTag.toggleClick != null)
			{
				tutorialTag.toggleClick.onValueChanged.RemoveListener(this.CurtainClick);
			}
			break;
		}
		// Character waits poll the hero's animation category through WaitUnitAction.
		case ECurtainClickWaitType.eCharMove:
			yield return base.StartCoroutine(this.WaitUnitAction(UnitBase.AniCat.Step));
			break;
		case ECurtainClickWaitType.eCharTag:
			yield return base.StartCoroutine(this.WaitUnitAction(UnitBase.AniCat.Tagin));
			break;
		case ECurtainClickWaitType.eCharAttack:
			yield return base.StartCoroutine(this.WaitUnitAction(UnitBase.AniCat.Atk0));
			break;
		case ECurtainClickWaitType.eCharAvoid:
			yield return base.StartCoroutine(this.WaitUnitAction(UnitBase.AniCat.Roll));
			break;
		case ECurtainClickWaitType.eCharSkill:
			yield return base.StartCoroutine(this.WaitUnitAction(UnitBase.AniCat.Spc2));
			break;
		case ECurtainClickWaitType.eWait1sec:
			yield return base.StartCoroutine(this.CustomWaitForSeconds(1.2f));
			break;
		case ECurtainClickWaitType.eAutoBattle:
			while (!World.single.IsAuto)
			{
				yield return null;
			}
			break;
		case ECurtainClickWaitType.eCharDef:
			yield return base.StartCoroutine(this.WaitUnitAction(UnitBase.AniCat.Def));
			break;
		// Like eDefault, but it also shows the tip frame with the localised stringTalk next to the
		// element, with an arrow.
		case ECurtainClickWaitType.eClickTips:
		{
			this._waitForCurtainClick = true;
			bool hasClickTarget = false;
			this.box.gameObject.SetActive(false);
			this.m_rtFrame.gameObject.SetActive(true);
			this.m_textDesc.text = STR.Get(stringTalk);
			this.SetPosition(tutorialTag.transform, attachDir, true);
			Button targetButton = tutorialTag.GetComponent<Button>();
			UnityAction onTargetClick = () => this.CurtainClickEx(tutorialTag.tag);
			if (targetButton != null && targetButton.enabled)
			{
				targetButton.onClick.AddListener(onTargetClick);
				hasClickTarget = true;
			}
			if (tutorialTag.contentsClick != null && tutorialTag.contentsClick.enabled)
			{
				tutorialTag.contentsClick.SetCurtain();
				hasClickTarget = true;
			}
			if (tutorialTag.toggleClick != null && tutorialTag.toggleClick.enabled)
			{
				tutorialTag.toggleClick.onValueChanged.AddListener(this.CurtainClick);
				hasClickTarget = true;
			}
			if (hasClickTarget && tutorialTag.gameObject.activeSelf)
			{
				while (this._waitForCurtainClick)
				{
					yield return null;
				}
			}
			else
			{
				yield return base.StartCoroutine(this.CustomWaitForSeconds(0.5f));
			}
			if (targetButton != null)
			{
				targetButton.onClick.RemoveListener(onTargetClick);
			}
			if (tutorialTag.toggleClick != null)
			{
				tutorialTag.toggleClick.onValueChanged.RemoveListener(this.CurtainClick);
			}
			break;
		}
		case ECurtainClickWaitType.eClickBox:
			this.box.gameObject.SetActive(false);
			this.m_rtFrame.gameObject.SetActive(false);
			// The click wait runs without being awaited, so the curtain closes now while
			// ClickDoAll keeps its listeners until a tap.
			base.StartCoroutine(this.ClickDoAll(tutorialTag));
			break;
		}
		// The page and its raycaster are turned back on before the curtain closes over 0.2s.
		this.enabled = true;
		this.raycaster.enabled = true;
		if (targetRaycaster != null)
		{
			targetRaycaster.enabled = targetRaycasterEnable;
		}
		this.shadowColorAnim.gameObject.SetActive(true);
		this.curtain.EndCurtain(0.2f);
		// Trailing wait entries are consumed here. eWait_Sec waits its seconds, and eWait_TagExist
		// waits until the tag exists. For example, Wait_Sec 1.0 followed by Talk waits 1s and
		// leaves curIndex on the wait.
		bool waitEvent = true;
		while (waitEvent)
		{
			ETalkBoxAction upcoming = TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex);
			if (upcoming == ETalkBoxAction.eWait_Sec)
			{
				this.curIndex += 1;
				yield return base.StartCoroutine(this.CustomWaitForSeconds(TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, this.curIndex).m_fParam));
			}
			else if (upcoming == ETalkBoxAction.eWait_TagExist)
			{
				this.curIndex += 1;
				while (TutorialTag.GetByTag(TalkBoxMgr.single.GetTalkInfo(this.talkGroupID, this.curIndex).m_strParam) == null)
				{
					yield return null;
				}
			}
			else
			{
				waitEvent = false;
			}
		}
		ETalkBoxAction followAction = TalkBoxMgr.single.GetNextActionType(this.talkGroupID, this.curIndex);
		yield return base.StartCoroutine(this.CustomWaitForSeconds(0.1f));
		// Unless the group ends or another curtain follows, the shadow dims to 0.5 and the
		// portrait roots slide back on screen.
		if (followAction != ETalkBoxAction.eNone && followAction != ETalkBoxAction.eCurtainClick)
		{
			this.shadowColorAnim.ChangeColor(new Color(0f, 0f, 0f, 0.5f), 0.4f, false);
			yield return base.StartCoroutine(this.CustomWaitForSeconds(0.3f));
			base.StartCoroutine(this.Slide(this.leftRoot, Vector2.zero, SLIDE_TIME, false));
			base.StartCoroutine(this.Slide(this.rightRoot, Vector2.zero, SLIDE_TIME, false));
		}
		// Input is restored last, after any trailing waits.
		this.RollBackButtonEnable();
		if (this.enableSkip)
		{
			this._set_skip_button(true);
		}
	}

	/// <summary>
	/// The same tap wait as the eDefault curtain, run on its own without curtain, shadow or input
	/// restore.
	/// </summary>
	private IEnumerator ClickDoAll(TutorialTag tutorialTag)
	{
		this._waitForCurtainClick = true;
		bool hasClickTarget = false;
		Button targetButton = tutorialTag.GetComponent<Button>();
		UnityAction onTargetClick = () => this.CurtainClickEx(tutorialTag.tag);
		if (targetButton != null && targetButton.enabled)
		{
			targetButton.onClick.AddListener(onTargetClick);
			hasClickTarget = true;
		}
		if (tutorialTag.contentsClick != null && tutorialTag.contentsClick.enabled)
		{
			tutorialTag.contentsClick.SetCurtain();
			hasClickTarget = true;
		}
		if (tutorialTag.toggleClick != null && tutorialTag.toggleClick.enabled)
		{
			tutorialTag.toggleClick.onValueChanged.AddListener(this.CurtainClick);
			hasClickTarget = true;
		}
		if (hasClickTarget && tutorialTag.gameObject.activeSelf)
		{
			while (this._waitForCurtainClick)
			{
				yield return null;
			}
		}
		else
		{
			yield return base.StartCoroutine(this.CustomWaitForSeconds(0.5f));
		}
		if (targetButton != null)
		{
			targetButton.onClick.RemoveListener(onTargetClick);
		}
		if (tutorialTag.toggleClick != null)
		{
			tutorialTag.toggleClick.onValueChanged.RemoveListener(this.CurtainClick);
		}
	}

	/// <summary>
	/// strParam is "tagA,tagB,index,flag", and fields after the fourth are ignored. Fewer than four
	/// fields, an unparsable index, an index of 2 or more, or an unparsable flag sets nextPage and
	/// shows nothing.
	/// </summary>
	private IEnumerator CheckSerialTag(ECurtainClickWaitType waitType, string strParam)
	{
		string[] tutoTags = strParam.Split(new char[]{
			             ','
		});
		if (tutoTags == null || tutoTags.Length < 4)
		{
			this.nextPage = true;
			yield break;
		}
		uint index = 0u;
		if (!uint.TryParse(tutoTags[2], out index))
		{
			this.nextPage = true;
			yield break;
		}
		if (index >= 2u)
		{
			this.nextPage = true;
			yield break;
		}
		bool visibleAndEnable = false;
		if (!bool.TryParse(tutoTags[3], out visibleAndEnable))
		{
			this.nextPage = true;
			yield break;
		}
		// The tag at index is tested, and the curtain goes on the other tag. For example,
		// "A,B,0,true" spotlights B only if A is visible and enabled, while "A,B,0,false"
		// spotlights B only if A is missing or not visible.
		TutorialTag tutorialTag = TutorialTag.GetByTag(tutoTags[(int)index]);
		if (visibleAndEnable)
		{
			if (null != tutorialTag && tutorialTag.VisibleAndEnable)
			{
				yield return base.StartCoroutine(this.ShowCurtain(waitType, tutoTags[(index != 0u) ? 0 : 1], string.Empty, Tooltip.AttachDir.Up));
				yield break;
			}
			this.nextPage = true;
			yield break;
		}
		else
		{
			if (null == tutorialTag || !tutorialTag.VisibleAndEnable)
			{
				yield return base.StartCoroutine(this.ShowCurtain(waitType, tutoTags[(index != 0u) ? 0 : 1], string.Empty, Tooltip.AttachDir.Up));
				yield break;
			}
			this.nextPage = true;
			yield break;
		}
	}

	/// <summary>
	/// A tag with no TutorialTag is ignored.
	/// </summary>
	private void ShowUI(string tag, bool show)
	{
		TutorialTag ta = TutorialTag.GetByTag(tag);
		if (ta)
		{
			ta.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Each frame the target moves from where it currently is toward pos by elapsed/sec, so it
	/// slows as it nears pos. Once sec has passed it is snapped exactly to pos, and destroyed if
	/// requested. A target destroyed mid-slide ends the slide.
	/// </summary>
	private IEnumerator Slide(RectTransform rtTarget, Vector2 pos, float sec, bool autoDestroy = false)
	{
		float time = 0f;
		while (time < sec)
		{
			if (rtTarget == null)
			{
				yield break;
			}
			// The rate is taken before time advances, so the first frame does not move the target.
			float rate = Mathf.Min(1f, time / sec);
			time += Time.unscaledDeltaTime;
			rtTarget.anchoredPosition = Vector3.Lerp(rtTarget.anchoredPosition, pos, rate);
			yield return null;
		}
		if (rtTarget)
		{
			rtTarget.anchoredPosition = pos;
			if (autoDestroy)
			{
				UnityEngine.Object.Destroy(rtTarget.gameObject);
			}
		}
		yield break;
	}

	/// <summary>
	/// Clears nextPage so the loop waits for a tap. If the speaker's portrait shows another sprite,
	/// it crossfades to Icon_F plus the emotion number first. Then it shows the box at alpha 0.9,
	/// highlights the speaker and writes "Name:line" with the player's nick substituted.
	/// </summary>
	private IEnumerator Talk(short unitID, string talk, byte emotion)
	{
		this.isTalking = true;
		this.nextPage = false;
		this.fastRead = false;
		this.next.gameObject.SetActive(false);
		TalkBoxUnit_config talkUnit = ConfigMgr.getInstance().getByEntry<TalkBoxUnit_config>(unitID);
		if (talkUnit.Icon.ToLower() != "none")
		{
			Image portrait = this.GetPortrait(unitID);
			if (portrait != null)
			{
				string imo_name = talkUnit.Icon + "_F" + ((emotion != 0) ? emotion.ToString() : string.Empty);
				if (portrait.sprite.name != imo_name)
				{
					yield return base.StartCoroutine(this.ChangeEmotion(portrait, imo_name));
				}
			}
		}
		this.box.gameObject.SetActive(true);
		this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0.9f), 0.2f, false);
		this.Highlight((short)talkUnit.UnitID, true);
		this.contents.text = STR.GetRoleName(STR.Get(talkUnit.Name) + ":" + talk, Info.jAccountInfo.m_strNick);

		this.next.gameObject.SetActive(true);
		this.isTalking = false;
		yield break;
	}

	/// <summary>
	/// Quest version of Talk: no portrait or highlight. The prefix comes from the NPC config, and a
	/// missing config leaves the line without a name.
	/// </summary>
	private IEnumerator QuestTalk(short unitID, string talk, byte emotion)
	{
		this.isTalking = true;
		this.nextPage = false;
		this.fastRead = false;
		this.next.gameObject.SetActive(false);
		Npcbase_config talkNpc = ConfigMgr.getInstance().getByEntry<Npcbase_config>(unitID);
		string name = string.Empty;
		if (talkNpc != null)
		{
			name = STR.Get(talkNpc.Name) + ":";
		}
		this.box.gameObject.SetActive(true);
		this.boxColorAnim.ChangeColor(new Color(1f, 1f, 1f, 0.9f), 0.2f, false);
		this.contents.text = talk;
		// This second assignment decides the text, with the name prefix.
		contents.text = name + talk;
		this.next.gameObject.SetActive(true);
		this.isTalking = false;
		yield return null;
	}

	private void Update()
	{
		if (!this.first)
		{
			return;
		}
		base.StartCoroutine(this.ProcessTalkBox());
		this.first = false;
	}

	/// <summary>
	/// Puts the hero back in the Normal state, then polls each frame until its animation category
	/// equals waitAnim. It then sets TalkBoxMgr flags for that category, resumes a paused battle,
	/// and runs and clears the one-shot PauseAction.
	/// </summary>
	private IEnumerator WaitUnitAction(UnitBase.AniCat waitAnim)
	{
		World.mainHero.CancelMustAttack();
		World.mainHero.ChangeState(UnitBattle.State.Normal, -1);
		while (World.mainHero.cat != waitAnim)
		{
			yield return null;
		}
		if (waitAnim == UnitBase.AniCat.Def)
		{
			TalkBoxMgr.single.FinishBattle = false;
		}
		else if (waitAnim == UnitBase.AniCat.Spc2)
		{
			TalkBoxMgr.single.BackToInit = true;
		}
		else if (waitAnim == UnitBase.AniCat.Roll)
		{
			TalkBoxMgr.single.BackToInit = true;
			TalkBoxMgr.single.TutorialIndex++;
		}
		if (this.stop_battle)
		{
			this.stop_battle = false;
			this.ResumeBattle();
		}
		if (TalkBoxMgr.single.PauseAction != null)
		{
			TalkBoxMgr.single.PauseAction();
			TalkBoxMgr.single.PauseAction = null;
		}
        yield break;
	}

	/// <summary>
	/// Records owner and hides the frame; the actual placement is done one frame later by
	/// _SetPosition.
	/// </summary>
	private void SetPosition(Transform tran, Tooltip.AttachDir dir, bool showArrow = false)
	{
		owner = tran;
		m_rtFrame.gameObject.SetActive(false);
		StartCoroutine(_SetPosition(tran, dir, showArrow));
	}
	private IEnumerator _SetPosition(Transform tran, Tooltip.AttachDir dir, bool showArrow = false)
	{
		// WaitForSeconds(0) resumes on a later frame, so the measurement does not happen in the
		// same call that set the text.
		yield return new WaitForSeconds(0f);
		m_rtFrame.gameObject.SetActive(true);
		// Width is the text's preferred width plus 55, capped at 426, and height is the preferred
		// height plus 40, capped at 180. For example, a width of 300 gives 355 and 400 gives 426.
		float width = Mathf.Min(426f, m_textDesc.preferredWidth + 55f);
		m_rtFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		float height = Mathf.Min(180f, m_textDesc.preferredHeight + 40f);
		m_rtFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		Canvas parentCanvas = tran.GetComponentInParent<Canvas>();
		RectTransform rtElt = (RectTransform)tran;
		Vector3 eltPos = tran.position;
		// The element's position is converted to viewport 0..1 through its canvas's worldCamera
		// and used as both anchors, so pos becomes an offset from the element. This needs a canvas
		// with a worldCamera.
		Vector3 eltPosView = parentCanvas.worldCamera.WorldToViewportPoint(eltPos);
		m_rtFrame.anchorMin = (m_rtFrame.anchorMax = eltPosView);
		Vector2 pos = Vector2.zero;
		Vector2 pivot = Vector2.one * 0.5f;
		Vector2 min = Vector2.zero;
		Vector2 max = Vector2.zero;
		switch (dir)
		{
		case Tooltip.AttachDir.Up:
			{
				pos.y = 110f;
				pivot.y = 0f;
				// Up puts the frame 110 above with a bottom pivot, shifted toward the screen
				// centre. For example, a 300-wide frame and a 100-wide element on the left half
				// give (300 - 100) * 0.5 - 5 - 13 = 82.
				if (m_rtFrame.anchorMin.x <= 0.5f)
				{
					pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * 0.5f - 5f - 13f;
				}
				else
				{
					pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * -0.5f + 5f - 13f;
				}
				min.x = m_rtFrame.rect.width * -0.5f + pos.x;
				max.x = m_rtFrame.rect.width * 0.5f + pos.x;
				min.y = pos.y;
				max.y = pos.y + m_rtFrame.rect.height;
				break;
			}
		case Tooltip.AttachDir.Down:
			{
				// Down puts the frame 110 below with a top pivot, with the same side-dependent
				// shift plus 100.
				pos.y = -110f;
				pivot.y = 1f;
				if (m_rtFrame.anchorMin.x <= 0.5f)
				{
					pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * 0.5f - 5f + 100f;
				}
				else
				{
					pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * -0.5f + 5f + 100f;
				}
				min.x = m_rtFrame.rect.width * -0.5f + pos.x;
				max.x = m_rtFrame.rect.width * 0.5f + pos.x;
				min.y = pos.y - m_rtFrame.rect.height;
				max.y = pos.y;
				break;
			}
		case Tooltip.AttachDir.Right:
			{
				// Right uses the right edge as pivot at x 290, or 275 with an arrow; min and max
				// record the frame's extent relative to the anchor.
				pos.x = 290f;
				pivot.x = 1f;
				if (showArrow)
				{
					pos.x -= 15f;
				}
				min.y = m_rtFrame.rect.height * -0.5f;
				max.y = m_rtFrame.rect.height * 0.5f;
				min.x = pos.x - m_rtFrame.rect.width;
				max.x = pos.x;
				break;
			}
		case Tooltip.AttachDir.Left:
			{
				pos.x = -270f;
				pivot.x = 0f;
				min.y = m_rtFrame.rect.height * -0.5f;
				max.y = m_rtFrame.rect.height * 0.5f;
				min.x = pos.x;
				max.x = pos.x + m_rtFrame.rect.width;
				break;
			}
		}
		m_rtFrame.pivot = pivot;
		RectTransform frameParent = m_rtFrame.parent as RectTransform;
		// The frame is pushed back to stay 10 units inside the parent. For example, with a parent
		// height of 720, viewport y 0.95 and an Up frame 100 tall, the top is 684 + 210 = 894 >
		// 710, so pos.y drops by 184 to -74.
		if (frameParent.rect.height * eltPosView.y + min.y < 10f)
		{
			pos.y += 10f - (frameParent.rect.height * eltPosView.y + min.y);
		}
		else if (frameParent.rect.height * eltPosView.y + max.y > frameParent.rect.height - 10f)
		{
			pos.y += frameParent.rect.height - 10f - (frameParent.rect.height * eltPosView.y + max.y);
		}
		if (frameParent.rect.width * eltPosView.x + min.x < 10f)
		{
			pos.x += 10f - (frameParent.rect.width * eltPosView.x + min.x);
		}
		else if (frameParent.rect.width * eltPosView.x + max.x > frameParent.rect.width - 10f)
		{
			pos.x += frameParent.rect.width - 10f - (frameParent.rect.width * eltPosView.x + max.x);
		}
		m_rtFrame.anchoredPosition = pos;
		// The arrow is shown only when requested and is placed at the frame's edge facing the
		// element. Left keeps the arrow's existing rotation.
		m_rtArrow.gameObject.SetActive(showArrow);
		Vector2 arrowPos = m_rtArrow.anchoredPosition;
		switch (dir)
		{
		case Tooltip.AttachDir.Up:
			arrowPos.x = m_rtFrame.sizeDelta.x - 25f;
			arrowPos.y = -15f;
			m_rtArrow.rotation = Quaternion.Euler(0f, 0f, -90f);
			break;
		case Tooltip.AttachDir.Down:
			arrowPos.x = 20f;
			arrowPos.y = m_rtFrame.sizeDelta.y + 15f;
			m_rtArrow.rotation = Quaternion.Euler(0f, 0f, 90f);
			break;
		case Tooltip.AttachDir.Right:
			arrowPos.x = -15f;
			arrowPos.y = m_rtFrame.sizeDelta.y - 20f;
			m_rtArrow.rotation = Quaternion.Euler(0f, 0f, 180f);
			break;
		case Tooltip.AttachDir.Left:
			arrowPos.x = m_rtFrame.sizeDelta.x + 15f;
			arrowPos.y = m_rtFrame.sizeDelta.y - 20f;
			break;
		}
		m_rtArrow.anchoredPosition = arrowPos;
		yield break;
	}
	/// <summary>
	/// Hides the tip frame.
	/// </summary>
	public void SetRtFrame()
	{
		m_rtFrame.gameObject.SetActive(false);
	}
	/// <summary>
	/// Scales the content frame's and text's y positions by 0.6, so each call compounds (-200
	/// becomes -120, then -72). It also sets the shadow to half black instantly.
	/// </summary>
	public void SetNormalTalkSize()
	{
		trContentFrame.anchoredPosition = new Vector2(trContentFrame.anchoredPosition.x, trContentFrame.anchoredPosition.y*0.6f);
		var tt = contents.GetComponent<RectTransform>();
		tt.anchoredPosition = new Vector2(tt.anchoredPosition.x, tt.anchoredPosition.y *0.6f);

		shadowColorAnim.ChangeColor(new Color(0f, 0f, 0f, 0.5f), 0f, false);
	}
}

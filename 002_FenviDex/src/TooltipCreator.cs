/*
 * Attaches a component to UI objects so that releasing a pointer on them, without dragging, fills
 * one shared tooltip object with the data registered for that object. The static Add overloads
 * find or add the component on a game object and reset it with Init. Each overload then stores one
 * kind of source, usually with a target transform to anchor to. ShowTooltip chooses what to pass
 * from _tipType and, for the default type, from the first set field in a fixed order. The tooltip
 * object is built lazily and kept in a static field, so every creator reuses and repositions the
 * same instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FastBuf;

public class TooltipCreator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Selects the branch in ShowTooltip; the two non-default values show nothing until their
	/// matching Set...TipInfo call has stored both target object and data.
	/// </summary>
	public enum ToolTipType
	{
		TypeDeafaut = 0,
		TypePersonalEquipSkill,
        TypeTeamLenusGradeReward,
	}

	public ToolTipType _tipType = ToolTipType.TypeDeafaut;

	/// <summary>
	/// Created on the first GetTooltipObj call and shared by all creators, so showing one tooltip
	/// replaces the content of any other.
	/// </summary>
	static GameObject objTooltip = null;

	/// <summary>
	/// Both indices use -1 as "not set"; ShowTooltip compares them against -1 to decide whether
	/// they take part in the default chain.
	/// </summary>
	int transcend_idx  = -1;
	int godnessRewIndex = -1;

	AccountSkillElt 			accountSkillElt;
	bool 						anotherInfo = false;
	ChapterRewardElt	 		chapterRewardElt;
    LivenessRewardElt			livenessRewardElt;
	JClass.JEventBaseInfo 		eventInfo = null;
	JClass.JPVPUserInfo 		pvpUserInfo = null;
	JClass.JArenaOtherInfo 		arenaUserInfo = null;
	string 						m_desc;
	string 						m_name;
	MagicEffectElt 				magicEffectElt;
	MagicEffectEltView 			magicEffectEltView;
	JClass.EMoneyType 			moneyType = JClass.EMoneyType.eNone;
	SkillElt 					skillElt;
	UnitSkill_config 			skillInfo = null;
	DynamicSlot 				slot;
	AdA_WantedElt 				wantedElt = null;
	Transform 					target = null;
	PartyType 					battleType;
	StrengthMainUi				strengthMainUi = null;
	TipAddAccountExp			accountExpTips = null;
	TipAddUnitExp				unitxExpTips = null;

	PersonalEquipSikll 			perEquipSkill = null;
	GameObject 					perEquipSkillObj = null;
	Tooltip.AttachDir			perEquipDir = Tooltip.AttachDir.Right;

    GameObject                  teamLenusGradeReward = null;
    TeamLenusGrdeRewardModle    teamLenusGrdeRewardData = null;

    /// <summary>
    /// Data handed to the tooltip for TypeTeamLenusGradeReward; every value starts at -1.
    /// </summary>
    public class TeamLenusGrdeRewardModle
    {
        public int type = -1;
        public int itemId = -1;
        public int value = -1;
    }

	/// <summary>
	/// The anotherInfo flag is passed unchanged to the tooltip's slot display.
	/// </summary>
	public static void Add(DynamicSlot slot, bool anotherInfo = false)
	{
		var addComp = Add(slot.gameObject);
		addComp.slot		= slot;
		addComp.anotherInfo = anotherInfo;
	}

	public static void Add(SkillElt elt)
	{
		var addComp = Add(elt.gameObject);
		addComp.skillElt	= elt;
	}

	public static void Add(AccountSkillElt elt)
	{
		var addComp = Add(elt.gameObject);
		addComp.accountSkillElt	= elt;
	}

	public static void Add(MagicEffectElt elt)
	{
		var addComp = Add(elt.gameObject);
		addComp.magicEffectElt	= elt;
	}

	public static void Add(MagicEffectEltView elt)
	{
		var addComp = Add(elt.gameObject);
		addComp.magicEffectEltView	= elt;
	}

	/// <summary>
	/// The component goes on the transform's object, and that transform is also the anchor.
	/// </summary>
	public static void Add(UnitSkill_config cfg, Transform tran)
	{
		var addComp = Add(tran.gameObject);
		addComp.skillInfo = cfg;
		addComp.target = tran;
	}

	public static void Add(ChapterRewardElt elt, Transform tran)
	{
		var addComp = Add(elt.gameObject);
		addComp.chapterRewardElt = elt;
		addComp.target = tran;
	}

    public static void Add(LivenessRewardElt elt, Transform tran)
    {
        var addComp = Add(elt.gameObject);
        addComp.livenessRewardElt = elt;
        addComp.target = tran;
    }

	public static void Add(JClass.EMoneyType moneyType, Transform tran)
	{
		var addComp = Add(tran.gameObject);
		addComp.moneyType = moneyType;
		addComp.target = tran;
	}

	public static void Add( JClass.JEventBaseInfo eventInfo, Transform tran )
	{
		var addComp = Add(tran.gameObject);
		addComp.eventInfo = eventInfo;
		addComp.target = tran;
	}

	/// <summary>
	/// For example, Add(5, tran) stores 5 as transcend_idx; it is shown only when no field earlier
	/// in the default chain is set.
	/// </summary>
	public static void Add( int nConsumeItemIdx, Transform tran )
	{
		var addComp = Add(tran.gameObject);
		addComp.transcend_idx = nConsumeItemIdx;
		addComp.target = tran;
	}

	public static void Add( string strName, string strDesc, Transform tran )
	{
		var addComp = Add(tran.gameObject);
		addComp.m_name = strName;
		addComp.m_desc = strDesc;
		addComp.target = tran;
	}

	public static void Add( PartyType battleType, int godnessRewIndex, Transform tran )
	{
		var addComp = Add(tran.gameObject);
		addComp.battleType = battleType;
		addComp.godnessRewIndex = godnessRewIndex;
		addComp.target = tran;
	}

	public static void Add(JClass.JPVPUserInfo info, Transform tran)
	{
		var addComp = Add(tran.gameObject);
		addComp.pvpUserInfo = info;
		addComp.target = tran;
	}

	public static void Add(JClass.JArenaOtherInfo info, Transform tran)
	{
		var addComp = Add(tran.gameObject);
		addComp.arenaUserInfo = info;
		addComp.target = tran;
	}
		
	/// <summary>
	/// The anchor is the wanted element's own transform, not a separately supplied one.
	/// </summary>
	public static void Add(AdA_WantedElt wantedInfo)
	{
		var addComp = Add(wantedInfo.gameObject);
		addComp.wantedElt = wantedInfo;
		addComp.target = wantedInfo.transform;
	}

	public static void Add (StrengthMainUi strengthInfo)
	{
		var addComp = Add(strengthInfo.gameObject);
		addComp.strengthMainUi = strengthInfo;
	}

	public static void Add (TipAddAccountExp accountExp)
	{
		var addComp = Add (accountExp.gameObject);
		addComp.accountExpTips = accountExp;
	}

	public static void Add (TipAddUnitExp unitExp)
	{
		var addComp = Add (unitExp.gameObject);
		addComp.unitxExpTips = unitExp;
	}

	/// <summary>
	/// Creates the shared tooltip if it does not exist yet, then deactivates it.
	/// </summary>
	public void HideTooltip()
	{
		GameObject newTip = GetTooltipObj();
		newTip.SetActive(false);
	}

	public void OnPointerDown( PointerEventData eventData )
	{
	}

	/// <summary>
	/// Skipping drag releases keeps scrolling or dragging over the object from opening a tooltip.
	/// </summary>
	public void OnPointerUp( PointerEventData eventData )
	{
		if (!eventData.dragging)
		{
			ShowTooltip ();
		}
	}

	public void RefreshTooltip()
	{
		ShowTooltip ();
	}

	/// <summary>
	/// An existing component is reused rather than stacked. Init runs on every call, so it resets
	/// _tipType to TypeDeafaut each time; the overload's own assignments come after it.
	/// </summary>
	public static TooltipCreator Add(GameObject target)
	{
		var addComp = target.GetComponent<TooltipCreator> ();
		if (addComp == null) 
		{
			addComp = target.AddComponent<TooltipCreator> ();
		} 
		addComp.Init();

		return addComp;
	}

	/// <summary>
	/// Call this after Add, because Add's Init would reset _tipType back to the default.
	/// </summary>
	public void SetPersonalEquipSkillTipInfo(GameObject targetObj, ToolTipType type, PersonalEquipSikll skill, Tooltip.AttachDir dir = Tooltip.AttachDir.Right)
	{
		_tipType = type;
		perEquipSkill = skill;
		perEquipSkillObj = targetObj;
		perEquipDir = dir;
	}

    public void SetTeamLenusGrdeRewardTipInfo(GameObject targetObj, ToolTipType type, TeamLenusGrdeRewardModle data)
    {
        _tipType = type;
        teamLenusGradeReward = targetObj;
        teamLenusGrdeRewardData = data;
    }

	/// <summary>
	/// Instantiates the prefab that UIContainer returns for "Tooltip" and renames the instance;
	/// later calls return the stored object.
	/// </summary>
	static GameObject GetTooltipObj()
	{
		if (objTooltip == null)
		{
			objTooltip = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("Tooltip"));
            objTooltip.name = "Tooptip";
		}
		return objTooltip;
	}

	void Init()
	{
		slot		= null;
		skillElt	= null;
		accountSkillElt = null;
		magicEffectElt = null;
		magicEffectEltView = null;
		chapterRewardElt = null;
		moneyType	= JClass.EMoneyType.eNone;
		eventInfo	= null;
		anotherInfo	= false;
		target 		= null;
		skillInfo	= null;
		_tipType	= TooltipCreator.ToolTipType.TypeDeafaut;
	}

	/// <summary>
	/// Hides the shared tooltip when any creator is disabled while the tooltip is active, even if
	/// that tooltip is showing another creator's data.
	/// </summary>
	void OnDisable()
	{
		if(objTooltip != null && objTooltip.gameObject.activeSelf)
		{
			HideTooltip ();
		}
	}

	void ShowTooltip ()
	{
		// The tooltip is told which creator is filling it before any content is passed in.
		GameObject newTip = GetTooltipObj();
		Tooltip newData = newTip.GetComponent<Tooltip> ();
		newData.SetCreator(this);
		switch(_tipType)
		{
		// The first set field in this chain wins. For example, with both slot and skillElt set,
		// only the slot tooltip is shown. If nothing is set, the call does nothing to the tooltip.
		case ToolTipType.TypeDeafaut:
			{
				if (slot != null)
				{
					newData.ShowTooltip(slot, anotherInfo);
				} 
				else if( skillElt != null )
				{
					newData.ShowTooltip(skillElt);
				}
				else if( accountSkillElt != null )
				{
					newData.ShowTooltip(accountSkillElt);
				}
				else if( magicEffectElt != null )
				{
					newData.ShowTooltip(magicEffectElt);
				}
				else if( magicEffectEltView != null )
				{
					newData.ShowTooltip(magicEffectEltView);
				}
				else if( chapterRewardElt != null )
				{
					newData.ShowTooltip(chapterRewardElt, target);
				}
				else if ( livenessRewardElt != null )
				{
					newData.ShowTooltip(livenessRewardElt, target);
				}
				else if( skillInfo != null )
				{
					// Skill config tooltips are always attached on the left side of the target.
					newData.ShowTooltip(skillInfo, target, Tooltip.AttachDir.Left);
				}
				else if( moneyType != JClass.EMoneyType.eNone )
				{
					newData.ShowTooltip(moneyType, target);
				}
				else if( eventInfo != null )
				{
					newData.ShowTooltip (eventInfo, target);
				}
				else if( godnessRewIndex != -1 )
				{
					newData.ShowTooltip (battleType, godnessRewIndex, target);
				}
				else if( transcend_idx != -1 )
				{
					newData.ShowTooltip (transcend_idx, target);
				}
				else if( string.IsNullOrEmpty(m_name) == false || string.IsNullOrEmpty(m_desc) == false )
				{
					newData.ShowTooltip (m_name, m_desc, target);
				}
				else if( pvpUserInfo != null )
				{
					newData.ShowTooltip (pvpUserInfo, target);
				}
				else if (arenaUserInfo != null)
				{
					newData.ShowTooltip (arenaUserInfo, target);
				}
				else if (null != wantedElt)
				{
					newData.ShowTooltip (wantedElt, target);
				}
				else if (null != strengthMainUi)
				{
					newData.ShowTooltip (strengthMainUi);
				}
				else if (null != accountExpTips)
				{
					newData.ShowTooltip (accountExpTips);
				}
				else if (null != unitxExpTips)
				{
					newData.ShowTooltip (unitxExpTips);
				}
			}
			break;

		case ToolTipType.TypePersonalEquipSkill:
			{
				// If either value is missing, nothing is shown and the current tooltip state is
				// left as it is.
				if(perEquipSkill != null && perEquipSkillObj != null)
				{
					newData.ShowTooltip(perEquipSkillObj.transform, perEquipSkill, perEquipDir);
				}
			}
			break;

        case ToolTipType.TypeTeamLenusGradeReward:
            {
                if (teamLenusGradeReward != null && teamLenusGrdeRewardData != null)
                {
                    // Grade reward tooltips are always attached above the target object.
                    newData.ShowTooltip(teamLenusGradeReward.transform, teamLenusGrdeRewardData, Tooltip.AttachDir.Up);
                }
            }
            break;

		default:
			break;
		}
	}
}
